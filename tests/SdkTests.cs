/*
 * Drives reward videos, store purchases and analytics through the game's managers. It checks
 * coins, the shop label and the events each analytics sender records. Paid purchases run inside a
 * ReceiptValidationServer at the game's validation URL, set to approve or refuse, and
 * PayNextPurchase is called before the click so the store treats it as paid.
 */
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using ValidationServer;
using Xunit;

/// <summary>
/// The outside SDKs as the game's own managers use them: reward videos through AdsManager,
/// purchases through the shop, InAppManager and the receipt validation, events through
/// AnalyticsManager.
/// </summary>
[Collection("Game")]
public class SdkTests
{
	static int Coins
	{
		get { return Singleton<DataLoader>.Instance.UserProgress.Coins; }
	}

	/// <summary>Starts the game, lets the SDKs answer (ads are requested 10 s after start), opens the shop.</summary>
	static Host OpenShop()
	{
		var host = Host.Start(language: "en");
		// The 11-second wait covers the ad request made 10 s after start.
		host.Wait(11f);
		Assert.True(host.Click("MainMenu/btnShop"));
		return host;
	}

	static ReceiptValidationServer StartServer(bool approve)
	{
		return ReceiptValidationServer.Start(Singleton<DataLoader>.Instance.GarlevanData.PARSE_IAV_URL, approve);
	}

	[Fact]
	public void RewardVideoInTheShopGrantsFreeCoins()
	{
		var host = OpenShop();

		Assert.True(host.Click("ShopMenu/btnWatchVideo"));
		host.Wait(2f);

		// A watched video credits 100 coins, and the shop's label follows.
		Assert.Equal(100, Coins);
		Assert.Equal("100", host.Find<Text>("ShopMenu/txtCoinsShop").text);
	}

	[Fact]
	public void RewardVideoOnAnOfflineDeviceGrantsNothing()
	{
		var host = OpenShop();
		// With the network off the same video credits nothing.
		host.Execute("network off");

		Assert.True(host.Click("ShopMenu/btnWatchVideo"));
		host.Wait(2f);

		Assert.Equal(0, Coins);
	}

	[Fact]
	public void UnpaidPurchaseFailsAndAddsNoCoins()
	{
		var host = OpenShop();
		Assert.Equal("0.99 USD", host.Find<Text>("ShopMenu/Coins_01/txtPrice").text);

		// Without PayNextPurchase the store purchase fails, so coins stay 0.
		Assert.True(host.Click("ShopMenu/Coins_01"));
		host.Wait(2f);

		Assert.Equal(0, Coins);
		Assert.Equal("0", host.Find<Text>("ShopMenu/txtCoinsShop").text);
	}

	[Fact]
	public void PaidPurchaseWhoseReceiptTheServerRefusesAddsNoCoins()
	{
		var host = OpenShop();
		using (var server = StartServer(false))
		{
			UnityPurchasing.PayNextPurchase();
			Assert.True(host.Click("ShopMenu/Coins_01"));
			host.Wait(2f);

			Assert.Contains("\"productId\":\"coins_01\"", Assert.Single(server.Requests).Replace("\\u0022", "\""));
		}
		Assert.Equal(0, Coins);
	}

	[Fact]
	public void PaidPurchaseWithAnApprovedReceiptCreditsThePack()
	{
		var host = OpenShop();
		using (StartServer(true))
		{
			UnityPurchasing.PayNextPurchase();
			Assert.True(host.Click("ShopMenu/Coins_01"));
			host.Wait(2f);
		}

		// An approved receipt credits 1000 for Coins_01 and counts one purchase of it in
		// InAppCounters.
		Assert.Equal(1000, Coins);
		Assert.Equal("1000", host.Find<Text>("ShopMenu/txtCoinsShop").text);
		Assert.Equal(1, Singleton<DataLoader>.Instance.UserProgress.InAppCounters.First(c => c.InAppType == eInAppType.Coins_01).Count);
	}

	[Fact]
	public void EventFiredThroughAnalyticsManagerReachesAllThreeSenders()
	{
		Host.Start(language: "en");

		// The event's fields come out as one formatted string at each sender.
		Singleton<AnalyticsManager>.Instance.EventFire(new GameOverEvent { World = eWorldType.WORLD_2, Level = 7, CoinsEarned = 120 });

		Assert.Contains("game_over world=WORLD_2 level=7 coins=120", Firebase.Analytics.FirebaseAnalytics.Events);
		Assert.Contains("game_over world=WORLD_2 level=7 coins=120", AppMetrica.Events);
		Assert.Contains("game_over world=WORLD_2 level=7 coins=120", DevToDev.Analytics.Events);
	}
}
