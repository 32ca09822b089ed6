using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Use this to show the AdChoices information on your native ad.
/// </summary>
public class AdNativeChoices : MonoBehaviour
{
    public Button BtnChoicesTapped;

    [Header("Ad Choices:")]
    [SerializeField]
    private Image image;

    [SerializeField]
    private Text text;

    private CanvasGroup canvasGroup;
    private string linkURL;

    private void Awake()
    {
        // Get private component
        canvasGroup = GetComponent<CanvasGroup>();
        // The choices stay invisible and ignore taps until SetNativeAd has copied an ad's choices
        // data.
        canvasGroup.alpha = 0;
        canvasGroup.interactable = false;

        BtnChoicesTapped.onClick.AddListener(AdChoicesTapped);
    }

    /// <summary>
    /// Facebook Native Ad is loaded and ready to show
    /// </summary>
    public void SetNativeAd(AudienceNetwork.NativeAd nativeAd)
    {
        if (image != null)
        {
            image.sprite = nativeAd.AdChoicesImage;
        }

        if (text != null)
        {
            text.text = nativeAd.AdChoicesText;
        }

        linkURL = nativeAd.AdChoicesLinkURL;

        // Awake runs only once the object is first active, so the group may not be cached yet when
        // this is called.
        if (canvasGroup == null)
        {
            canvasGroup = GetComponent<CanvasGroup>();
        }

        canvasGroup.alpha = 1;
        canvasGroup.interactable = true;
    }

    public void AdChoicesTapped()
    {
        Debug.Log("AD NATIVE CHOICE: URL : " + linkURL);
        // linkURL stays null until SetNativeAd has run.
        Application.OpenURL(linkURL);
    }
} 
