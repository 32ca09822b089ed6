/*
 * VK social popup. It subscribes to the VK manager's login and logout events so that the login
 * button label follows the session, and it rebinds its action buttons on every Show. Login
 * switches the session, ending a Facebook session first when there is one, while invite and the
 * two join-group buttons need a network connection and a VK session. m_waitLogin marks a login in
 * progress: StartLogin sets it, and the login callback or a focus return without a session clears
 * it. OnDestroy removes the event handlers.
 */
using SocialApi;
using UnityEngine;
using UnityEngine.UI;

public class VkontaktePopup : Menu
{
    public Button btnExit;
    public Button btnLogin, btnInviteFriends;
    public Button btnJoinGroupGarlevan;
    public Button btnJoinGroupVK;

    private FacebookManager m_fbManager;
    private VkontakteManager m_vkManager;
    private bool m_waitLogin;

    internal override void Init(MenuManager mngr)
    {
        MenuType = eMenu.VkontaktePopup;
        base.Init(mngr);
    }

    protected override void Awake()
    {
        base.Awake();
        m_vkManager = Singleton<VkontakteManager>.Instance;
        m_vkManager.OnLogin += OnLogin;
        m_vkManager.OnLogout += OnLogout;
        m_fbManager = Singleton<FacebookManager>.Instance;
        btnExit.onClick.AddListener(OnClickExit);
    }

    internal override void Show()
    {
        base.Show();
        btnLogin.gameObject.SetActive(true);
        // A login still waiting from an earlier opening keeps the button disabled.
        btnLogin.interactable = !m_waitLogin;
        // Clearing before adding keeps one handler per button however many times Show runs;
        // btnExit is bound once in Awake instead.
        btnLogin.onClick.RemoveAllListeners();
        btnLogin.onClick.AddListener(OnClickLogin);
        btnJoinGroupGarlevan.onClick.RemoveAllListeners();
        btnJoinGroupGarlevan.onClick.AddListener(OnClickJoinGroupGarlevan);
        btnJoinGroupVK.onClick.RemoveAllListeners();
        btnJoinGroupVK.onClick.AddListener(OnClickJoinGroupVK);
        btnInviteFriends.onClick.RemoveAllListeners();
        btnInviteFriends.onClick.AddListener(OnClickShowInviteFriends);
        UpdateButtons();
    }

    void OnClickExit()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        m_mngr.ClosePopUp(this);
    }

    internal void UpdateButtons()
    {
        // The label reads logout while logged in and login otherwise; the true argument also finds
        // a Text on an inactive child.
        btnLogin.GetComponentInChildren<Text>(true).text = m_vkManager.IsLoggedIn ? Localizator.Get("btn_logout") : Localizator.Get("btn_login");
    }

    internal void OnClickLogin()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        // With no network reachable, an error message is shown and the method stops there.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            m_mngr.ShowPopUpMessage(Localizator.Get("dialog_title_error"), Localizator.Get("message_no_internet"));
            return;
        }

        if (m_vkManager.IsLoggedIn)
        {
            m_vkManager.Logout();
        }
        else
        {
            // A Facebook session is ended first, with StartLogin passed as the logout callback, so
            // the VK login starts from that callback.
            if (m_fbManager.IsLoggedIn)
                m_fbManager.Logout(StartLogin);
            else
                StartLogin();
        }
    }

    void OnClickShowInviteFriends()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            m_mngr.ShowPopUpMessage(Localizator.Get("dialog_title_error"), Localizator.Get("message_no_internet"));
            return;
        }

        if (m_vkManager.IsLoggedIn)
        {
            m_mngr.ShowPopUp(eMenu.VkontakteFriendsPopup);
        }
        else
        {
            m_mngr.ShowPopUpMessage(Localizator.Get("social_not_logged_title"), Localizator.Get("social_not_logged_message"));
        }
    }

    void StartLogin()
    {
        // The button stays disabled until the login callback or OnApplicationFocus releases it, so
        // a second login cannot start in the meantime.
        btnLogin.interactable = false;
        m_waitLogin = true;
        m_vkManager.Login(delegate (bool success)
        {
            m_waitLogin = false;
            btnLogin.interactable = true;
            // Only a failed login shows an error popup.
            if (!success)
                m_mngr.ShowPopUpMessage(Localizator.Get("dialog_title_error"), Localizator.Get("social_login_error_message"));
        });
    }

    void OnClickJoinGroupVK()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            m_mngr.ShowPopUpMessage(Localizator.Get("dialog_title_error"), Localizator.Get("message_no_internet"));
        }
        else if (m_vkManager.IsLoggedIn)
        {
            // The button is disabled before the request; JoinGroup's callback re-enables both
            // group buttons, whichever one was pressed.
            btnJoinGroupVK.interactable = false;
            JoinGroup(eSocialEvent.JOIN_GROUP_VK_GAMES);
        }
        else
        {
            m_mngr.ShowPopUpMessage(Localizator.Get("social_not_logged_title"), Localizator.Get("social_not_logged_message"));
        }
    }

    internal void OnClickJoinGroupGarlevan()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            m_mngr.ShowPopUpMessage(Localizator.Get("dialog_title_error"), Localizator.Get("message_no_internet"),null);
        }
        else if (m_vkManager.IsLoggedIn)
        {
            btnJoinGroupGarlevan.interactable = false;
            JoinGroup(eSocialEvent.JOIN_GROUP_VK);
        }
        else
        {
            m_mngr.ShowPopUpMessage(Localizator.Get("social_not_logged_title"), Localizator.Get("social_not_logged_message"), null);
        }
    }

    void JoinGroup(eSocialEvent social)
    {
        // Each of the two join events selects its own group id from the data loader's settings.
        string groupId = string.Empty;
        if (social == eSocialEvent.JOIN_GROUP_VK)
            groupId = Singleton<DataLoader>.Instance.GarlevanData.VK_GARLEVAN_GROUP_ID;
        else if (social == eSocialEvent.JOIN_GROUP_VK_GAMES)
            groupId = Singleton<DataLoader>.Instance.GarlevanData.VK_GAMES_GROUP_ID;

        m_vkManager.JoinToGroup(groupId, delegate (bool success)
        {
            btnJoinGroupVK.interactable = true;
            btnJoinGroupGarlevan.interactable = true;
            // Success and failure each get their own localized title and message.
            m_mngr.ShowPopUpMessage(success ? Localizator.Get("social_join_group_success_title") : Localizator.Get("dialog_title_error"),
                success ? Localizator.Get("social_join_group_success_message") : Localizator.Get("social_join_group_error_message"));
        });
    }

    void OnLogout()
    {
        UpdateButtons();
    }

    void OnLogin()
    {
        UpdateButtons();
    }

    void OnApplicationFocus(bool focus)
    {
        // Regaining focus while a login is still pending and no session exists clears the flag and
        // re-enables the button; a later login callback would set the same state again.
        if (focus && m_waitLogin && !m_vkManager.IsLoggedIn)
        {
            m_waitLogin = false;
            btnLogin.interactable = true;
            UpdateButtons();
        }
    }

    void OnDestroy()
    {
        // Removes the handlers added in Awake, so the manager no longer calls into this popup once
        // it is destroyed.
        if (m_vkManager != null)
        {
            m_vkManager.OnLogin -= OnLogin;
            m_vkManager.OnLogout -= OnLogout;
            m_vkManager = null;
        }
    }
}
