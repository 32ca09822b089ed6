/*
 * Sells the double-coins purchase: Show wires the OK button only while the item is unbought, and
 * OnClickOk starts the purchase and closes the popup when it completes.
 */
using UnityEngine;
using UnityEngine.UI;

public class DoubleCoinsPopup : Menu
{
    public Button btnExit;
    public Button btnOk;

    internal override void Init(MenuManager mngr)
    {
        MenuType = eMenu.DoubleCoinsPopup;
        base.Init(mngr);
    }

    protected override void Awake()
    {
        base.Awake();
        btnExit.onClick.AddListener(OnClickExit);
    }

    internal override void Show()
    {
        base.Show();

        if (!Singleton<InAppManager>.Instance.IsInAppPurchased(eInAppType.DoubleCoins))
        {
            // Clearing first keeps a single handler across repeated shows; once the item is
            // bought, OK is no longer rewired.
            btnOk.onClick.RemoveAllListeners();
            btnOk.onClick.AddListener(OnClickOk);
        }
    }

    private void OnClickExit()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        m_mngr.ClosePopUp(this);
    }

    private void OnClickOk()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        // The button stays disabled until the purchase callback returns, which blocks repeat taps;
        // on success its listeners are removed, so OK does nothing afterward.
        btnOk.interactable = false;
        Singleton<InAppManager>.Instance.BuyProductID(eInAppType.DoubleCoins, (success, message) => 
        {
            btnOk.interactable = true;
            if (success)
            {
                btnOk.onClick.RemoveAllListeners();
            }

            m_mngr.ClosePopUp(this);
        });
    }
}
