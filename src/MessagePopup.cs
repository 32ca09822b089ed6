/*
 * Single-button message popup. Show fills the header and body texts and rebinds the OK button,
 * which plays a click, closes the popup and then runs the optional callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MessagePopup : Menu
{
    public Button btnOk;
    public Text txtHeader;
    public Text txtMessage;

    internal override void Init(MenuManager mngr)
    {
        MenuType = eMenu.MessagePopup;
        base.Init(mngr);
    }

    internal void Show(string title, string message, Action callback = null)
    {
        base.Show();
        txtHeader.text = title;
        txtMessage.text = message;
        // Clearing the listeners first means only the latest callback stays bound, however many
        // times Show is called.
        btnOk.onClick.RemoveAllListeners();
        btnOk.onClick.AddListener(delegate()
        {
            Singleton<SoundManager>.Instance.Play_ButtonClick();
            m_mngr.ClosePopUp(eMenu.MessagePopup);
            if (callback != null)
                callback();

        });
    }

    internal void SetTitle(string title)
    {
        this.txtHeader.text = title;
    }
}
