/*
 * In-game pause popup that shows a native ad while it is open and hides it on close. Play closes
 * the popup and reactivates the level timer. Home and Restart hand off to the level generator's
 * scene loading with the matching intent and leave the popup open during that load.
 */
using UnityEngine;
using UnityEngine.UI;

public class PausePopup : Menu
{
    public Button btnHome;
    public Button btnRestart;
    public Button btnPlay;
    public AdsFacebookNative AdsFacebookNativePause;

    internal override void Init(MenuManager mngr)
    {
        MenuType = eMenu.PausePopup;
        base.Init(mngr);
    }

    internal override void Show()
    {
        base.Show();
        AdsFacebookNativePause.Show();
    }

    internal override void Hide(bool isPopup)
    {
        // The ad is hidden before the base hide runs, the reverse of Show, where it appears after
        // the base show.
        AdsFacebookNativePause.Hide();
        base.Hide(isPopup);
    }

    protected override void Awake()
    {
        base.Awake();
        btnHome.onClick.AddListener(OnClickHome);
        btnPlay.onClick.AddListener(OnClickPlay);
        btnRestart.onClick.AddListener(OnClickRestart);
    }

    void OnClickRestart()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        Singleton<LevelGenerator>.Instance.StartLoadingSceneFromGameplay(eButtonIntent.Restart);
    }

    void OnClickPlay()
    {
        m_mngr.ClosePopUp(eMenu.PausePopup);
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        Singleton<LevelTimer>.Instance.SetGameActive();
    }

    void OnClickHome()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        Singleton<LevelGenerator>.Instance.StartLoadingSceneFromGameplay(eButtonIntent.Home);
    }
}
