/*
 * Settings popup. Init writes the data loader's version string once. Awake caches the
 * SoundSettings component found on the same object and binds the buttons. The music and sound
 * buttons play a click and then toggle their setting through that component.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsPopup : Menu
{
    public Button btnExit;
    public Button btnMusic;
    public Button btnSound;
    public Text txtVersion;
    public AdsFacebookNative AdsFacebookNativeSettings;

    private SoundSettings m_soundSettings;

    internal override void Init(MenuManager mngr)
    {
        MenuType = eMenu.SettingsPopup;
        base.Init(mngr);
        txtVersion.text = Singleton<DataLoader>.Instance.Version;
    }

    internal override void Show()
    {
        base.Show();
        // The ad is shown on every opening, as Hide hides it on every close.
        AdsFacebookNativeSettings.Show();
    }

    internal override void Hide(bool isPopup)
    {
        AdsFacebookNativeSettings.Hide();
        base.Hide(isPopup);
    }

    protected override void Awake()
    {
        base.Awake();
        // GetComponent needs SoundSettings on this same GameObject; without it the two toggle
        // handlers have nothing to call.
        m_soundSettings = GetComponent<SoundSettings>();
        btnExit.onClick.AddListener(OnClickExit);
        btnMusic.onClick.AddListener(OnClickMusic);
        btnSound.onClick.AddListener(OnClickSound);
    }

    void OnClickSound()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        m_soundSettings.SoundSwitch();
    }

    void OnClickMusic()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        m_soundSettings.MusicSwitch();
    }

    void OnClickExit()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        m_mngr.ClosePopUp(eMenu.SettingsPopup);
    }
}
