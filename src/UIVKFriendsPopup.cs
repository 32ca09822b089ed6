/*
 * A popup that lists VK friends who can be invited. Show clears old rows, shows the loader,
 * subscribes a one-shot handler and asks VkontakteManager for invitable friends. The response
 * hides the loader and then does one of three things: it shows the empty-list message, raises an
 * error popup, or builds up to 20 friend rows. The row controllers are kept in a list so their
 * buttons can be toggled as a group and destroyed on the next Show.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIVKFriendsPopup : Menu  {

    public GameObject uiFriendPrefab;

    public UnityEngine.UI.Button btnClose;
    public Animator Loader;
    public Transform Content;
    public UnityEngine.UI.Text txtMessage;

    private VkontakteManager m_vkManager;
    /// <summary>
    /// Holds the controllers of the rows currently shown. Clear empties it before each new request.
    /// </summary>
    private List<UISocialFriend> m_uiFriendList = new List<UISocialFriend>();

    /// <summary>
    /// The maximum number of rows. Larger lists are sampled at random down to this count.
    /// </summary>
    private static int FRIEND_LIST_MAX = 20;

    internal override void Init(MenuManager mngr)
    {
        // The menu type is set first so that it is already assigned when base.Init runs.
        MenuType = eMenu.VkontakteFriendsPopup;
        base.Init(mngr);
    }

    internal override void Show()
    {
        base.Show();
        // The loader stays visible until GetInvitableFriendsResponse hides it.
        Loader.gameObject.SetActive(true);
        if (m_vkManager == null)
        {
            m_vkManager = Singleton<VkontakteManager>.Instance;
        }
        txtMessage.gameObject.SetActive(false);
        // Removing listeners first keeps repeated Show calls from stacking extra close handlers.
        btnClose.onClick.RemoveAllListeners();
        btnClose.onClick.AddListener(OnClickExit);
        Clear();
        // Subscribe before sending the request so the response can't arrive with no handler
        // attached; one still waiting from a quick close and reopen is removed first, so only one
        // response builds rows.
        m_vkManager.OnLoadInvitableFriends -= GetInvitableFriendsResponse;
        m_vkManager.OnLoadInvitableFriends += GetInvitableFriendsResponse;// Request VkontakteFriends
        m_vkManager.GetInvitableFriendsRequest();
    }

    void OnClickExit()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        m_mngr.ClosePopUp(this);
    }

    internal void EnableButtons()
    {
        for (int i = 0; i < m_uiFriendList.Count; i++ )
        {
            m_uiFriendList[i].EnableButton();
        }
    }

    /// <summary>
    /// Disables every row's button except the one passed in. Rows are matched with Equals.
    /// </summary>
    internal void DisableButtons(UISocialFriend uiSocialFriend)
    {
        for (int i = 0; i < m_uiFriendList.Count; i++ )
        {
            if(m_uiFriendList[i].Equals(uiSocialFriend))
            {
                continue;
            }
            m_uiFriendList[i].DisableButton();
        }
    }

    /// <summary>
    /// On success, the friend's name fills the localized template. On failure, the error message
    /// fills it instead.
    /// </summary>
    internal void ShowMessagePopup(string friendName, bool success, string message)
    {
        if(success)
        {
            m_mngr.ShowPopUpMessage(Localizator.Get("popup_invite_friends_header_success"),
                                    string.Format(Localizator.Get("popup_invite_friends_response_success"),friendName),
                                    null);
        }
        else
        {
            m_mngr.ShowPopUpMessage(Localizator.Get("popup_invite_friends_header_error"),
                                    string.Format(Localizator.Get("popup_invite_friends_response_error"),message),
                                    null);
        }
    }

    private void GetInvitableFriendsResponse(bool success, string message, List<SocialFriend> list)
    {
        // Unsubscribes on the first response, so later loads raised by the manager don't rebuild
        // this popup.
        m_vkManager.OnLoadInvitableFriends -= GetInvitableFriendsResponse;
        Loader.gameObject.SetActive(false);
        if (success)
        {
            // Null and empty lists both count as having no friends, and show the text message
            // instead of rows.
            if (list == null || (list != null && list.Count == 0))
            {
                txtMessage.gameObject.SetActive(true);
            }
            else
            {
                CreateFriendList(list);
            }
        }
        else
        {
            m_mngr.ShowPopUpMessage(Localizator.Get("popup_invite_friends_header_error"),
                                    string.Format(Localizator.Get("popup_invite_friends_response_error"), message),
                                    null);
        }
    }
    private void CreateFriendList(List<SocialFriend> list)
    {
        List<SocialFriend> limitList = SetLimitFriends(list);
        Debug.Log("Create FriendList 2! friend list count : " + limitList.Count);
        for (int i = 0; i < limitList.Count; i++)
        {
            // Passing false to SetParent lets each row take the Content layout instead of keeping
            // its world transform.
            GameObject uiFriend = GameObject.Instantiate(uiFriendPrefab);
            uiFriend.transform.SetParent(Content, false);
            UISocialFriend controller = uiFriend.GetComponent<UISocialFriend>();
            controller.Init(this, limitList[i]);
            m_uiFriendList.Add(controller);
        }
        Debug.Log("Create FriendList 3!");
    }
    /// <summary>
    /// Returns the list itself when it has 20 or fewer entries. Otherwise it draws random indices,
    /// retrying any repeat, until 20 distinct friends are picked. Example: 50 friends give 20
    /// distinct ones in random order. The loop always ends because the list holds more entries than
    /// the cap.
    /// </summary>
    List<SocialFriend> SetLimitFriends(List<SocialFriend> list)
    {
        if (list.Count <= FRIEND_LIST_MAX)
        {
            return list;
        }

        List<SocialFriend> _results = new List<SocialFriend>();
        List<int> ramdomKeyList     = new List<int>();

        while (_results.Count < FRIEND_LIST_MAX)
        {
            int ramdomKey = UnityEngine.Random.Range(0, list.Count);

            if(ramdomKeyList.Contains(ramdomKey)){
                continue;
            }

            ramdomKeyList.Add(ramdomKey);
            _results.Add(list[ramdomKey]);
        }
        return _results;
    }
    private void Clear()
    {
        if (m_uiFriendList != null)
        {
            for (int i = 0; i < m_uiFriendList.Count; i++)
            {
                if (m_uiFriendList[i].gameObject != null)
                {
                    GameObject.Destroy(m_uiFriendList[i].gameObject);
                }
            }
            // The list is emptied after the rows are destroyed, so EnableButtons and
            // DisableButtons never reach controllers that no longer exist.
            m_uiFriendList.Clear();
        }
    }
}
