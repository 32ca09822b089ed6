using System;
using System.Linq;
using Example;
using FyberPlugin;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using ValidationServer;
using Xunit;

/// <summary>
/// The double-coins and remove-ads purchases, interstitials, banners and
/// native ads, the debug console, the message, two-button, dialog and level-complete pop-ups, and
/// the camera's letterboxing.
/// </summary>
[Collection("Game")]
public class AdsAndPopupsTests
{
	#region HELPERS
	/// <summary>
	/// A missing banner counts as hidden, so this is true only while a banner exists and reports
	/// itself shown.
	/// </summary>
	static bool BannerShown
	{
		get { return BannerAd.Current != null && BannerAd.Current.IsShown; }
	}

	static bool Owned(eInAppType type)
	{
		return Singleton<InAppManager>.Instance.IsInAppPurchased(type);
	}

	/// <summary>Taps path with the next purchase paid and its receipt approved.</summary>
	static void BuyPaid(Host host, string path)
	{
		// The server answers only inside this using block, so the two-second wait stays inside it
		// and the receipt check can finish before Dispose closes the listener.
		using (ReceiptValidationServer.Start(Singleton<DataLoader>.Instance.GarlevanData.PARSE_IAV_URL, true))
		{
			UnityPurchasing.PayNextPurchase();
			Assert.True(host.Click(path));
			host.Wait(2f);
		}
	}

	/// <summary>Level 1 played without serving anyone, up to its Lose screen.</summary>
	static void LoseLevelOne(Host host)
	{
		Assert.True(host.Click("MainMenu/btnPlay"));
		Assert.True(host.Click("WorldChooserMenu/btnPlay"));
		Assert.True(host.Click("Level1"));
		// Gives the level time to open its goal pop-up before the next tap needs it.
		host.Wait(3f);
		Assert.True(host.Click("GoalPopup/btnPlay"));
		// Ninety simulated seconds with nobody served must end the level in a loss, which the next
		// line checks through the Lose screen.
		host.Wait(90f);
		Assert.NotNull(host.Find<LoseMenu>());
	}

	/// <summary>
	/// Find gives null when no such menu is live, which the Assert.Null checks in the tests rely
	/// on.
	/// </summary>
	static T Open<T>(Host host, eMenu menu) where T : Menu
	{
		host.Find<MenuManager>().ShowPopUp(menu);
		return host.Find<T>();
	}
	#endregion

	#region PURCHASES
	[Fact]
	public void DoubleCoinsPopupBuysTheUpgradeLockingOkMeanwhileAndCloses()
	{
		var host = Host.Start(language: "en");
		Open<DoubleCoinsPopup>(host, eMenu.DoubleCoinsPopup);
		// The English title holds only because the host was started with language "en".
		Assert.Equal("Double coins", host.Find<Text>("DoubleCoinsPopup/Title").text);

		using (ReceiptValidationServer.Start(Singleton<DataLoader>.Instance.GarlevanData.PARSE_IAV_URL, true))
		{
			UnityPurchasing.PayNextPurchase();
			Assert.True(host.Click("DoubleCoinsPopup/btnOk"));
			// A second tap while the first purchase is pending must not take, so one tap gives at
			// most one purchase.
			Assert.False(host.Click("DoubleCoinsPopup/btnOk"));
			host.Wait(2f);
		}

		Assert.True(Owned(eInAppType.DoubleCoins));
		Assert.Null(host.Find<DoubleCoinsPopup>());
	}

	[Fact]
	public void DoubleCoinsPopupClosesOnAnUnpaidPurchaseWithOkUsableAgain()
	{
		var host = Host.Start();
		var popup = Open<DoubleCoinsPopup>(host, eMenu.DoubleCoinsPopup);

		Assert.True(host.Click("DoubleCoinsPopup/btnOk"));
		host.Wait(2f);

		Assert.False(Owned(eInAppType.DoubleCoins));
		Assert.Null(host.Find<DoubleCoinsPopup>());
		// The reference taken before closing lets the button be checked after the pop-up is gone
		// from Find.
		Assert.True(popup.btnOk.interactable);
	}

