/*
 * A shop entry that shows a price and an amount and, when tapped, asks the shop to buy its in-app
 * type.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPurchaseItem : MonoBehaviour 
{
    public eInAppType InAppType;
    public Text txtPrice;
    public Text txtAmount;

    private Button btnMain;
    private ShopMenu m_shop;

    internal void Init(ShopMenu shop, string price, string amount)
    {
        m_shop = shop;
        txtPrice.text = price;
        txtAmount.text = amount;
        if (btnMain == null) 
        {
            btnMain = GetComponent<Button>();
        }
        // Clearing the listeners first keeps repeated Init calls from stacking duplicate purchase
        // listeners.
        btnMain.onClick.RemoveAllListeners();
        btnMain.onClick.AddListener(OnClickPurchase);
    }

    private void OnClickPurchase()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        m_shop.BuyProduct(InAppType);
    }

    internal void DisableItem()
    {
        // Init must have run first, because btnMain is only fetched there.
        btnMain.onClick.RemoveAllListeners();
        btnMain.interactable = false;
    }
}
