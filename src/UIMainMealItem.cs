/*
 * One main-meal order slot whose own Image shows the sprite set through SetMainImage.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMainMealItem : MonoBehaviour 
{
    private Image m_imgMain;
    private Image m_imgArrow;

    private void Awake()
    {
        m_imgArrow = GetComponentInChildren<Image>();
        m_imgMain = GetComponent<Image>();
    }

    public void SetMainImage(Sprite sprite)
    {
        m_imgMain.sprite = sprite;
    }
}
