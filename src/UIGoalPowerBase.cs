/*
 * Base for the in-level power buttons. Awake wires the first child Button to the virtual
 * OnClickButton, and Enable records whether the power is unlocked. Subclasses either activate
 * their power or call ShowMessage to show a localized locked popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGoalPowerBase : MonoBehaviour 
{
    public Text txtCostNumber;
    public GameObject Locked;
    public GameObject Selected;

    protected Button m_btnMain;
    /// <summary>
    /// Set only through Enable, so it stays false until Enable(true) is called and any click before
    /// then shows the locked popup.
    /// </summary>
    protected bool m_isEnabled;

    private MenuManager m_mngr;

    protected virtual void Awake()
    {
        m_mngr = FindObjectOfType<MenuManager>();
        m_btnMain = GetComponentInChildren<Button>();
        m_btnMain.onClick.AddListener(OnClickButton);
    }

    protected virtual void OnClickButton() { }

    internal virtual void Enable(bool activated)
    {
        m_isEnabled = activated;

        // Only the unlocking path changes visuals; Enable(false) clears the flag but leaves the
        // colours and the Locked overlay as they are.
        if (m_isEnabled == true)
        {
            m_btnMain.GetComponent<Image>().color = Color.white;
            txtCostNumber.color = Color.white;

            Locked.SetActive(false);
        }
    }

    internal void ShowMessage()
    {
        string title = Localizator.Get("popup_power_locked_title");
        string message = string.Empty;
        int levelNumber = 0;

        // The runtime type picks the item name and the required level; for any other subclass the
        // message gets an empty name and level 0.
        if (this is UIGoalHappyTimeHolder)
        {
            message = Localizator.Get("item_name_happy_time");
            levelNumber = Singleton<DataLoader>.Instance.GameSettings.BOOSTER_HAPPY_TIME_MIN_LEVEL;
        }
        else if (this is UIGoalHintArrowsHolder)
        {
            message = Localizator.Get("item_name_hint_arrows");
            levelNumber = Singleton<DataLoader>.Instance.GameSettings.BOOSTER_HINT_ARROW_MIN_LEVEL;
        }
        else if (this is UIGoalTipMasterHolder)
        {
            message = Localizator.Get("item_name_tip_master");
            levelNumber = Singleton<DataLoader>.Instance.GameSettings.BOOSTER_TIPS_MASTER_MIN_LEVEL;
        }

        message = string.Format(Localizator.Get("popup_power_locked_message"), message, levelNumber);

        m_mngr.ShowPopUpMessage(title, message, null);
    }

    internal virtual void Select()
    {
        Selected.SetActive(true);
    }
}
