/*
 * Wraps the Fyber SDK as an AdsImplementation that serves rewarded videos, interstitials and a top
 * banner. Initialize starts the SDK and, ten seconds later, requests one ad of each format. While
 * the component is enabled, FyberCallback events store each ready Ad in its field, or clear the
 * field and schedule a new request ten seconds later. The Show methods start a stored ad and hold
 * the caller's callback until OnAdFinished reports the outcome, after which the next ad of that
 * format is requested. The ready properties only check whether the matching field holds an ad.
 */
using System;
using System.Collections;
using FyberPlugin;
using Facebook.Unity;
using UnityEngine;

public class AdsFyber : MonoBehaviour, AdsImplementation
{
    /// <summary>
    /// Both callbacks are held from a Show call until OnAdFinished, where each is invoked once and
    /// then cleared.
    /// </summary>
    private Action<bool> onRewardedVideoCallback;
    private Action<bool> onInterstitialVideoCallback;
    /// <summary>
    /// OnAdAvailable sets these, and they are cleared when the ad is started, so a non-null value
    /// means an unused ad is ready to show.
    /// </summary>
    private Ad m_rewardedVideoAd, m_interstitialVideoAd;
    private BannerAd m_bannerAd;
    /// <summary>
    /// m_bannerIsStarted records that the banner was displayed with Start, which has to happen once
    /// before Show is used; HideBanner clears m_bannerIsShown so the next ShowBanner calls Show
    /// again.
    /// </summary>
    private bool m_isInitialized, m_isInitializing, m_bannerIsStarted, m_bannerIsShown;

    /// <summary>
    /// Each requester is created on first use and reused for every later request of the same
    /// format.
    /// </summary>
    private InterstitialRequester m_interstitialRequester;
    private RewardedVideoRequester m_rewardedVideoRequester;
    private BannerRequester m_bannerRequester;

    public Action OnBannerAvailable { get; set; }

    public bool BannerIsReady
    {
        get
        {
            Debug.Log("FYBER: Banner Ads available? " + (m_bannerAd != null));
            return m_bannerAd != null;
        }
    }

    public bool RewardVideoIsReady
    {
        get
        {
            Debug.Log("FYBER: rewardedVideoAd available? " + (m_rewardedVideoAd != null));
            return m_rewardedVideoAd != null;
        }
    }

    public bool InterstitialIsReady
    {
        get
        {
            Debug.Log("FYBER: Interstitial available? " + (m_interstitialVideoAd != null));
            return m_interstitialVideoAd != null;
        }
    }

    /// <summary>
    /// Both credentials come from the Android fields of the loaded game data, whatever the
    /// platform.
    /// </summary>
    public string AppID
    {
        get
        {
            return Singleton<DataLoader>.Instance.GarlevanData.FYBER_ADS_APP_ID_ANDROID;
        }
    }

    public string SecretToken
    {
        get
        {
            return Singleton<DataLoader>.Instance.GarlevanData.FYBER_ADS_APP_TOKEN_ANDROID;
        }
    }

    void Start()
    {
    }



    public void Initialize()
    {
        // Once started, later calls return here. Only OnNativeExceptionReceivedFromSDK and
        // OnRequestFail clear these flags, so UpdateAfterPause restarts the SDK only after one of
        // them has run.
        if (m_isInitialized || m_isInitializing)
            return;

        m_isInitializing = true;
        m_bannerIsStarted = false;

        // Enable debug level logs on SDK
        FyberLogger.EnableLogging(true);

        // Start the Fyber SDK
        var settings = Fyber.With(AppID)
            .WithSecurityToken(SecretToken)
            .Start();

        StartCoroutine(WaitTenSecondsAndDo(() =>
        {
            RequestInterstitial();
            RequestReward();
            RequestBanner();
        }));
    }

    /// <summary>
    /// Shared ten-second delay used before the first requests and before every re-request;
    /// destroying this component or deactivating its GameObject stops any delays still pending.
    /// </summary>
    IEnumerator WaitTenSecondsAndDo(Action callback)
    {
        yield return new WaitForSeconds(10f);
        callback?.Invoke();
    }

    void RequestInterstitial()
    {
        if (m_interstitialRequester == null)
        {
            m_interstitialRequester = InterstitialRequester.Create();
        }
        m_interstitialRequester.Request();
    }

