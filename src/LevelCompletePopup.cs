/*
 * Level-complete popup that the menu manager knows by its own menu type. Its home, next and
 * restart buttons are wired once in Awake, and each of them only asks the manager to close this
 * popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelCompletePopup : Menu
{
    public Button btnHome;
    public Button btnNext;
    public Button btnRestart;

    internal override void Init(MenuManager mngr)
    {
        MenuType = eMenu.LevelCompletePopup;
        base.Init(mngr);
    }

    protected override void Awake()
    {
        base.Awake();
        btnHome.onClick.AddListener(OnClickHome);
        btnNext.onClick.AddListener(OnClickNext);
        btnRestart.onClick.AddListener(OnClickRestart);
    }

    void OnClickRestart()
    {
        m_mngr.ClosePopUp(eMenu.LevelCompletePopup);
    }

    void OnClickNext()
    {
        m_mngr.ClosePopUp(eMenu.LevelCompletePopup);
    }

    void OnClickHome()
    {
        m_mngr.ClosePopUp(eMenu.LevelCompletePopup);
    }
}
