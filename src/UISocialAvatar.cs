/*
 * Shows the logged-in user's avatar and name from either the Facebook or the VK manager, and
 * subscribes to both managers' avatar and logout events. Awake fills the view immediately when a
 * session already exists, with Facebook taking precedence. Later avatar loads refresh it, and
 * logout hides and clears it. OnDestroy removes the subscriptions.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISocialAvatar : MonoBehaviour
{
    public Image imgAvatar;
    public Text txtUserName;


    private Animator m_anim;
    private FacebookManager m_fbManager;
    private VkontakteManager m_vkManager;

    private void Awake()
    {
        m_anim = GetComponent<Animator>();

        m_fbManager = Singleton<FacebookManager>.Instance;
        m_fbManager.OnLoadUserAvatar += OnLoadAvatar;
        m_fbManager.OnLogout += OnLogout;

        m_vkManager = Singleton<VkontakteManager>.Instance;
        m_vkManager.OnLoadUserAvatar += OnLoadAvatar;
        m_vkManager.OnLogout += OnLogout;

        // The picture can still be null here when the avatar request has not returned yet;
        // OnLoadAvatar fills it in later.
        if (m_fbManager.IsLoggedIn)
        {
            imgAvatar.sprite = m_fbManager.UserPicture;
            txtUserName.text = m_fbManager.UserName;
            Show();
        }
        else if (m_vkManager.IsLoggedIn)
        {
            imgAvatar.sprite = m_vkManager.UserPicture;
            txtUserName.text = m_vkManager.UserName;
            Show();
        }
    }

    private void OnLogout()
    {
        Hide();
        imgAvatar.sprite = null;
        txtUserName.text = string.Empty;
    }

    /// <summary>
    /// The sprite can be null after a failed Facebook avatar load; the panel is shown anyway.
    /// </summary>
    private void OnLoadAvatar(Sprite sprite)
    {
        imgAvatar.sprite = sprite;
        txtUserName.text = GetUserName();
        Show();
    }

    /// <summary>
    /// Facebook wins when both managers report a session, matching the order used in Awake.
    /// </summary>
    private string GetUserName()
    {
        if (m_fbManager.IsLoggedIn)
        {
            return m_fbManager.UserName;
        }
        else if (m_vkManager.IsLoggedIn)
        {
            return m_vkManager.UserName;
        }
        return string.Empty;
    }

    private void Show()
    {
        m_anim.Play("Show");
    }

    private void Hide()
    {
        m_anim.Play("Hide");
    }

    private void OnDestroy()
    {
        if (m_fbManager != null)
        {
            m_fbManager.OnLoadUserAvatar -= OnLoadAvatar;
            m_fbManager.OnLogout -= OnLogout;
            m_fbManager = null;
        }

        if (m_vkManager != null)
        {
            m_vkManager.OnLoadUserAvatar -= OnLoadAvatar;
            m_vkManager.OnLogout -= OnLogout;
            m_vkManager = null;
        }
    }
}
