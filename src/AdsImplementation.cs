using System;

/// <summary>
/// One ad network as AdsManager drives it. The callbacks get true when the ad was shown (for a
/// reward video, watched to the end).
/// </summary>
public interface AdsImplementation
{
	/// <summary>
	/// Raised when a banner has loaded and can be shown.
	/// </summary>
	Action OnBannerAvailable { get; set; }

	bool BannerIsReady { get; }
	bool RewardVideoIsReady { get; }
	bool InterstitialIsReady { get; }

	void Initialize();
	void ShowRewardVideo(Action<bool> callback);
	void ShowInterstitial(Action<bool> callback);
	void ShowBanner();
	void HideBanner();
	void UpdateAfterPause();
}