    void RequestReward()
    {
        if (m_rewardedVideoRequester == null)
        {
            m_rewardedVideoRequester = RewardedVideoRequester.Create();
        }
        m_rewardedVideoRequester.Request();
    }

    void RequestBanner()
    {
        if (m_bannerRequester == null)
        {
            m_bannerRequester = BannerRequester.Create();
        }
        m_bannerRequester.WithNetworkSize(AdMobNetworkBannerSizes.SMART_BANNER).Request();
    }

    public void OnEnable()
    {

        // The subscriptions follow the enabled state, so ad events that arrive while the component
        // is disabled are not recorded.
        FyberCallback.NativeError += OnNativeExceptionReceivedFromSDK;

        FyberCallback.AdAvailable += OnAdAvailable;
        FyberCallback.AdNotAvailable += OnAdNotAvailable;
        FyberCallback.RequestFail += OnRequestFail;

        FyberCallback.AdStarted += OnAdStarted;
        FyberCallback.AdFinished += OnAdFinished;
    }

    public void OnDisable()
    {
        FyberCallback.NativeError -= OnNativeExceptionReceivedFromSDK;

        FyberCallback.AdAvailable -= OnAdAvailable;
        FyberCallback.AdNotAvailable -= OnAdNotAvailable;
        FyberCallback.RequestFail -= OnRequestFail;

        FyberCallback.AdStarted -= OnAdStarted;
        FyberCallback.AdFinished -= OnAdFinished;
    }

    public void OnNativeExceptionReceivedFromSDK(string message)
    {
        Debug.Log("FYBER: OnNativeExceptionReceivedFromSDK: " + message);

        // An SDK error clears both initialization flags so the next Initialize call starts the SDK
        // again; any ads already stored are kept.
        m_isInitialized = false;
        m_isInitializing = false;
    }

    void OnAdAvailable(Ad ad)
    {
        switch (ad.AdFormat)
        {
            case AdFormat.REWARDED_VIDEO:
                Debug.Log("FYBER: OnAdAvailable: reward");

                m_rewardedVideoAd = ad;
                break;
            case AdFormat.INTERSTITIAL:
                Debug.Log("FYBER: OnAdAvailable: interstitial");

                m_interstitialVideoAd = ad;
                break;
            case AdFormat.BANNER:
                Debug.Log("FYBER: OnAdAvailable: banner");

                // Banner events carry a BannerAd, hence the cast; OnBannerAvailable lets the owner
                // show the banner as soon as it arrives.
                m_bannerAd = (BannerAd)ad;
                Debug.Log("FYBER: banner is null: " + (m_bannerAd == null));
                if (OnBannerAvailable != null)
                {
                    OnBannerAvailable();
                }
                
                break;
            
        }
    }

    /// <summary>
    /// When a format has no fill, its field is cleared and that format is requested again after ten
    /// seconds. For the banner, m_bannerIsStarted is also reset, so the next banner is displayed
    /// with Start rather than Show.
    /// </summary>
    void OnAdNotAvailable(AdFormat adFormat)
    {
        switch (adFormat)
        {
            case AdFormat.REWARDED_VIDEO:
                Debug.Log("FYBER: OnAdNotAvailable: reward");

                m_rewardedVideoAd = null;
                StartCoroutine(WaitTenSecondsAndDo(() => { RequestReward(); }));
                break;
            case AdFormat.INTERSTITIAL:
                Debug.Log("FYBER: OnAdNotAvailable: interstitial");

                m_interstitialVideoAd = null;
                StartCoroutine(WaitTenSecondsAndDo(() => { RequestInterstitial(); }));
                break;
            case AdFormat.BANNER:
                Debug.Log("FYBER: OnAdNotAvailable: banner");

                m_bannerAd = null;
                m_bannerIsStarted = false;
                StartCoroutine(WaitTenSecondsAndDo(() => { RequestBanner(); }));
                break;
        }
    }

    /// <summary>
    /// A failed request resets the initialization flags but schedules no retry, so a new attempt
    /// depends on a later Initialize call.
    /// </summary>
    void OnRequestFail(RequestError error)
    {
        Debug.Log("FYBER: OnRequestFail: " + error.Description);

        m_isInitialized = false;
        m_isInitializing = false;
    }

