/*
 * An asset of external store links, social ids, ad ids and service keys, all empty strings by
 * default and filled in through the inspector. Computed properties choose which stored value
 * callers get, either fixed to the Google fields or selected by runtime platform.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Publisher links, social ids and ad ids, loaded by DataLoader from the garlevandata resource.
/// </summary>
[CreateAssetMenu]
public class GarlevanData : ScriptableObject
{
	[Header("Google")]
	public string GOOGLE_APP_URL = string.Empty;
	public string GOOGLE_DEV_URL = string.Empty;

	[Header("Apple")]
	public string APPLE_APP_URL = string.Empty;
	public string APPLE_DEV_URL = string.Empty;

	[Header("VKontakte")]
	public string VK_GARLEVAN_GROUP_ID = string.Empty;
	public string VK_GARLEVAN_GROUP_CLIENT_SECRET = string.Empty;
	public string VK_GAMES_GROUP_ID = string.Empty;

	[Header("Facebook")]
	public string FACEBOOK_DEV_GROUP_URL = string.Empty;

    [Header("Facebook Native Ads")]
    public string FACEBOOK_NATIVE_ADS_PLACEMENT_ID_ANDROID = string.Empty;
    public string FACEBOOK_NATIVE_ADS_PLACEMENT_ID_IOS     = string.Empty;

    [Header("Fyber")]
    public string FYBER_ADS_APP_ID_ANDROID = string.Empty;
    public string FYBER_ADS_APP_TOKEN_ANDROID = string.Empty;

    public string FYBER_ADS_APP_ID_IOS = string.Empty;
    public string FYBER_ADS_APP_TOKEN_IOS = string.Empty;

    /// <summary>
    /// Both store URL properties always return the Google values on every platform; the Apple
    /// fields are not read here.
    /// </summary>
    public string StoreDevURL => GOOGLE_DEV_URL;
    public string StoreAppURL => GOOGLE_APP_URL;
    public string FacebookAdsPlacementID
    {
        get
        {
            // Platforms other than Android and iPhone, such as the editor, get an empty placement
            // id.
            if(Application.platform == RuntimePlatform.Android)
                return FACEBOOK_NATIVE_ADS_PLACEMENT_ID_ANDROID;
            else if(Application.platform == RuntimePlatform.IPhonePlayer)
                return FACEBOOK_NATIVE_ADS_PLACEMENT_ID_IOS;

            return string.Empty;
        }
    }

    /// <summary>
    /// This header groups the three PARSE_IAV fields that follow.
    /// </summary>
    [Header("Garlevan")]	
    public string PARSE_IAV_URL = string.Empty;
	public string PARSE_IAV_REST_API_KEY = string.Empty;
	public string PARSE_IAV_APP_KEY = string.Empty;
}
