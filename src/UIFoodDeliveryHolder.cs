/*
 * Drives one delivery display. It sets the tray and plate sprites directly, and it forwards
 * per-child image, animation and reset calls to the main-food and side-food holder components
 * found beneath it. Awake must run before any forwarding call, because both holder references are
 * only filled there.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFoodDeliveryHolder : MonoBehaviour 
{
    public Image imgTray;
    public Image imgPlate;

    private UIDeliveryHolder m_deliveryHolder;
    private UIDeliverySideFoodHolder m_deliverySideFoodHolder;

    private void Awake()
    {
        // GetComponentInChildren returns the first match and also searches this object itself, so
        // only one holder of each kind is driven.
        m_deliveryHolder = GetComponentInChildren<UIDeliveryHolder>();
        m_deliverySideFoodHolder = GetComponentInChildren<UIDeliverySideFoodHolder>();
    }

    public void SetTray(Sprite sprite)
    {
        imgTray.sprite = sprite;
    }

    public void SetPlate(Sprite sprite)
    {
        imgPlate.sprite = sprite;
    }

    public void SetDeliveryHolderImage(int child, Sprite sprite)
    {
        m_deliveryHolder.SetImage(child, sprite);
    }

    public void SetDeliveryHolderAnimation(int child, string anim)
    {
        m_deliveryHolder.PlayAnimation(child, anim);
    }

    public void StartPlateAnimation(string anim)
    {
        // The Animator is looked up on every call and must sit on the plate's own object.
        imgPlate.GetComponent<Animator>().Play(anim);
    }
    public void ResetDeliveryHolder(Sprite empty)
    {
        m_deliveryHolder.Reset(empty);
    }

    public void SetDeliverySideFoodHolderImage(int child, Sprite sprite)
    {
        m_deliverySideFoodHolder.SetImage(child, sprite);
    }

    public void SetDeliverySideFoodHolderAnimation(int child, string anim)
    {
        m_deliverySideFoodHolder.PlayAnimation(child, anim);
    }
    public void ResetDeliverySideFoodHolder(Sprite empty)
    {
        m_deliverySideFoodHolder.Reset(empty);
    }
}