	[Fact]
	public void RemoveAdsStopsBannerInterstitialAndNativeAds()
	{
		var host = Host.Start();
		// Eleven seconds lets the banner come up after start.
		host.Wait(11f);
		Assert.True(BannerShown);
		Assert.True(host.Click("MainMenu/btnShop"));

		BuyPaid(host, "ShopMenu/RemoveAds");
		// Once remove-ads is owned its shop entry no longer takes taps.
		Assert.False(host.Click("ShopMenu/RemoveAds"));
		Assert.True(host.Click("ShopMenu/btnBack"));
		Assert.False(BannerShown);

		LoseLevelOne(host);
		Assert.True(host.Click("LoseMenu/btnHome"));
		host.Wait(2f);

		Assert.Equal("MainScene", host.Scene);
		// AdsLastSeen left at DateTime.MinValue shows that no interstitial ran on the way home;
		// with ads on, the test below sees it set.
		Assert.Equal(DateTime.MinValue, Singleton<AdsManager>.Instance.AdsLastSeen);
		Assert.False(BannerShown);
		Assert.Null(host.Find<Text>("FacebookNativeAdsHome/title"));
	}
	#endregion

	#region ADS
	[Fact]
	public void BannerInMainSceneNativeAdOnMenuAndInterstitialBetweenScreens()
	{
		var host = Host.Start();
		host.Wait(11f);
		Assert.True(BannerShown);
		Assert.Equal("Stand-in native ad", host.Find<Text>("FacebookNativeAdsHome/title").text);

		LoseLevelOne(host);
		// The banner is hidden during play and on the Lose screen, and comes back in the main
		// scene.
		Assert.False(BannerShown);
		Assert.True(host.Click("LoseMenu/btnHome"));
		host.Wait(3f);

		Assert.Equal("MainScene", host.Scene);
		Assert.NotEqual(DateTime.MinValue, Singleton<AdsManager>.Instance.AdsLastSeen);
		Assert.True(BannerShown);
	}

	[Fact]
	public void ShopHidesTheBannerAndBackShowsItAgain()
	{
		var host = Host.Start();
		host.Wait(11f);

		Assert.True(host.Click("MainMenu/btnShop"));
		Assert.False(BannerShown);
		Assert.True(host.Click("ShopMenu/btnBack"));
		Assert.True(BannerShown);
	}

	[Fact]
	public void AdChoicesTapOpensTheAdsLinkOnceTheAdHasLoaded()
	{
		var host = Host.Start();
		// Before the native ad has loaded the AdChoices tap does not take; half a second is enough
		// for the load.
		Assert.False(host.Click("FacebookNativeAdsHome/AdChoices/BtnChoicesTapped"));
		host.Wait(0.5f);

		Assert.True(host.Click("FacebookNativeAdsHome/AdChoices/BtnChoicesTapped"));

		Assert.Equal("https://example.com/adchoices", Application.LastOpenedURL);
	}

	[Fact]
	public void NoNativeAdWithoutTheFacebookApp()
	{
		// The variable is process-wide, so finally clears it even when an assert fails, keeping
		// later tests on the default.
		Environment.SetEnvironmentVariable("FACEBOOK_INSTALLED", "0");
		try
		{
			var host = Host.Start();
			host.Wait(0.5f);
			Assert.Null(host.Find<Text>("FacebookNativeAdsHome/title"));
		}
		finally
		{
			Environment.SetEnvironmentVariable("FACEBOOK_INSTALLED", null);
		}
	}

	[Fact]
	public void NativeAdHiddenWhileItsImagesDownloadGetsThemWhenShownAgain()
	{
		var host = Host.Start();
		Assert.True(host.Click("MainMenu/btnPlay"));
		host.Wait(1f);
		Assert.True(host.Click("WorldChooserMenu/btnPlay"));
		// Backing out at once leaves the ad hidden while its images download; the next visit must
		// show them.
		Assert.True(host.Click("LevelChooserMenu/btnBack"));
		host.Wait(1f);

		Assert.True(host.Click("WorldChooserMenu/btnPlay"));
		host.Wait(1f);

		Assert.Equal("native_ad_icon", host.Find<Image>("AdsFacebookNativeLevelSelect/Content/iconImage").sprite.name);
		Assert.Equal("native_ad_cover", host.Find<Image>("AdsFacebookNativeLevelSelect/Content/coverImage").sprite.name);
	}

