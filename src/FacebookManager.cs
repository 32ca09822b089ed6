/*
 * Wraps the Facebook SDK for login, logout, profile loading and link sharing. Awake starts SDK
 * initialization, or only activates the app if the SDK is already initialized. Once a session
 * exists, GetUserInfoOnLogin requests /me. That response stores the name, starts the /me/picture
 * request, then completes the pending Login callback and raises OnLogin. The avatar response
 * builds a Sprite and raises OnLoadUserAvatar. Logout polls each frame until the SDK reports
 * logged out, then clears the cached name, picture and token and raises OnLogout.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;
 
using Facebook.Unity; // FB
using UnityEngine.Events;

public class FacebookManager : Singleton<FacebookManager>
{
    /// <summary>
    /// Raised with the avatar Sprite once /me/picture returns, or with null when that request
    /// reports an error or returns no texture.
    /// </summary>
    public Action<Sprite> OnLoadUserAvatar;
    public Action OnLogin;
    public Action OnLogout;

    private const string m_requestFieldsInvitableFriends = "/me/invitable_friends?fields=name,picture.width(128).height(128)&limit=1000";

    /// <summary>
    /// Read permissions requested by Login; SharePost asks separately for the single publish
    /// permission in m_publishPermissions[0].
    /// </summary>
    private readonly string[] m_readPermissions = new string[] { "public_profile", "user_friends", "user_games_activity" };
    private readonly string[] m_publishPermissions = new string[] { "publish_actions" };

    /// <summary>
    /// Pending result for Login. AuthCallback completes and clears it on failure;
    /// GetUserInfoResponse completes and clears it after /me returns. A second Login before either
    /// happens replaces the first callback.
    /// </summary>
    private Action<bool> m_LoginCallback;
    /// <summary>
    /// Reads AccessToken lazily from the SDK's current token when nothing is cached. Returns an
    /// empty string when neither a cached nor a current token exists, for example before login.
    /// </summary>
    public string UserId
    {
        get
        {
            if (AccessToken == null)
            {
                AccessToken = AccessToken.CurrentAccessToken;
            }
            if (AccessToken == null)
            {
                return string.Empty;
            }
            return AccessToken.UserId;
        }
    }
    public string UserName { get; private set; }
    public Sprite UserPicture { get; private set; }
    public AccessToken AccessToken { get; private set; }

    /// <summary>
    /// Reads the SDK state directly, so it can be true before UserName and UserPicture have been
    /// filled by the /me requests.
    /// </summary>
    public bool IsLoggedIn
    {
        get
        {
            return FB.IsLoggedIn;
        }
    }

    #region Init
    /// <summary>
    /// FB.Init is asynchronous and continues in InitCallback. On the already-initialized branch no
    /// InitCallback runs, so the profile is not reloaded from here.
    /// </summary>
    private void Awake()
    {
        if (!FB.IsInitialized)
        {
            Debug.Log("FACEBOOK: Awake: Not Inited!");
            // Initialize the Facebook SDK
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            Debug.Log("FACEBOOK: Awake: Inited!");
            // Already initialized, signal an app activation App Event
            FB.ActivateApp();
        }
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            Debug.Log("FACEBOOK: InitCallback: Inited!");
            // Signal an app activation App Event
            FB.ActivateApp();
            // Continue with Facebook SDK
            if (FB.IsLoggedIn)
            {
                GetUserInfoOnLogin();
            }
        }
        else
        {
            Debug.LogWarning("FACEBOOK: Failed to Initialize the Facebook SDK");
        }
    }

    private void OnHideUnity(bool isGameShown)
    {
    }
    #endregion

    #region Login / Logout
    /// <summary>
    /// When already logged in, the callback receives false at once, not true, so a false result
    /// does not by itself mean no session exists.
    /// </summary>
    public void Login(Action<bool> callback)
    {
        if (!FB.IsLoggedIn)
        {
            m_LoginCallback = callback;
            FB.LogInWithReadPermissions(m_readPermissions, AuthCallback);
        }
        else
        {
            if (callback != null)
            {
                callback.Invoke(false);
            }
        }
    }

    /// <summary>
    /// Success is judged by FB.IsLoggedIn rather than by the result object. On success the stored
    /// callback stays pending until GetUserInfoResponse finishes the /me request.
    /// </summary>
    private void AuthCallback(ILoginResult result)
    {
        Debug.Log("FB AuthCallback!");

        if (FB.IsLoggedIn)
        {
            // AccessToken class will have session details
            AccessToken = AccessToken.CurrentAccessToken;
            GetUserInfoOnLogin();
        }
        else
        {
            Debug.Log("User cancelled login");
            if (m_LoginCallback != null)
            {
                m_LoginCallback.Invoke(false);
                m_LoginCallback = null;
            }
        }
    }

    /// <summary>
    /// Shared by the startup restore and AuthCallback. The login analytics event fires right after
    /// the /me request starts, without waiting for its response.
    /// </summary>
    private void GetUserInfoOnLogin()
	{
        GetUserInfoRequest();
        Singleton<AnalyticsManager>.Instance.EventFire(new SocialOnLoginEvent()
        {
            Network = SocialOnLoginEvent.eNetwork.Facebook
        });
    }

    /// <summary>
    /// The coroutine is started before FB.LogOut, and the callback and OnLogout run on a later
    /// frame once IsLoggedIn turns false. When not logged in, only the callback runs and OnLogout
    /// is not raised.
    /// </summary>
    public void Logout(Action callback)
    {
        if (FB.IsLoggedIn)
        {
            StartCoroutine(WaitForLogout(callback));
            FB.LogOut();
        }
        else
        {
            if (callback != null)
            {
                callback.Invoke();
            }
        }
    }

    /// <summary>
    /// Yields one frame per loop; as long as the SDK keeps reporting a session, nothing is cleared
    /// and neither callback runs.
    /// </summary>
    private IEnumerator WaitForLogout(Action callback)
    {
        while (FB.IsLoggedIn)
        {
            yield return null;
        }

        ClearUserProperties();
        if (callback != null)
        {
            callback.Invoke();
        }
        if (OnLogout != null)
        {
            OnLogout.Invoke();
        }
    }
    #endregion

    #region Get User Info
    private void GetUserInfoRequest()
    {
        FB.API("/me", HttpMethod.GET, GetUserInfoResponse);
    }

    private void GetUserInfoResponse(IGraphResult result)
    {
        //print response
        Debug.Log("FB Get UserInfo!");

        // On error the login is reported as failed, but OnLogin is not raised and no avatar
        // request is made.
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("FB Get UserInfo Error: " + result.Error);
            if (m_LoginCallback != null)
            {
                m_LoginCallback.Invoke(false);
                m_LoginCallback = null;
            }
            return;
        }

        Debug.Log("FB User: " + result.RawResult);

        IDictionary<string, object> dictionary = result.ResultDictionary;            //JSON deserialize 
        // The cast assumes the SDK returns a concrete Dictionary. A missing or null name leaves
        // the previous UserName unchanged.
        var userDict = (Dictionary<string, object>)dictionary;
        object userName = null;
        if (userDict.TryGetValue("name", out userName) && userName != null)
        {
            UserName = (string)userName;
        }

        // The picture request is only started here. Login is reported successful before the
        // picture arrives, which comes later through OnLoadUserAvatar.
        GetUserAvatarRequest();

        if (m_LoginCallback != null)
        {
            m_LoginCallback.Invoke(true);
            m_LoginCallback = null;
        }

        if (OnLogin != null)
        {
            OnLogin.Invoke();
        }
    }
    #endregion

    #region Get User Avatar
    private void GetUserAvatarRequest()
    {
        Debug.Log("FB Get User Picture!");
        FB.API("/me/picture", HttpMethod.GET, GetUserAvatarResponse);
    }

    private void GetUserAvatarResponse(IGraphResult result)
    {
        if (!string.IsNullOrEmpty(result.Error) || result.Texture == null)
        {
            Debug.Log("FB GetUserAvatar Error: " + result.Error);
            //send callback with error
            if (OnLoadUserAvatar != null)
            {
                OnLoadUserAvatar.Invoke(null);
            }
            return;
        }

        Debug.Log("FB GetUserAvatar size: " + result.Texture.width + ", " + result.Texture.height);
        // The rect covers the whole texture, for example 0,0 to 50,50 for a 50x50 picture, and the
        // pivot (0.5, 0.5) centres the sprite.
        UserPicture = Sprite.Create(result.Texture, new Rect(0, 0, result.Texture.width, result.Texture.height), new Vector2(0.5f, 0.5f));
        //send callback with avatar
        if (OnLoadUserAvatar != null)
        {
            OnLoadUserAvatar.Invoke(UserPicture);
        }
    }
    #endregion

    #region Post / Content
    public void SharePost(string message, UnityAction<bool, string> callback)
    {
        Debug.Log("FB Share Post Start!");
        // Asks for publish permission when there is no token or the token lacks it. A granted
        // login also refreshes AccessToken, reloads /me and fires the login analytics event. If
        // permission is refused or cancelled, the share callback is not invoked.
        if (AccessToken.CurrentAccessToken == null || (AccessToken.CurrentAccessToken != null && !AccessToken.CurrentAccessToken.Permissions.Contains(m_publishPermissions[0])))
        {
            FB.LogInWithPublishPermissions(m_publishPermissions, result =>
            {
                // Handle result
                if (string.IsNullOrEmpty(result.Error) && !result.Cancelled)
                {
                    SharePostRequest(message, callback);

                    AccessToken = AccessToken.CurrentAccessToken;
                    GetUserInfoRequest();
                    Singleton<AnalyticsManager>.Instance.EventFire(new SocialOnLoginEvent()
                    {
                        Network = SocialOnLoginEvent.eNetwork.Facebook
                    });
                }
            });

        }
        else
        {
            SharePostRequest(message, callback);
        }
    }

    /// <summary>
    /// Shares the store URL from DataLoader with a localized title and the message as description.
    /// Only a result with no error, not cancelled and a non-empty RawResult reports success; null,
    /// error, cancelled and empty results report false with a reason.
    /// </summary>
    private void SharePostRequest(string message, UnityAction<bool, string> callback)
    {
        Debug.Log("FACEBOOK: Share Post!");
        string description = message;
        string title = Localizator.Get("fb_share_post_title");
        // The Uri constructor throws on a null or malformed StoreAppURL, before the share dialog
        // is opened.
        Uri contentURL = new Uri(Singleton<DataLoader>.Instance.GarlevanData.StoreAppURL);

        FB.ShareLink(contentURL, title, description, null, result =>
        {
            if (result == null)
            {
                if (callback != null)
                {
                    callback.Invoke(false, "Facebook Share Error: result is null!");
                }
                return;
            }

            if (!string.IsNullOrEmpty(result.Error))
            {
                Debug.LogError("Error Response:\n" + result.Error);
                if (callback != null)
                {
                    callback.Invoke(false, result.Error);
                }
            }
            else if (result.Cancelled)
            {
                Debug.LogWarning("Cancelled Response:\n" + result.RawResult);
                if (callback != null)
                {
                    callback.Invoke(false, result.RawResult);
                }
            }
            else if (!string.IsNullOrEmpty(result.RawResult))
            {
                Debug.Log("Success Response:\n" + result.RawResult);
                if (callback != null)
                {
                    callback.Invoke(true, result.RawResult);
                }
            }
            else
            {
                Debug.LogWarning("Empty Response\n");
                if (callback != null)
                {
                    callback.Invoke(false, "Facebook Share Error: empty response!");
                }
            }
        });
    }
    #endregion

    #region Dispose
    /// <summary>
    /// Resets the cached profile and destroys the avatar Sprite. Because AccessToken becomes null,
    /// the next UserId read asks the SDK for its current token again.
    /// </summary>
    private void ClearUserProperties()
	{
        UserName = string.Empty;
        if (UserPicture != null)
		{
            Destroy(UserPicture);
		}
        AccessToken = null;
	}

    /// <summary>
    /// Clears cached profile data before the base singleton teardown runs.
    /// </summary>
    protected override void OnDestroy()
    {
        ClearUserProperties();
        base.OnDestroy();
    }
    #endregion
}
