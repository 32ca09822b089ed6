/*
 * Shows the side-food order by setting the sprite of every child item at once, or of one item by
 * index.
 */
using UnityEngine;

public class UISideFoodOrder : MonoBehaviour 
{
    private UISideFoodOrderItem[] m_items;

    private void Awake()
    {
        m_items = GetComponentsInChildren<UISideFoodOrderItem>();
    }

    public void SetImages(Sprite sprite)
    {
        for (int i = 0; i < m_items.Length; i++)
        {
            m_items[i].SetImage(sprite);
        }
    }

    public void SetImages(int child, Sprite sprite)
    {
        m_items[child].SetImage(sprite);
    }
}
