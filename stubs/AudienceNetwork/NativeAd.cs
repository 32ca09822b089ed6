// Stand-in for the Audience Network SDK's AudienceNetwork.NativeAd: LoadAd answers on a later
// frame, NativeAdDidLoad with a placeholder ad (title, social context, call to action, AdChoices
// text and link) when the device is online, NativeAdDidFailWithError when offline. The image
// coroutines set blank sprites named for the image.
using System;
using System.Collections;
using StandIns;
using UnityEngine;
using UnityEngine.UI;

namespace AudienceNetwork
{
	public sealed class NativeAd : IDisposable
	{
		readonly string m_placementId;
		bool m_disposed;

		public NativeAd(string placementId) { m_placementId = placementId; }

		public Action NativeAdDidLoad { get; set; }
		public Action<string> NativeAdDidFailWithError { get; set; }
		public Action NativeAdWillLogImpression { get; set; }
		public Action NativeAdDidClick { get; set; }

		public string Title { get; private set; }
		public string SocialContext { get; private set; }
		public string CallToAction { get; private set; }
		public string AdChoicesText { get; private set; }
		public string AdChoicesLinkURL { get; private set; }
		public string IconImageURL { get; private set; }
		public string CoverImageURL { get; private set; }
		public string AdChoicesImageURL { get; private set; }
		public Sprite IconImage { get; private set; }
		public Sprite CoverImage { get; private set; }
		public Sprite AdChoicesImage { get; private set; }

		/// <summary>
		/// Empty here, so NativeAdWillLogImpression and NativeAdDidClick are never raised; the
		/// Audience Network SDK registers the object and buttons to log impressions and handle
		/// clicks.
		/// </summary>
		public void RegisterGameObjectForImpression(GameObject gameObject, Button[] clickableButtons) { }

		public void LoadAd()
		{
			SdkFrames.Later(0f, () =>
			{
				if (m_disposed)
					return;
				if (Application.internetReachability == NetworkReachability.NotReachable)
				{
					NativeAdDidFailWithError?.Invoke("Network Error");
					return;
				}
				Title = "Stand-in native ad";
				SocialContext = "Sponsored";
				CallToAction = "Install";
				AdChoicesText = "AdChoices";
				AdChoicesLinkURL = "https://example.com/adchoices";
				IconImageURL = "icon:" + m_placementId;
				CoverImageURL = "cover:" + m_placementId;
				AdChoicesImageURL = "adchoices:" + m_placementId;
				NativeAdDidLoad?.Invoke();
			});
		}

		/// <summary>
		/// The url is ignored here and a blank sprite is set a frame later; the SDK downloads the
		/// image found at the url.
		/// </summary>
		public IEnumerator LoadIconImage(string url)
		{
			yield return null;
			IconImage = Sprite.Blank("native_ad_icon");
		}

		public IEnumerator LoadCoverImage(string url)
		{
			yield return null;
			CoverImage = Sprite.Blank("native_ad_cover");
		}

		public IEnumerator LoadAdChoicesImage(string url)
		{
			yield return null;
			AdChoicesImage = Sprite.Blank("native_ad_adchoices");
		}

		public void Dispose() { m_disposed = true; }

		public static implicit operator bool(NativeAd ad) { return ad != null && !ad.m_disposed; }
	}
}