	[Fact]
	public void NativeAdThatFailedToLoadLoadsAgainOnTheNextShow()
	{
		var host = Host.Start();
		Assert.True(host.Click("MainMenu/btnPlay"));
		host.Wait(1f);
		// The first load fails while offline, and the next show of the menu must load the ad again
		// once the network is back.
		host.Execute("network off");
		Assert.True(host.Click("WorldChooserMenu/btnPlay"));
		host.Wait(1f);
		Assert.Null(host.Find<Text>("AdsFacebookNativeLevelSelect/Content/title"));
		host.Execute("network on");
		Assert.True(host.Click("LevelChooserMenu/btnBack"));
		host.Wait(1f);

		Assert.True(host.Click("WorldChooserMenu/btnPlay"));
		host.Wait(1f);

		Assert.Equal("Stand-in native ad", host.Find<Text>("AdsFacebookNativeLevelSelect/Content/title").text);
	}
	#endregion

	#region CONSOLE
	[Fact]
	public void DebugConsoleShowsLogRowsWithCountsClearsAndCyclesPanels()
	{
		var host = Host.Start();

		Assert.True(host.Click("ConsoleGUI(Clone)/btnDebug"));
		// Counts the rows in the panel's dump, and the "Logs:" text must match that count.
		int rows = host.Show("LogPanel").Split('\n').Count(l => l.Contains("LogRow"));
		Assert.True(rows > 0);
		Assert.Equal("Logs: " + rows, host.Find<Text>("txtLog").text);

		Assert.True(host.Click("ConsoleGUI(Clone)/btnClear"));
		Assert.Equal("Logs: 0", host.Find<Text>("txtLog").text);
		Assert.DoesNotContain("LogRow", host.Show("LogPanel"));

		// Further taps of btnDebug move from the log panel to the second panel and then away from
		// it.
		Assert.True(host.Click("ConsoleGUI(Clone)/btnDebug"));
		Assert.Null(host.Find<Transform>("LogPanel"));
		Assert.NotNull(host.Find<Transform>("SecondPanel"));
		Assert.True(host.Click("ConsoleGUI(Clone)/btnDebug"));
		Assert.Null(host.Find<Transform>("SecondPanel"));
	}

	[Fact]
	public void DebugConsoleCountsErrorsAndWarningsAndKeepsTheLast500()
	{
		var host = Host.Start();
		Assert.True(host.Click("ConsoleGUI(Clone)/btnDebug"));
		Assert.True(host.Click("ConsoleGUI(Clone)/btnClear"));

		Debug.LogError("broken");
		Debug.LogWarning("odd");
		Assert.Equal("Errors: 1", host.Find<Text>("txtErrors").text);
		Assert.Equal("Warns: 1", host.Find<Text>("txtWarns").text);
		// The error entry gets its own tint, (1, 0.4, 0.4, 1).
		Assert.Equal(new Color(1f, 0.4f, 0.4f, 1f), host.Find<Text>("LogRow(Clone)").color);

		// Two entries plus 600 lines make 602; keeping the last 500 drops the oldest 102, the
		// error among them, so its count falls back to 0.
		for (int i = 0; i < 600; i++) Debug.Log("line " + i);
		Assert.Equal("Logs: 500", host.Find<Text>("txtLog").text);
		Assert.Equal("Errors: 0", host.Find<Text>("txtErrors").text);
	}

	[Fact]
	public void DebugConsoleTakesLogsFromSeveralThreadsWhileItsPanelIsOpen()
	{
		var host = Host.Start();
		Assert.True(host.Click("ConsoleGUI(Clone)/btnDebug"));
		Assert.True(host.Click("ConsoleGUI(Clone)/btnClear"));

		var workers = Enumerable.Range(0, 4).Select(t => System.Threading.Tasks.Task.Run(() =>
		{
			// Four workers of 1000 lines each plus the main thread's line make 4001 entries, so
			// the count must sit at the 500 cap.
			for (int i = 0; i < 1000; i++) Debug.Log("thread " + t + " line " + i);
		}));
		System.Threading.Tasks.Task.WhenAll(workers).Wait();
		Debug.Log("main");

		Assert.Equal("Logs: 500", host.Find<Text>("txtLog").text);
	}

	[Fact]
	public void DebugConsoleShowsRowsAgainWhenTheLogGrowsAfterTheQueueShrank()
	{
		var host = Host.Start();
		Assert.True(host.Click("ConsoleGUI(Clone)/btnDebug"));
		var console = host.Find<ConsoleGUI>().gameObject;
		// Turning the console off and on before logging is the case under test.
		console.SetActive(false);
		console.SetActive(true);

		for (int i = 0; i < 600; i++) Debug.Log("line " + i);

		Assert.Equal("Logs: 500", host.Find<Text>("txtLog").text);
		// Every one of the 500 kept entries must have a row that is not marked "(off)" in the
		// dump.
		Assert.Equal(500, host.Show("LogPanel").Split('\n').Count(l => l.Contains("LogRow") && !l.Contains("(off)")));
	}
	#endregion

