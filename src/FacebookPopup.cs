/*
 * Handles social login from a popup: the login button toggles a Facebook session, first logging
 * out a VK session if one exists. Its label follows login and logout events from the Facebook
 * manager, which Awake subscribes to and OnDestroy unsubscribes from. The like button opens a
 * configured URL and fires an analytics event.
 */
using UnityEngine;
using UnityEngine.UI;

public class FacebookPopup : Menu
{
    public Button btnExit;
    public Button btnLogin;
    public Button btnLike;
    private FacebookManager m_fbManager;
    private VkontakteManager m_vkManager;

    internal override void Init(MenuManager mngr)
    {
        MenuType = eMenu.FacebookPopup;
        base.Init(mngr);
    }

    protected override void Awake()
    {
        base.Awake();
        m_fbManager = Singleton<FacebookManager>.Instance;
        m_fbManager.OnLogin += OnLogin;
        m_fbManager.OnLogout += OnLogout;

        m_vkManager = Singleton<VkontakteManager>.Instance;

        btnLogin.onClick.AddListener(OnClickLogin);
        btnLike.onClick.AddListener(OnClickLike);
        btnExit.onClick.AddListener(OnClickExit);
    }

    internal override void Show()
    {
        base.Show();
        // Re-enabled on each show, since StartLogin disables it until its callback returns.
        btnLogin.interactable = true;
        UpdateButtons();
    }

    private void OnClickExit()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        m_mngr.ClosePopUp(this);
    }

    private void OnLogout()
    {
        UpdateButtons();
    }

    private void OnLogin()
    {
        UpdateButtons();

    }
    internal void OnClickLogin()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            m_mngr.ShowPopUpMessage(Localizator.Get("dialog_title_error"), Localizator.Get("message_no_internet"), null);
            return;
        }

        // While logged in, the button acts as logout; the label is refreshed by the OnLogout
        // event, not here.
        if (m_fbManager.IsLoggedIn)
        {
            m_fbManager.Logout(null);
            return;
        }

        if (m_vkManager.IsLoggedIn)
        {
            // One-shot subscription: OnVKLogout unsubscribes itself and then starts the Facebook
            // login, so the Facebook login begins only after the VK logout completes.
            m_vkManager.OnLogout += OnVKLogout;
            m_vkManager.Logout();
            return;
        }

        StartLogin();
    }

    private void OnVKLogout()
    {
        m_vkManager.OnLogout -= OnVKLogout;
        StartLogin();
    }

    private void StartLogin()
    {
        btnLogin.interactable = false;
        // A failed login shows an error message; in either case the button is enabled again.
        m_fbManager.Login(success => 
        {
            btnLogin.interactable = true;
            if (!success)
            {
                m_mngr.ShowPopUpMessage(Localizator.Get("dialog_title_error"), Localizator.Get("social_login_error_message"), null);
            }
        });
    }

    internal void OnClickLike()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        Application.OpenURL(Singleton<DataLoader>.Instance.GarlevanData.FACEBOOK_DEV_GROUP_URL);
        Singleton<AnalyticsManager>.Instance.EventFire(new ButtonClickEvent { Type = eButtonType.FacebookLike });
    }

    internal void UpdateButtons()
    {
        // The true argument lets the search find a Text on an inactive child.
        btnLogin.GetComponentInChildren<Text>(true).text = m_fbManager.IsLoggedIn ? Localizator.Get("btn_logout") : Localizator.Get("btn_login");
    }

    private void OnDestroy()
    {
        if (m_fbManager != null)
        {
            m_fbManager.OnLogin -= OnLogin;
            m_fbManager.OnLogout -= OnLogout;
            m_fbManager = null;
        }
        // OnVKLogout is removed too, covering a popup destroyed while a VK logout is still
        // pending.
        if (m_vkManager != null)
            m_vkManager.OnLogout -= OnVKLogout;
    }
}