    /// <summary>
    /// A started ad cannot be reused, so its field is cleared and the matching ready property
    /// reports false until a new ad arrives.
    /// </summary>
    void OnAdStarted(Ad ad)
    {
        Debug.Log("Fyber Ads: On Ad Started");

        switch(ad.AdFormat)
        {
            case AdFormat.REWARDED_VIDEO:
                Debug.Log("FYBER: OnAdStarted: reward");
                m_rewardedVideoAd = null;
                break;
            case AdFormat.INTERSTITIAL:
                Debug.Log("FYBER: OnAdStarted: interstitial");
                m_interstitialVideoAd = null;
                break;
        }
    }

    void OnAdFinished(AdResult result)
    {
        Debug.Log("Fyber Ads: On Ad Finished");

        switch (result.AdFormat)
        {
            case AdFormat.REWARDED_VIDEO:
                Debug.Log("rewarded video closed with result: " + result.Status + " and message: " + result.Message);
                //check status of the displayed AdFormat.REWARDED_VIDEO ad
                if (onRewardedVideoCallback != null)
                {
                    // The reward counts only when the status is OK and the message is exactly
                    // "CLOSE_FINISHED"; any other close reports false to the caller.
                    onRewardedVideoCallback(result.Status == AdStatus.OK && result.Message.Equals("CLOSE_FINISHED"));
                    onRewardedVideoCallback = null;
                }
                // The next rewarded video is requested after ten seconds, whether or not a
                // callback was waiting.
                StartCoroutine(WaitTenSecondsAndDo(() => { RequestReward(); }));
                break;
            case AdFormat.INTERSTITIAL:
                Debug.Log("interstitial video closed with result: " + result.Status + "and message: " + result.Message);
                //check status of the displayed AdFormat.INTERSTITIAL ad
                if (onInterstitialVideoCallback != null)
                {
                    // Interstitials report true on any finish, whatever the status.
                    onInterstitialVideoCallback(true);
                    onInterstitialVideoCallback = null;
                }
                StartCoroutine(WaitTenSecondsAndDo(() => { RequestInterstitial(); }));
                break;
            case AdFormat.BANNER:
                break;
        }
    }



    public void ShowRewardVideo(Action<bool> callback)
    {
        Debug.Log("FYBER: Show reward");
        // Without a stored ad the callback gets false at once and nothing is requested here; a new
        // ad comes only from a retry that is already scheduled.
        if (m_rewardedVideoAd != null)
        {
            Debug.Log("FYBER: Show reward Start");
            onRewardedVideoCallback = callback;
            // The field is cleared right after Start, so a second call made before OnAdStarted
            // gets false instead of starting the same ad twice.
            m_rewardedVideoAd.Start();
            m_rewardedVideoAd = null;
        }
        else
        {
            Debug.Log("FYBER: Show reward not Start");
            if (callback != null)
            {
                callback(false);
            }
        }
    }

    public void ShowInterstitial(Action<bool> callback)
    {
        Debug.Log("Fyber Ads: Show Interstitial");
        if (m_interstitialVideoAd != null)
        {
            Debug.Log("Fyber Ads: Interstitial not null");
            onInterstitialVideoCallback = callback;
            m_interstitialVideoAd.Start();
            m_interstitialVideoAd = null;
        }
        else
        {
            Debug.Log("Fyber Ads: Interstitial Fail");
            if (callback != null)
            {
                callback(false);
            }
        }
    }

    public void UpdateAfterPause()
    {
        Initialize();
    }

    public void ShowBanner()
    {
        // Nothing happens until OnAdAvailable has stored a banner. The first call displays it at
        // the top with Start; each later call uses Show while m_bannerIsShown is false and then
        // sets that flag.
        if (BannerIsReady)
        {
            if (!m_bannerIsStarted)
            {
                m_bannerIsStarted = true;
                m_bannerAd.DisplayAtTop().Start();
            }
            else if (!m_bannerIsShown)
            {
                m_bannerIsShown = true;
                m_bannerAd.Show();
            }
        }
    }

    public void HideBanner()
    {
        Debug.Log("FYBER: HideBanner: banner is null: " + (m_bannerAd == null));
        if (m_bannerAd != null)
        {
            // The banner object is kept, so a later ShowBanner can show it again without a new
            // request.
            m_bannerIsShown = false;
            m_bannerAd.Hide();
        }    
    }

    void OnDestroy()
    {
        if (m_bannerAd != null)
        {
            m_bannerAd.Destroy();
            m_bannerAd = null;
            m_bannerIsStarted = false;
            m_bannerIsShown = false;
        }
    }
}
