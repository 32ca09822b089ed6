/*
 * Decides when the ad provider may show interstitials, reward videos and a banner, and records
 * when an interstitial was last seen. Each public request checks three things before forwarding to
 * the implementation with a callback: readiness reported by the implementation, network
 * reachability and, for interstitials and banners, whether RemoveAds has been bought. The banner
 * is re-evaluated on every scene load and whenever the implementation reports a banner available.
 * It is shown only while the scene named "MainScene" is active and is hidden on other scene loads.
 * Awake creates the implementation and Start initializes it, so Start depends on Awake having run.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AdsManager : Singleton<AdsManager>
{
    /// <summary>
    /// PlayerPrefs key under which the AdsLastSeen setter stores its date as text.
    /// </summary>
    private const string m_keyLastSeen = "ads_last_seen";
    public bool NoAdsIsPurchased
    {
        get
        {
            // Asked again on every read, so a purchase made during the session takes effect at the
            // next banner or interstitial check.
            var noAdsIsPurchased = Singleton<InAppManager>.Instance.IsInAppPurchased(eInAppType.RemoveAds);
            Debug.Log("ADS MANAGER: No Ads Is Purchased: " + noAdsIsPurchased);
            return noAdsIsPurchased;
        }
    }

    private bool m_isFacebookAppInstalled;
    public bool IsFacebookAppInstalled
    {
        get
        {
            return m_isFacebookAppInstalled;
        }
    }

    /// <summary>
    /// Returns DateTime.MinValue until a value has been stored, and otherwise parses the text
    /// written by the setter. The setter calls PlayerPrefs.Save at once, so the value is written to
    /// storage immediately.
    /// </summary>
    public DateTime AdsLastSeen
    {
        get
        {
            if (!PlayerPrefs.HasKey(m_keyLastSeen))
                return DateTime.MinValue;
            else
            {
                string dateStr = PlayerPrefs.GetString(m_keyLastSeen, string.Empty);
                return DateTime.Parse(dateStr);
            }
        }
        set
        {
            PlayerPrefs.SetString(m_keyLastSeen, value.ToString());
            PlayerPrefs.Save();
        }
    }

    public bool InternetIsReachable
    {
        get
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }
    }

    public bool InterstitialIsReady
    {
        // All three must hold; since InterstitialAdsTimeIsOver returns true, readiness here comes
        // only from the implementation.
        get { return (m_implementation != null && m_implementation.InterstitialIsReady && InterstitialAdsTimeIsOver); }
    }
    public bool RewardIsReady
    {
        get { return (m_implementation != null && m_implementation.RewardVideoIsReady); }
    }
    public bool BannerIsReady
    {
        get
        {
            var isReady = (m_implementation != null && m_implementation.BannerIsReady);
            Debug.Log("ADS MANAGER: Banner Is Can Show: " + isReady);
            return isReady;
        }
    }
    AdsImplementation m_implementation;

    /// <summary>
    /// Returns true in every case, so no waiting period between interstitials is applied here even
    /// though AdsLastSeen is recorded.
    /// </summary>
    public bool InterstitialAdsTimeIsOver { get { return true; } }

    public bool BannerIsCanShow
    {
        get
        {
            // Exact name comparison, so a banner is allowed only while the scene named "MainScene"
            // is active.
            var isCanShow = SceneManager.GetActiveScene().name.Equals("MainScene");
            Debug.Log("ADS MANAGER: Banner Is Can Show: " + isCanShow);
            return isCanShow;
        }
    }

    void Awake()
    {
        Debug.Log("ADS MANAGER: Awake!");
        // Checked once at startup; IsFacebookAppInstalled returns this cached value afterwards.
        m_isFacebookAppInstalled = MobileAppDetector.IsFacebookInstalled();
        // The provider is added as a component on this same GameObject. Its banner-available event
        // is hooked so that a banner finishing loading later is still shown when allowed.
        m_implementation = gameObject.AddComponent<AdsFyber>();
        m_implementation.OnBannerAvailable += OnBannerAvailable;
    }

    void Start()
    {
        // Runs after Awake has created the implementation; the scene-load handler is registered
        // only after initialization.
        m_implementation.Initialize();
        SceneManager.sceneLoaded += SceneManager_sceneLoaded;
    }

    void SceneManager_sceneLoaded(Scene scene, LoadSceneMode mode)
    {
        Debug.Log("ADS MANAGER: On Scene Loaded: " + scene.name);
        // Every scene load either shows or hides the banner, so leaving MainScene hides it and
        // returning shows it again unless something blocks it.
        if (BannerIsCanShow && !NoAdsIsPurchased)
        {
            ShowBannerImplemented();
        }
        else
        {
            HideBanner();
        }
    }

    public void ShowInterstitial(Action<bool> callback = null)
    {
        Debug.Log("VIDEO ADS: show interstitial video!");
        // If any check fails, the else branch answers the caller with false, so a blocked request
        // still gets a reply.
        if (InterstitialIsReady && InternetIsReachable && !NoAdsIsPurchased)
        {
            m_implementation.ShowInterstitial(success =>
            {
                Debug.Log("VIDEO ADS: interstitial shown! success: " + success);
                if (success)
                {
                    // Written only on success, in UTC.
                    AdsLastSeen = DateTime.UtcNow;
                }

                if (callback != null)
                {
                    callback.Invoke(success);
                }
            });
        }
        else
        {
            Debug.Log("VIDEO ADS: video not available!");
            if (callback != null)
            {
                callback.Invoke(false);
            }
        }
    }
    public void ShowRewardVideo(Action<bool> callback = null)
    {
        Debug.Log("VIDEO ADS: show reward video!");
        // In the editor no video plays; the reward is granted at once with true, so reward flows
        // can be exercised without an ad network.
        if (Application.isEditor)
        {
            if (callback != null)
            {
                callback.Invoke(true);
            }
            return;
        }
        // Unlike interstitials, reward videos do not check the RemoveAds purchase.
        if (RewardIsReady && InternetIsReachable)
        {
            m_implementation.ShowRewardVideo(success =>
            {
                Debug.Log("VIDEO ADS: reward shown! success: " + success);
                if (callback != null)
                {
                    callback.Invoke(success);
                }
            });
        }
        else
        {
            Debug.Log("VIDEO ADS: reward video not available!");
            if (callback != null)
            {
                callback.Invoke(false);
            }
        }
    }

    void OnBannerAvailable()
    {
        if (BannerIsCanShow && !NoAdsIsPurchased)
        {
            ShowBannerImplemented();
        }
    }

    /// <summary>
    /// Takes the purchase state from the caller instead of reading NoAdsIsPurchased.
    /// </summary>
    public void InitBanner(bool purchased)
    {
        if (purchased)
            return;
        if (BannerIsCanShow)
        {
            ShowBannerImplemented();
        }
    }
    /// <summary>
    /// Отображает баннер в меню по menuType (кроме магазина)
    /// </summary>
    /// <param name="menuType"></param>
    internal void ShowBanner(eMenu menuType)
    {
        Debug.Log("ADS MANAGER: show banner from Menu!" + menuType.ToString());
        if (BannerIsCanShow && !NoAdsIsPurchased)
        {
            // Inside MainScene, opening the shop menu hides the banner, and any other menu shows
            // it.
            if (menuType == eMenu.Shop)
            {
                HideBanner();
            }
            else
            {
                ShowBannerImplemented();
            }
        }
    }

    /// <summary>
    /// просто отображает баннер
    /// </summary>
    internal void ShowBanner()
    {
        Debug.Log("ADS MANAGER: show banner 0");
        if (BannerIsCanShow && !NoAdsIsPurchased)
        {
            ShowBannerImplemented();
        }
    }

    private void ShowBannerImplemented()
    {
        Debug.Log("ADS MANAGER: show banner inner!");
        // Shared gate for every banner show: the implementation must report a banner ready and the
        // device must have a network. Otherwise the call does nothing, and a later
        // OnBannerAvailable or scene load tries again.
        if (!BannerIsReady || !InternetIsReachable)
            return;
        if (m_implementation != null)
        {
            m_implementation.ShowBanner();
        }
    }

    void HideBanner()
    {
        Debug.Log("ADS MANAGER: hide banner inner!");
        if (m_implementation != null)
        {
            m_implementation.HideBanner();
        }
    }

    protected override void OnDestroy()
    {
        if (m_implementation != null)
        {
            // Detaches the handler added in Awake before the base class teardown runs.
            m_implementation.OnBannerAvailable -= OnBannerAvailable;
        }
        base.OnDestroy();
    }
}