	#region POPUPS AND CAMERA
	[Fact]
	public void MessagePopupTellsOfNoInternetAndOkClosesIt()
	{
		var host = Host.Start(language: "en");
		Assert.True(host.Click("MainMenu/btnVkontakte"));
		host.Execute("network off");

		Assert.True(host.Click("VkontaktePopup/btnLogin"));
		Assert.Equal(Localizator.Get("dialog_title_error"), host.Find<Text>("MessagePopup/txtHeader").text);
		Assert.Equal(Localizator.Get("message_no_internet"), host.Find<Text>("MessagePopup/txtMessage").text);

		Assert.True(host.Click("MessagePopup/btnOk"));
		// Waits out the pop-up's close before checking that it is gone.
		host.Wait(1.5f);
		Assert.Null(host.Find<MessagePopup>());
	}

	[Fact]
	public void TwoButtonPopupFallsBackToLocalizedCaptionsAndRunsOnlyTheLatestCancel()
	{
		var host = Host.Start(language: "ru");
		var popup = Open<MessagePopupTwoButtons>(host, eMenu.MessagePopupTwoButtons);
		string ran = "";
		popup.Show("t", "m", onCancelCallback: () => ran += "first");
		// The second Show replaces the first cancel callback. Its empty and null captions fall
		// back to the Russian localized words checked below.
		popup.Show("t", "m", "", null, () => ran += "ok", () => ran += "second");

		Assert.Equal("ОК", popup.btnOkText.text);
		Assert.Equal("Отмена", popup.btnCancelText.text);
		Assert.True(host.Click("MessagePopupTwoButtons/btnCancel"));
		host.Wait(1.5f);

		Assert.Equal("second", ran);
		Assert.Null(host.Find<MessagePopupTwoButtons>());
	}

	[Fact]
	public void DialogAndLevelCompleteButtonsCloseThem()
	{
		var host = Host.Start();
		Open<DialogPopup>(host, eMenu.DialogPopup);
		Assert.True(host.Click("DialogPopup/btnYes"));
		host.Wait(1.5f);
		Assert.Null(host.Find<DialogPopup>());

		Assert.True(host.Click("MainMenu/btnPlay"));
		Assert.True(host.Click("WorldChooserMenu/btnPlay"));
		Assert.True(host.Click("Level1"));
		host.Wait(3f);
		Open<LevelCompletePopup>(host, eMenu.LevelCompletePopup);
		Assert.True(host.Click("LevelCompletePopup/btnNext"));
		host.Wait(1.5f);
		Assert.Null(host.Find<LevelCompletePopup>());
	}

	[Fact]
	public void CameraIsPillarboxedOnWideScreensAndLetterboxedInGamePlayOnNarrowOnes()
	{
		var host = Host.Start();
		Rect wide = host.Find<Camera>().rect;
		// At 1920x1080 the screen aspect is 1.778, wider than 1.75, so the width is 1.75 / 1.778 =
		// 0.984 and x = (1 - 0.984) / 2 = 0.008 centres it.
		Assert.Equal(1.75f / (1920f / 1080f), wide.width, 3);
		Assert.Equal((1f - wide.width) / 2f, wide.x, 3);
		Assert.Equal(1f, host.Find<CanvasScaler>().matchWidthOrHeight);

		// Screen.width is static, so the narrow shape applies from the next frame of this same
		// game.
		Screen.width = 1440;
		Assert.True(host.Click("MainMenu/btnPlay"));
		Assert.True(host.Click("WorldChooserMenu/btnPlay"));
		Assert.True(host.Click("Level1"));
		host.Wait(3f);

		Rect narrow = host.Find<Camera>().rect;
		Assert.Equal(1f, narrow.width);
		// At 1440x1080 the aspect is 1.333, under 1.75, so the height is 1.333 / 1.75 = 0.762 and
		// y = 0.119 centres it.
		Assert.Equal((1440f / 1080f) / 1.75f, narrow.height, 3);
		Assert.Equal((1f - narrow.height) / 2f, narrow.y, 3);
		Assert.Equal(0f, host.Find<CanvasScaler>().matchWidthOrHeight);
	}
	#endregion
}
