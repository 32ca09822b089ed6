/*
 * Two-button confirm popup. Show sets the header, the message and both button labels, then rebinds
 * OK and Cancel. Each button plays a click, closes this popup and runs its own optional callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MessagePopupTwoButtons : Menu
{
    public Button btnCancel;
    public Text btnCancelText;
    public Button btnOk;
    public Text btnOkText;
    public Text txtHeader;
    public Text txtMessage;

    internal override void Init(MenuManager mngr)
    {
        MenuType = eMenu.MessagePopupTwoButtons;
        base.Init(mngr);
    }

    internal void Show(string title, string message, string txtBtnOk = null, string txtBtnCancel = null,  Action onOkCallback = null, Action onCancelCallback = null)
    {
        base.Show();
        txtHeader.text = title;
        txtMessage.text = message;

        // A null or empty label falls back to the localized btn_ok text; the Cancel label below
        // falls back to btn_cancel in the same way.
        if (String.IsNullOrEmpty(txtBtnOk))
            txtBtnOk = Localizator.Get("btn_ok");

        btnOkText.text = txtBtnOk;
        // Listeners are cleared before binding, so callbacks from an earlier Show never fire; each
        // callback runs after the close request.
        btnOk.onClick.RemoveAllListeners();
        btnOk.onClick.AddListener(delegate()
        {
            Singleton<SoundManager>.Instance.Play_ButtonClick();
            m_mngr.ClosePopUp(this);
            if (onOkCallback != null)
                onOkCallback();

        });


        if (String.IsNullOrEmpty(txtBtnCancel))
            txtBtnCancel = Localizator.Get("btn_cancel");

        btnCancelText.text = txtBtnCancel;
        btnCancel.onClick.RemoveAllListeners();
        btnCancel.onClick.AddListener(delegate()
        {
            Singleton<SoundManager>.Instance.Play_ButtonClick();
            m_mngr.ClosePopUp(this);
            if (onCancelCallback != null)
                onCancelCallback();

        });
    }

    internal void SetTitle(string title)
    {
        this.txtHeader.text = title;
    }
}
