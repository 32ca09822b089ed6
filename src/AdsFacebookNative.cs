using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasRenderer))]
[RequireComponent(typeof(RectTransform))]
public class AdsFacebookNative : MonoBehaviour
{
    public eMenu MenuType;

    [Header("Text:")]
    public Text title;
    public Text socialContext;

    [Header("Images:")]
    public Image coverImage;
    public Image iconImage;

    [Header("Buttons:")]
    public Text callToAction;
    public Button callToActionButton;

    private AdNativeChoices adChoices;
    private AudienceNetwork.NativeAd nativeAd;
    private Transform m_content;

    private void Awake()
    {
        adChoices = this.GetComponentInChildren<AdNativeChoices>();
        // The first child holds the visible ad and starts hidden. Only the child is deactivated,
        // so Update on this object keeps running.
        m_content = transform.GetChild(0);
        m_content.gameObject.SetActive(false);
    }

    /// <summary>
    /// The images arrive later from coroutines. Each frame copies any sprite that is now present
    /// and passes the ad to the choices view once its image exists.
    /// </summary>
    private void Update()
    {
        if (nativeAd == null)
            return;

        if (nativeAd.CoverImage != null && coverImage != null)
        {
            coverImage.sprite = nativeAd.CoverImage;
        }

        if (nativeAd.IconImage != null && iconImage != null)
        {
            iconImage.sprite = nativeAd.IconImage;
        }

        if (nativeAd.AdChoicesImage != null && adChoices != null)
        {
            adChoices.SetNativeAd(nativeAd);
        }
    }

    void OnDestroy()
    { 
        // Stop coroutines
        StopAllCoroutines();

        if (nativeAd)
        {
            // Explicitly dispose of native ad
            nativeAd.Dispose ();
            nativeAd = null;   
        }

        Debug.Log("FACEBOOK ADS: NativeAd was destroyed!");
    }

    /// <summary>
    /// Show Facebook Native Ad
    /// </summary>
    public void Show()
    {
        // With no-ads bought or the Facebook app missing, nothing is loaded or shown.
        if (Singleton<AdsManager>.Instance.NoAdsIsPurchased)
            return;

        if (!Singleton<AdsManager>.Instance.IsFacebookAppInstalled)
            return; 

        if (nativeAd == null)
        {
            // The first Show only starts a load. The content becomes visible in NativeAdDidLoad.
            LoadAd();
        }
        else
        {
            if (m_content == null)
                m_content = transform.GetChild(0);
            m_content.gameObject.SetActive(true);
            // Hide stops the image downloads; those that did not finish start again.
            if (nativeAd.IconImageURL != null && nativeAd.IconImage == null)
                StartCoroutine(nativeAd.LoadIconImage(nativeAd.IconImageURL));
            if (nativeAd.CoverImageURL != null && nativeAd.CoverImage == null)
                StartCoroutine(nativeAd.LoadCoverImage(nativeAd.CoverImageURL));
            if (nativeAd.AdChoicesImageURL != null && nativeAd.AdChoicesImage == null)
                StartCoroutine(nativeAd.LoadAdChoicesImage(nativeAd.AdChoicesImageURL));
        }
    }

    /// <summary>
    /// Hide Facebook Native Ad
    /// </summary>
    public void Hide()
    {
        // This stops only coroutines started on this component. Show restarts any image download
        // that had not finished.
        StopAllCoroutines();

        if (m_content != null)
            m_content.gameObject.SetActive(false);
    }

    /// <summary>
    /// Load facebook ad
    /// </summary>
    public void LoadAd()
    {
        Log("FACEBOOK ADS: Load Ads! name: " + gameObject.name);

        // Mobile only
        if (Application.platform != RuntimePlatform.Android &&
            Application.platform != RuntimePlatform.IPhonePlayer)
        {
            // nativeAd stays null on other platforms, so every Show calls LoadAd again.
            Log("FACEBOOK ADS: Not Mobile!");
            return;
        }

        // Create a native ad request with a unique placement ID (generate your own on the Facebook app settings).
        // Use different ID for each ad placement in your game.
        nativeAd = new AudienceNetwork.NativeAd(Singleton<DataLoader>.Instance.GarlevanData.FacebookAdsPlacementID);

        // Register the game object for impressions and the clickable button.
        nativeAd.RegisterGameObjectForImpression (gameObject, new Button[] { callToActionButton });

        // Set delegates to get notified on changes or when the user interacts with the ad.
        nativeAd.NativeAdDidLoad = NativeAdDidLoad;
        // All four delegates are set before nativeAd.LoadAd starts the request.
        nativeAd.NativeAdDidFailWithError = NativeAdDidFailWithError;
        nativeAd.NativeAdWillLogImpression = NativeAdWillLogImpression;
        nativeAd.NativeAdDidClick = NativeAdDidClick;

        // Initiate a request to load an ad.
        nativeAd.LoadAd();

        Log("FACEBOOK ADS: Native ad loading...");
    }

    /// <summary>
    /// Event Loaded Ad, load images from Ad to show
    /// </summary>
    private void NativeAdDidLoad()
    {
        Log("FACEBOOK ADS: Native ad loaded. " + gameObject.name);
        Log("FACEBOOK ADS: Loading images...");

        // Load Ad Images
        StartCoroutine(nativeAd.LoadIconImage(nativeAd.IconImageURL));
        StartCoroutine(nativeAd.LoadCoverImage(nativeAd.CoverImageURL));
        StartCoroutine(nativeAd.LoadAdChoicesImage(nativeAd.AdChoicesImageURL));

        // At this point the downloads have only started. The sprites are applied later by Update.
        Log("FACEBOOK ADS: Images loaded.");

        // Set calltoaction and title text.
        title.text = nativeAd.Title;
        socialContext.text = nativeAd.SocialContext;
        callToAction.text = nativeAd.CallToAction;

        if (m_content != null)
            m_content.gameObject.SetActive(true);
    }

    private void NativeAdDidFailWithError(string error)
    {
        Log("FACEBOOK ADS: Native ad failed to load with error: " + error);
        // Hide stops the coroutines running on this ad before it is disposed.
        Hide();
        // The failed ad is dropped, so the next Show loads a new one.
        nativeAd.Dispose();
        nativeAd = null;
    }

    private void NativeAdWillLogImpression()
    {
        Log("FACEBOOK ADS: Native ad logged impression.");
    }

    private void NativeAdDidClick()
    {
        Log("FACEBOOK ADS: Native ad clicked.");
    }

    private void Log(string s)
    {
        Debug.Log(s);
    }
}
