// Stand-in for the Fyber ads SDK (FyberPlugin): an ad service. After Fyber.With(..).Start() a
// requester's Request answers on a later frame with FyberCallback.AdAvailable, or AdNotAvailable
// when the device is offline (Application.internetReachability). A started ad raises AdStarted,
// then a moment (1 s) later AdFinished with OK and "CLOSE_FINISHED" (with Error and "ERROR" when
// the device went offline). Banners keep whether they are shown. The start ends with the session
// (Engine.Reset starts the app anew). Test hook: BannerAd.Current (the last banner, IsShown).
using System;
using StandIns;
using UnityEngine;

namespace FyberPlugin
{
	public enum AdFormat { REWARDED_VIDEO, INTERSTITIAL, BANNER }

	public enum AdStatus { OK, Error }

	public class RequestError
	{
		public string Description { get; internal set; }
	}

	public class AdResult
	{
		public AdFormat AdFormat { get; internal set; }
		public AdStatus Status { get; internal set; }
		public string Message { get; internal set; }
	}

	public static class FyberLogger
	{
		public static void EnableLogging(bool enable) { }
	}

	public static class FyberCallback
	{
		public static event Action<string> NativeError;
		public static event Action<Ad> AdAvailable;
		public static event Action<AdFormat> AdNotAvailable;
		public static event Action<RequestError> RequestFail;
		public static event Action<Ad> AdStarted;
		public static event Action<AdResult> AdFinished;

		internal static void Available(Ad ad) { AdAvailable?.Invoke(ad); }
		internal static void NotAvailable(AdFormat format) { AdNotAvailable?.Invoke(format); }
		internal static void Fail(string description) { RequestFail?.Invoke(new RequestError { Description = description }); }
		internal static void Started(Ad ad) { AdStarted?.Invoke(ad); }
		internal static void Finished(AdResult result) { AdFinished?.Invoke(result); }
	}

	public class Fyber
	{
		internal static bool s_started;

		public static Fyber With(string appId) { return new Fyber(); }

		public Fyber WithSecurityToken(string token) { return this; }

		public Fyber Start()
		{
			s_started = true;
			return this;
		}

		internal static void ForgetSession()
		{
			s_started = false;
			BannerAd.Current = null;
		}

		internal static bool Online { get { return Application.internetReachability != NetworkReachability.NotReachable; } }

		internal static void Request(AdFormat format)
		{
			SdkFrames.Later(0f, () =>
			{
				if (!s_started)
					FyberCallback.Fail("Fyber SDK not started");
				else if (!Online)
					FyberCallback.NotAvailable(format);
				else
					FyberCallback.Available(format == AdFormat.BANNER ? new BannerAd() : new Ad(format));
			});
		}
	}

	public class Ad
	{
		internal Ad(AdFormat format) { AdFormat = format; }

		public AdFormat AdFormat { get; private set; }

		public virtual void Start()
		{
			FyberCallback.Started(this);
			SdkFrames.Later(1f, () =>
			{
				bool online = Fyber.Online;
				FyberCallback.Finished(new AdResult
				{
					AdFormat = AdFormat,
					Status = online ? AdStatus.OK : AdStatus.Error,
					Message = online ? "CLOSE_FINISHED" : "ERROR"
				});
			});
		}
	}

	public class BannerAd : Ad
	{
		internal BannerAd() : base(AdFormat.BANNER) { Current = this; }

		// Stand-in only: the last banner the service answered, and whether it is on screen.
		public static BannerAd Current { get; internal set; }

		public bool IsShown { get; private set; }

		public BannerAd DisplayAtTop() { return this; }

		public override void Start() { IsShown = true; }

		public void Show() { IsShown = true; }

		public void Hide() { IsShown = false; }

		public void Destroy() { IsShown = false; }
	}

	public static class AdMobNetworkBannerSizes
	{
		public const string SMART_BANNER = "SMART_BANNER";
	}

	public class InterstitialRequester
	{
		public static InterstitialRequester Create() { return new InterstitialRequester(); }

		public void Request() { Fyber.Request(AdFormat.INTERSTITIAL); }
	}

	public class RewardedVideoRequester
	{
		public static RewardedVideoRequester Create() { return new RewardedVideoRequester(); }

		public void Request() { Fyber.Request(AdFormat.REWARDED_VIDEO); }
	}

	public class BannerRequester
	{
		public static BannerRequester Create() { return new BannerRequester(); }

		public BannerRequester WithNetworkSize(string size) { return this; }

		public void Request() { Fyber.Request(AdFormat.BANNER); }
	}
}
