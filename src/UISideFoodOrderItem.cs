/*
 * One side-food order slot; SetImage changes the sprite of the Image on this same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISideFoodOrderItem : MonoBehaviour 
{
    private Image m_imgMain;
    private Image m_imgCorrect;

    private void Awake()
    {
        m_imgCorrect = GetComponentInChildren<Image>();
        m_imgMain = GetComponent<Image>();
    }

    public void SetImage(Sprite sprite)
    {
        m_imgMain.sprite = sprite;
    }
}
