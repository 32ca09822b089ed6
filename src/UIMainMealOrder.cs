/*
 * Shows the main-meal order by setting sprites on its child slots, either one slot by index or all
 * of them at once.
 */
using UnityEngine;

public class UIMainMealOrder : MonoBehaviour 
{
    private UIMainMealItem[] m_images;

    private void Awake()
    {
        m_images = GetComponentsInChildren<UIMainMealItem>();
    }

    public void SetImage(int child, Sprite sprite)
    {
        m_images[child].SetMainImage(sprite);
    }

    public void ResetImages(Sprite sprite)
    {
        for (int i = 0; i < m_images.Length; i++)
        {
            m_images[i].SetMainImage(sprite);
        }
    }
}
