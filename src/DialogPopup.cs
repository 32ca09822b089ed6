/*
 * Confirmation popup whose Yes and No buttons both play the click sound and close the popup
 * through the menu manager, without reporting which one was pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogPopup : Menu
{
    public Button btnYes;
    public Button btnNo;

    internal override void Init(MenuManager mngr)
    {
        MenuType = eMenu.DialogPopup;
        base.Init(mngr);
    }

    protected override void Awake()
    {
        base.Awake();
        // Listeners are added once in Awake, so later shows do not add duplicate handlers.
        btnNo.onClick.AddListener(OnClickCancel);
        btnYes.onClick.AddListener(OnClickYes);
    }

    private void OnClickCancel()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        m_mngr.ClosePopUp(eMenu.DialogPopup);
    }

    private void OnClickYes()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        m_mngr.ClosePopUp(eMenu.DialogPopup);
    }
}
