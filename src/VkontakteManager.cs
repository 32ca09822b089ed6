/*
 * A persistent singleton that wraps the VK plugin API for login, profile, friends, group joining,
 * wall posts and invitations. Each request builds a VK method URL and passes it to vkApi.Call with
 * a callback. Results reach callers through per-call delegates or the public Action events, which
 * carry a success flag, a message and a friend list. Login attaches a one-shot LoggedIn handler
 * that fetches the user's name and then downloads the avatar in a coroutine. InitVK must set vkApi
 * before any other call, and in the editor it never does.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DALTETEC_MiniJSON;

using VK = com.playGenesis.VkUnityPlugin;

public class VkontakteManager : Singleton<VkontakteManager> {

    public Action<Sprite> OnLoadUserAvatar;
    /// <summary>
    /// Raised with success, an error text and the parsed friends. The list is null whenever success
    /// is false.
    /// </summary>
    public Action<bool, string, List<SocialFriend>> OnLoadFriends;
    public Action<bool, string, List<SocialFriend>> OnLoadInvitableFriends;
    public Action OnLogout;
    public Action OnLogin;

    /// <summary>
    /// Both templates take UserId as {0}.
    /// </summary>
    private const string UserInfoRequest       = "users.get?user_ids={0}&fields=photo_200_orig";
    private const string FriendInfoRequest     = "friends.get?user_id={0}&count=1000&fields=photo_50,photo_100,photo_200_orig,nickname";
    private const string INVITE_KEY            = "invite_key";

    private VK.VkApi vkApi;
    /// <summary>
    /// Kept across the asynchronous login and cleared after it fires once, or on logout.
    /// </summary>
    private Action<bool> m_resultOnLoginCallback;
    private Action<List<string>, string> m_OnLoadFriendsApp;

    public bool IsLoggedIn
    {
        get
        {
            // Stays false in the editor, where InitVK never assigns vkApi.
            if (vkApi == null)
                return false;
            return vkApi.IsUserLoggedIn;
        }
    }
    public string UserId
    {
        get
        {
            // Off mobile platforms this is empty, so request URLs built from it carry no id.
            return Application.isMobilePlatform ? VK.VkApi.CurrentToken.user_id : string.Empty;
        }
    }

    string m_userName;
    public string UserName
    {
        get
        {
            return m_userName;
        }
    }

    Sprite m_userPicture;
    public Sprite UserPicture
    {
        get
        {
            return m_userPicture;
        }
    }
    public string Token
    {
        get
        {
            // Reads the plugin's static current token, not state held by this manager.
            return VK.VkApi.CurrentToken.access_token;
        }
    }
    public string AppToken { get; set; }

    // Use this for initialization
    void Awake()
    {
        // Keeps the manager and its event subscribers alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    void Start () {
        InitVK();
	}

    public void InitVK()
    {
        Debug.Log("VK INIT Start!");
        if (Application.isEditor)
        {
            // Leaving vkApi null in the editor makes Login log an error and return.
            return;
        }

        if (vkApi == null)
        {
            vkApi = VK.VkApi.VkApiInstance;
        }
        // An existing session fetches the user info at once, with no login callback stored.
        if (IsLoggedIn)
        {
            OnLoggedInRequest();
        }
    }

    #region Login/Logout
public void Login()
    {
        Login(null);
    }

    public void Login(Action<bool> callback)
    {
        Debug.Log("VK Manager Login!");
        if (vkApi == null)
        {
            Debug.LogError("VK API is null!");
            return;
        }

        // Reports false even though a session already exists, because no new login was made.
        if (IsLoggedIn)
        {
            Debug.Log("VK user is logged in!");
            if (callback != null)
                callback(false);
            return;
        }

        m_resultOnLoginCallback = callback;
        // Subscribes before starting the login so the event can't be missed. OnLoggedInRequest
        // removes the handler again.
        vkApi.LoggedIn += OnLoggedInRequest;
        vkApi.Login();
    }

    void OnLoggedInRequest()
    {
        if(vkApi == null)
        {
            Debug.LogError("VK API is null!");
            return;
        }

        // Unsubscribing here keeps repeated logins from stacking handlers and sending duplicate
        // user-info requests.
        vkApi.LoggedIn -= OnLoggedInRequest;
        Debug.Log("VK On Login Request: user is logged!");
        Debug.Log("VK Login request: url: " + string.Format(UserInfoRequest, UserId));
        var r = new VK.VKRequest
        {
            url = string.Format(UserInfoRequest, UserId),
            CallBackFunction = GetUserInfoResponse
        };
        vkApi.Call(r);
    }

    public void Logout()
    {
        Debug.Log("VK Logout!");
        if (vkApi == null)
            return;
        // This mirrors the login flow: OnLoggedOut detaches itself after the first logout.
        vkApi.LoggedOut += OnLoggedOut;
        vkApi.Logout();
    }

    void OnLoggedOut()
    {
        Debug.Log("VK On Logout!");
        if (vkApi == null)
            return;

        vkApi.LoggedOut -= OnLoggedOut;
        // The avatar sprite and its texture belong to this manager and are destroyed on logout.
        if (m_userPicture != null)
        {
            Destroy(m_userPicture.texture);
            Destroy(m_userPicture);
            m_userPicture = null;
        }
        m_userName = string.Empty;
        m_resultOnLoginCallback = null;

        if (OnLogout != null)
            OnLogout();
    }
#endregion // Login/Logout

#region Get User Info
    /// <summary>
    /// An error fails the pending login callback. Otherwise the callback gets true and OnLogin
    /// fires even if parsing the user failed. Only a successful parse sends the analytics event.
    /// </summary>
    void GetUserInfoResponse(VK.VKRequest request)
    {
        if (request.error != null)
        {
            Debug.LogError("VK OnGetUserInfo: " + request.error.error_msg);
            if (m_resultOnLoginCallback != null)
            {
                m_resultOnLoginCallback(false);
                m_resultOnLoginCallback = null;
            }
            return;
        }
        Debug.Log("VK Get User Info Success! " + request.response);
        if (RetrieveUserInfo(request))
        {
            Singleton<AnalyticsManager>.Instance.EventFire(new SocialOnLoginEvent { Network = SocialOnLoginEvent.eNetwork.Vkontakte });
        }
        if (m_resultOnLoginCallback != null)
        {
            m_resultOnLoginCallback(true);
            m_resultOnLoginCallback = null;
        }

        if (OnLogin != null)
            OnLogin();
    }

    /// <summary>
    /// Expects a JSON object whose "response" array holds users, and takes the first entry. It
    /// returns true once the name is set, before the avatar download has finished.
    /// </summary>
    private bool RetrieveUserInfo(VK.VKRequest request)
    {
        if (request.error != null)
        {
            Debug.LogError("VK: SetCurrentUser: " + request.error.error_msg);
            return false;
        }
        Debug.Log("VK get user info: response: " + request.response);

        var dict = VK.MiniJSON.Json.Deserialize(request.response) as Dictionary<string, object>;
        if (dict == null)
        {
            return false;
        }

        if (!dict.ContainsKey("response"))
        {
            return false;
        }
        var userList = (List<object>)dict["response"];
        if (userList == null || userList.Count == 0)
        {
            Debug.LogError("VK: Current user info not presented!");
            return false;
        }

        var user = VK.VKUser.Deserialize(userList[0]);
        m_userName = string.Format("{0} {1}", user.first_name, user.last_name);

        // The avatar arrives later through OnLoadUserAvatar.
        StartCoroutine(DownloadUserPicture(user));
        return true;
    }

    /// <summary>
    /// Downloads the avatar URL chosen by SocialUtils. On a download error it disposes the request
    /// and ends without raising the event. Otherwise it wraps the texture in a sprite pivoted at
    /// its center. If no sprite is made, the event still fires with the previous picture, which may
    /// be null.
    /// </summary>
    IEnumerator DownloadUserPicture(VK.VKUser user)
    {
        Debug.Log("VK DownloadFriendsPictures Start!");
        if (user == null)
        {
            yield break;
        }

        var url = SocialUtils.VKGetUserUrl(user);
        if (string.IsNullOrEmpty(url))
        {
            yield break;
        }

        WWW wwwRequest = new WWW(url);
        yield return wwwRequest;

        Sprite picture = null;
        if (wwwRequest.error != null)
        {
            Debug.Log(wwwRequest.error);
            wwwRequest.Dispose();
            yield break;
        }

        // A non-readable texture avoids keeping a CPU-side copy of the pixels.
        Texture2D tex = wwwRequest.textureNonReadable;
        if (tex != null)
        {
            picture = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        }

        if(picture != null)
            m_userPicture = picture;

        wwwRequest.Dispose();
        if (OnLoadUserAvatar != null)
        {
            OnLoadUserAvatar(m_userPicture);
        }

    }
#endregion // Get User Info

#region Get Friends
    /// <summary>
    /// The template limits the reply to 1000 friends and asks for photo fields so picture URLs can
    /// be built.
    /// </summary>
    public void GetFriendsRequest()
    {
        var r = new VK.VKRequest
        {
            url = string.Format(FriendInfoRequest, UserId),
            CallBackFunction = GetFriendsResponse
        };
        vkApi.Call(r);
    }

    private void GetFriendsResponse(VK.VKRequest response)
    {
        if (response.error != null)
        {
            Debug.LogError("VK: " + response.error.error_msg);
            if (OnLoadFriends != null)
            {
                OnLoadFriends(false, response.error.error_msg, null);
            }
            return;
        }
        Debug.Log("VK get Inv Friends: response: " + response.response);

        // A null result means the reply could not be read. An empty list still counts as success.
        List<object> users = SocialUtils.VKDeserializeResponse(response);
        if (users == null)
        {
            Debug.LogError("VK: get Inv Friends: users not found!");
            if (OnLoadFriends != null)
            {
                OnLoadFriends(false, "Users not found!", null);
            }
            return;
        }

        List<SocialFriend> friends = new List<SocialFriend>();
        foreach (var element in users)
        {
            var user = VK.VKUser.Deserialize(element);
            if (user == null)
            {
                // Entries the plugin cannot turn into a user are skipped rather than failing the
                // whole list.
                continue;
            }
            SocialFriend friend = new SocialFriend()
            {
                Id = user.id.ToString(),
                Name = user.first_name + " " + user.last_name,
                PictureURL = SocialUtils.VKGetUserUrl(user)
            };
            friends.Add(friend);
        }
        if (OnLoadFriends != null)
        {
            OnLoadFriends(true, string.Empty, friends);
        }
    }
#endregion // Get Friends

#region JoinGroup
    /// <summary>
    /// Fails at once when not logged in. Otherwise the callback receives the API's success or error
    /// once the response arrives.
    /// </summary>
    public void JoinToGroup(string group_id, Action<bool> callback)
    {
        if (!IsLoggedIn)
        {
            Debug.LogError("VK Join Group: Not Logged!");
            if (callback != null)
                callback(false);
            return;
        }
        // The group id is inserted into the URL as given.
        var request = string.Format("groups.join?group_id={0}", group_id);
        Debug.Log("VK Join to group url: " + request);
        var r = new VK.VKRequest()
        {
            url = request,
            CallBackFunction = (response) =>
            {
                if (response.error != null)
                {
                    Debug.LogError("VK Join Group Error: " + response.error.error_msg);
                    if (callback != null)
                        callback(false);
                }
                else
                {
                    Debug.Log("VK On Join Group SUCCESS. Response: " + response.response);
                    if (callback != null)
                        callback(true);
                }
            }
        };
        vkApi.Call(r);
    }
#endregion // JoinGroup

#region public wall
    #region SharePost
    /// <summary>
    /// Posts to the user's own wall, with the message URL-escaped and the store link from
    /// DataLoader attached. The callback gets an error text on failure and an empty string on
    /// success.
    /// </summary>
    public void SharePost(string message, UnityAction<bool, string> callback)
    {
        if (!IsLoggedIn)
        {
            Debug.LogError("VK User not logged.");
            if(callback!=null)
                callback(false, "You are not logged in!");
            return;
        }
        var r = new VK.VKRequest
        {
            url = string.Format("wall.post?owner_id={0}&message={1}&attachments={2}", UserId, Uri.EscapeDataString(message),Singleton<DataLoader>.Instance.GarlevanData.StoreAppURL),
            CallBackFunction = (response) =>
            {
                if (response.error != null)
                {
                    Debug.LogError("VK Share Error: " + response.error.error_msg);
                    if (callback != null)
                        callback(false, response.error.error_msg);
                }
                else
                {
                    Debug.Log("VK Share SUCCESS. Response: " + response.response);
                    if (callback != null)
                        callback(true, string.Empty);
                }
            }
        };
        vkApi.Call(r);
    }
    #endregion
#endregion // public wall

#region Invite Friends
    /// <summary>
    /// There is no login check here, unlike JoinToGroup and SharePost. The invite text is the
    /// localized string plus a fixed key.
    /// </summary>
    public void InviteFriend(SocialFriend friend, Action<bool,string> callback)
    {
        var r = new VK.VKRequest
        {
            url = string.Format("apps.sendRequest?user_id={0}&text={1}&type=invite&key={2}",
                                               friend.Id,
                                               Localizator.Get("vk_invite_friend_text"),
                                               INVITE_KEY),
            CallBackFunction = (response) =>
            {
                if (response.error != null)
                {
                    // Debug builds add the error code and the raw response to the message passed
                    // to the callback. Release builds give only the error text.
                    string errorMsg = Debug.isDebugBuild?
                                              string.Format("VK Invite Error: {0}, code: {1}\nresponse: {2}",response.error.error_msg, response.error.error_code, response.response):
                                              string.Format("VK Invite Error: {0}",response.error.error_msg);
                    Debug.LogError(errorMsg);
                    if (callback != null)
                        callback(false, errorMsg);
                }
                else
                {
                    Debug.Log("VK On Invite Response: " + response.response);
                    if (callback != null)
                        callback(true, string.Empty);
                }
            }
        };
        vkApi.Call(r);
    }
#endregion // Invite Friends

#region Get Group Members Friends
    /// <summary>
    /// Asks for the members of the group configured in DataLoader, keeping only those who are the
    /// user's friends.
    /// </summary>
    public void GetGroupMembersFriends()
    {
        var r = new VK.VKRequest
        {
            url = string.Format("groups.getMembers?group_id={0}&filter=friends", Singleton<DataLoader>.Instance.GarlevanData.VK_GARLEVAN_GROUP_ID),
            CallBackFunction = GetGroupMembersFriendsResponse
        };
        vkApi.Call(r);
    }

    void GetGroupMembersFriendsResponse(VK.VKRequest response) 
    {
        if (response.error != null)
        {
            Debug.LogError("VKONTAKTE MNGR: Error: " + response.error.error_msg);
            // Errors are only logged, because no event reports this request's result.
            return;
        }
        Debug.Log("VK get App Friends: response: " + response.response);

        List<object> list = SocialUtils.VKDeserializeResponse(response);
        if (list == null || (list != null && list.Count == 0))
        {
            Debug.LogError("VK get App Friends: friend list is empty!");
            return;
        }

        // Turns each member id into its decimal text.
        List<string> listOfFriends = list.ConvertAll<string>(x => ((long)x).ToString());
    }
#endregion // Get Group Members Friends

#region Get Invitable Friends
    public void GetInvitableFriendsRequest()
    {
        var r = new VK.VKRequest
        {
            url = "apps.getFriendsList?extended=1&fields=photo_50,photo_100,photo_200_orig,nickname",
            CallBackFunction = GetInvitableFriendsResponse
        };
        vkApi.Call(r);
    }

    private void GetInvitableFriendsResponse(VK.VKRequest response)
    {
        if (response.error != null)
        {
            Debug.LogError("VKONTAKTE MNGR: Error: " + response.error.error_msg);

            if (OnLoadInvitableFriends != null)
            {
                OnLoadInvitableFriends(false, response.error.error_msg, null);
            }

            return;
        }
        Debug.Log("VK Get Invitable Friends: response: " + response.response);

        List<object> users = SocialUtils.VKDeserializeResponse(response);
        if (users == null)
        {
            Debug.LogError("VK: get Inv Friends: users not found!");
            if (OnLoadInvitableFriends != null)
            {
                OnLoadInvitableFriends(false, "Users not found!", null);
            }
            return;
        }

        List<SocialFriend> friends = new List<SocialFriend>();
        foreach (var element in users)
        {
            var user = VK.VKUser.Deserialize(element);
            if (user == null)
            {
                continue;
            }
            SocialFriend friend = new SocialFriend()
            {
                Id         = user.id.ToString(),
                Name       = user.first_name + " " + user.last_name,
                PictureURL = SocialUtils.VKGetUserUrl(user)
            };
            friends.Add(friend);
        }
        if (OnLoadInvitableFriends != null)
        {
            // Success passes null as the message, where GetFriendsResponse passes an empty string.
            OnLoadInvitableFriends(true, null, friends);
        }
    }
#endregion // Get Invitable Friends
}
