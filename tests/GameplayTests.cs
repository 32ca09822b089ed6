/*
 * Plays career levels, Time Attack and Chef Championship only by clicking paths, waiting and
 * reading screen dumps. It then checks scores, coins and saved level states through the DataLoader
 * singleton. Start, OpenLevel, Career and Mode click the menu route into GamePlay, and Serve reads
 * the current order off the screen and clicks it. Text, Clock, Coins and Level read the results
 * back. Coins and Level read the singleton rather than a host, so they reflect whichever host was
 * started last.
 */
using System.Text.RegularExpressions;
using Example;
using UnityEngine;
using Xunit;

/// <summary>
/// Career levels, Time Attack and Chef Championship, played through the host's
/// clicks and waits.
/// </summary>
[Collection("Game")]
public class GameplayTests
{
	/// <summary>
	/// Waiting this long after play starts lets the level's clock run out, so the win, lose or end
	/// screen is up before the asserts that follow.
	/// </summary>
	const float LevelTime = 90f;

	#region HELPERS
	/// <summary>A fresh game with coins added (in 1000s) and, for levels past 1, every level opened by the cheat.</summary>
	static Host Start(int level, int thousands = 0)
	{
		// Each call is a fresh game, so coins start at 0 unless the loop below adds them; the
		// lost-level and no-coins tests rely on that zero.
		var host = Host.Start();
		// Level 1 is open on a fresh profile, so the cheat is only clicked for later levels. The
		// half-second wait lets the MainScene reload that cheats cause (checked in MenuTests)
		// finish before the next click.
		if (level > 1)
		{
			Assert.True(host.Click("CheatManager/btnOpenSecondWorlds"));
			host.Wait(0.5f);
		}
		// Each add-money click credits 1000 coins, so thousands = 1 gives 1000.
		for (int i = 0; i < thousands; i++) Assert.True(host.Click("CheatManager/btnAddMoney"));
		return host;
	}

	/// <summary>Career level from the level chooser, up to the pop-up that opens before play.</summary>
	static void OpenLevel(Host host, int level)
	{
		// This route uses the world chooser's default world and mode. The three-second wait covers
		// the loading screen before GamePlay is checked as the active scene.
		Assert.True(host.Click("MainMenu/btnPlay"));
		Assert.True(host.Click("WorldChooserMenu/btnPlay"));
		Assert.True(host.Click("Level" + level));
		host.Wait(3f);
		Assert.Equal("GamePlay", host.Scene);
	}

	/// <summary>Career level started from its goal pop-up.</summary>
	static Host Career(int level, int thousands = 0)
	{
		var host = Start(level, thousands);
		OpenLevel(host, level);
		// Play on the goal pop-up starts the level's clock, and LevelTime is counted from here.
		Assert.True(host.Click("GoalPopup/btnPlay"));
		return host;
	}

	/// <summary>Time Attack or Chef Championship, started from its intro message.</summary>
	static Host Mode(string mode)
	{
		// A fresh host is started here with no cheats. The mode button is clicked before the
		// world's Play so that mode decides what loads, and MessagePopup/btnOk dismisses its
		// intro.
		var host = Host.Start();
		Assert.True(host.Click("MainMenu/btnPlay"));
		Assert.True(host.Click(mode));
		Assert.True(host.Click("WorldChooserMenu/btnPlay"));
		host.Wait(3f);
		Assert.Equal("GamePlay", host.Scene);
		Assert.True(host.Click("MessagePopup/btnOk"));
		return host;
	}

	/// <summary>Builds the order shown and submits it.</summary>
	static void Serve(Host host)
	{
		// Each image=IngredientN in the order panel's dump becomes a click on holder button N, in
		// the order they appear; an order showing Ingredient1 then Ingredient4 clicks buttons 1
		// then 4. Side food is handled the same way, and Submit is clicked even if neither pattern
		// matched.
		foreach (Match m in Regex.Matches(host.Show("UIMainMealOrder"), @"image=Ingredient(\d+)"))
		{
			Assert.True(host.Click("UIIngredientsHolder/Ingredient" + m.Groups[1].Value + "/btn"));
		}
		foreach (Match m in Regex.Matches(host.Show("UISideFoodOrder"), @"image=SideFood(\d+)"))
		{
			Assert.True(host.Click("UISideFoodHolder/SideFood" + m.Groups[1].Value + "/btn"));
		}
		Assert.True(host.Click("UISubmitHolder/btnSubmit"));
	}

	/// <summary>
	/// The text is returned as shown, so colour tags stay in it and the callers compare them
	/// literally.
	/// </summary>
	static string Text(Host host, string path)
	{
		return host.Find<UnityEngine.UI.Text>(path).text;
	}

	/// <summary>
	/// txtTime must hold the remaining whole seconds as a plain integer, or int.Parse throws.
	/// </summary>
	static int Clock(Host host)
	{
		return int.Parse(Text(host, "txtTime"));
	}

	static int Coins()
	{
		// This reads the singleton rather than a host, so it reflects the progress of whichever
		// host started last.
		return Singleton<DataLoader>.Instance.UserProgress.Coins;
	}

	static GameLevel Level(int level)
	{
		// The level number is 1-based and indexes the first world only, so Level(2) is Levels[1].
		return Singleton<DataLoader>.Instance.UserProgress.Worlds[0].Levels[level - 1];
	}
	#endregion

	/// <summary>
	/// Serving repeats until the score reaches the goal of 100. Running out the clock then shows
	/// WinMenu, and the coins equal the final score.
	/// </summary>
	[Fact]
	public void CareerLevelWonSavesStarsOpensNextAndAddsCoins()
	{
		var host = Career(1);
		while (host.Find<LevelGenerator>().score < 100) Serve(host);
		// The last order can push the score past 100, so the goal text must show the real total,
		// for example 115/100.
		int score = host.Find<LevelGenerator>().score;
		Assert.Equal(score + "/100", Text(host, "UIGoalHolder/txtMainGoal"));

		host.Wait(LevelTime);

		Assert.NotNull(host.Find<WinMenu>());
		Assert.Equal(score, Coins());
		// Restarting from the same prefs file reloads progress into the singletons, which proves
		// the coins, stars and level states were saved.
		Host.Start(host.PrefsPath);
		Assert.Equal(score, Coins());
		Assert.True(Level(1).Stars >= 1);
		Assert.Equal(eLevelState.PASSED, Level(1).State);
		Assert.Equal(eLevelState.OPENED, Level(2).State);
	}

	[Fact]
	public void CareerLevelLostKeepsNextLockedAndEarnsNothing()
	{
		var host = Career(1);

		host.Wait(LevelTime);

		Assert.NotNull(host.Find<LoseMenu>());
		Assert.Null(host.Find<WinMenu>());
		// With nothing served the lose screen shows 0 of 100, with the unmet score in a red colour
		// tag.
		Assert.Equal("<color=#ff0000ff>0</color>/100", Text(host, "txtGoalFinalLose"));
		Assert.Equal(0, Coins());
		// Level 2 stays LOCKED because Start(1) skips the open-worlds cheat.
		Assert.Equal(eLevelState.LOCKED, Level(2).State);
	}

	[Fact]
	public void TimeAttackPlaysToItsEndScreenWithoutTips()
	{
		var host = Mode("btnTimeAttackDeselected");
		// Time Attack has no customer timer, and tips stay 0 even after an order is served.
		Assert.Null(host.Find<CustomerTimer>());
		Serve(host);
		var generator = host.Find<LevelGenerator>();
		Assert.True(generator.score > 0);
		Assert.Equal(0, generator.tipsEarningsFinal);

		host.Wait(LevelTime);

		Assert.NotNull(host.Find<TimeAttackEndMenu>());
		// The end screen shows the raw score, and coins are credited 1:1 with it, unlike the
		// doubled case below.
		Assert.Equal(generator.score.ToString(), Text(host, "txtTimeAttackFinal"));
		Assert.Equal(generator.score, Coins());
		Assert.True(host.Click("TimeAttackEndMenu/btnHome"));
		host.Wait(3f);
		Assert.Equal("MainScene", host.Scene);
	}

	[Fact]
	public void DoubleCoinsOwnedDoublesTheCoinsEarned()
	{
		var host = Host.Start();
		// The 11-second wait lets the SDKs answer before the shop is used, as OpenShop in SdkTests
		// does.
		host.Wait(11f);
		Assert.True(host.Click("MainMenu/btnShop"));
		// The validation server approves, and PayNextPurchase makes the next store purchase go
		// through. DoubleCoins is bought and validated inside the using block, which stops the
		// server afterwards.
		using (ValidationServer.ReceiptValidationServer.Start(Singleton<DataLoader>.Instance.GarlevanData.PARSE_IAV_URL, true))
		{
			UnityEngine.Purchasing.UnityPurchasing.PayNextPurchase();
			Assert.True(host.Click("ShopMenu/DoubleCoins"));
			host.Wait(2f);
		}
		Assert.True(Singleton<InAppManager>.Instance.IsInAppPurchased(eInAppType.DoubleCoins));
		Assert.True(host.Click("ShopMenu/btnBack"));
		host.Wait(1.5f);
		// Coins are sampled after the purchase, so only the level's earnings make up the
		// difference: a score of 40 must add 80.
		int before = Coins();

		// The Time Attack route is clicked inline because Mode starts a fresh host, which would
		// lose the purchase just made.
		Assert.True(host.Click("MainMenu/btnPlay"));
		Assert.True(host.Click("btnTimeAttackDeselected"));
		Assert.True(host.Click("WorldChooserMenu/btnPlay"));
		host.Wait(3f);
		Assert.True(host.Click("MessagePopup/btnOk"));
		Serve(host);
		int score = host.Find<LevelGenerator>().score;
		host.Wait(LevelTime);

		Assert.Equal(before + 2 * score, Coins());
	}

	[Fact]
	public void ChefChampionshipRanksTheBurgerAndPaysByPlace()
	{
		var host = Mode("btnChefDeselected");
		// Buttons 1 through 10 are clicked, and then button 3 again as the 11th click; Ingredient3
		// is then expected to sit in its wrong-idle state.
		for (int i = 1; i <= 11; i++) Assert.True(host.Click("UIIngredientsHolder/Ingredient" + (i == 11 ? 3 : i) + "/btn"));
		Assert.Equal("IngredientChampionshipWrongIdle", host.Find<Animator>("UIIngredientsHolder/Ingredient3").CurrentState);
		Assert.True(host.Click("UISubmitHolder/btnSubmit"));
		// The result of this click is not checked, so the test goes on whether or not the video
		// offer appeared.
		host.Click("ChampionshipWatchVideoHolder/btnNo");

		host.Wait(7f);

		// Only the three podium payouts are accepted. The place is derived from the coins (100
		// means 2nd), and txtName2 must then show the localized name for the player.
		Assert.Contains(Coins(), new[] { 500, 100, 50 });
		string you = Localizator.Get("name_you");
		int place = Coins() == 500 ? 1 : Coins() == 100 ? 2 : 3;
		Assert.Equal(you, Text(host, "txtName" + place));
	}

	[Fact]
	public void UnlockLevelShowsItsItemBeforeTheGoalPopup()
	{
		// Level 6 unlocks an item, so OpenLevel stops at UnlockedPopup, and the goal pop-up
		// appears only after its Ok.
		var host = Start(6);
		OpenLevel(host, 6);

		Assert.Null(host.Find<GoalPopup>());
		Assert.Equal(Localizator.Get("item_fries_title"), Text(host, "UnlockedPopup/txtTitle"));
		Assert.Contains("image=World1UnlockedSideFood1", host.Show("UnlockedPopup/imgItem"));

		Assert.True(host.Click("UnlockedPopup/btnOk"));
		Assert.NotNull(host.Find<GoalPopup>());
	}

	[Fact]
	public void BoosterIsBoughtWithEnoughCoinsAndRefusedWithout()
	{
		// With 0 coins the booster button opens the shop. The second pass starts again with 1000
		// coins and clicks twice; coins end at 0, so the booster cost exactly 1000.
		var host = Start(8);
		OpenLevel(host, 8);
		Assert.True(host.Click("HintArrows/btn"));
		Assert.NotNull(host.Find<ShopMenu>());
		Assert.Equal(0, Coins());

		host = Start(8, 1);
		OpenLevel(host, 8);
		Assert.True(host.Click("HintArrows/btn"));
		Assert.True(host.Click("HintArrows/btn"));
		host.Wait(1.5f);
		Assert.Null(host.Find<ShopMenu>());
		Assert.Equal(0, Coins());
		// The Selected marker, and then the arrow over Ingredient1 once play starts, show the
		// booster took effect.
		Assert.NotNull(host.Find<Transform>("HintArrows/Selected"));

		Assert.True(host.Click("GoalPopup/btnPlay"));
		Assert.NotNull(host.Find<Transform>("UIIngredientsHolder/Ingredient1/imgArrow"));
	}

	[Fact]
	public void TimeFreezeHoldsTheClockAndAddTimeRaisesIt()
	{
		// Level 21 has the stop-time and add-time buttons, and the 1000 coins are all spent by the
		// two together. The one-second wait lets the clock start ticking.
		var host = Career(21, 1);
		host.Wait(1f);
		int before = Clock(host);

		Assert.True(host.Click("UIStopTimeHolder/btnStop"));
		host.Wait(5f);
		// The clock held for 5 seconds. A second stop while frozen returns false, so freezes don't
		// stack.
		Assert.Equal(before, Clock(host));
		Assert.False(host.Click("UIStopTimeHolder/btnStop"));
		host.Wait(10f);
		// Fifteen seconds after the stop the clock has moved, so the freeze lasts less than 15
		// seconds.
		Assert.True(Clock(host) < before);

		int later = Clock(host);
		Assert.True(host.Click("UIAddTimeHolder/btnAddTime"));
		// Add time raises the clock at once by 15, for example 62 to 77, even though the label is
		// named txtPlus10.
		Assert.Equal(later + 15, Clock(host));
		Assert.Equal("+15", Text(host, "UIAddTimeSecHolder/txtPlus10"));
		Assert.Equal(0, Coins());
	}

	[Fact]
	public void AddTimeWithoutCoinsOpensTheShopAndPausesTheClock()
	{
		var host = Career(21);
		int before = Clock(host);

		// With no coins, add time opens the shop instead, and the clock holds while the shop is
		// open; Back lets it run again.
		Assert.True(host.Click("UIAddTimeHolder/btnAddTime"));
		Assert.NotNull(host.Find<ShopMenu>());
		host.Wait(5f);
		Assert.Equal(before, Clock(host));

		Assert.True(host.Click("ShopMenu/btnBack"));
		host.Wait(5f);
		Assert.True(Clock(host) < before);
	}

	[Fact]
	public void PauseStopsTheClockAndPlayResumesIt()
	{
		var host = Career(1);
		Assert.True(host.Click("MainGameMenu/btnPause"));
		int paused = Clock(host);
		host.Wait(5f);
		Assert.Equal(paused, Clock(host));

		Assert.True(host.Click("PausePopup/btnPlay"));
		host.Wait(5f);
		// Exactly 5 seconds come off after resuming, so the paused time cost nothing; for example
		// 88 becomes 83.
		Assert.Equal(paused - 5, Clock(host));
	}

	[Fact]
	public void UndoEmptiesThePlateAndAWrongMealEarnsNothing()
	{
		var host = Career(1);
		Assert.True(host.Click("UIIngredientsHolder/Ingredient1/btn"));
		Assert.Contains("image=Ingredient1", host.Show("UIDeliveryHolder"));
		Assert.True(host.Click("UIUndoHolder/btnUndo"));
		// After undo the plate dump contains no image at all.
		Assert.DoesNotContain("image=", host.Show("UIDeliveryHolder"));

		// Level 1 does not accept Ingredient2 alone as its order, so the score stays 0 and the
		// marker shows spriteIncorrect.
		Assert.True(host.Click("UIIngredientsHolder/Ingredient2/btn"));
		Assert.True(host.Click("UISubmitHolder/btnSubmit"));
		Assert.Equal(0, host.Find<LevelGenerator>().score);
		Assert.Equal("0/100", Text(host, "UIGoalHolder/txtMainGoal"));
		Assert.Equal(host.Find<UICorrectHolder>().spriteIncorrect, host.Find<UICorrectHolder>().imgCorrect.sprite);
	}

	[Fact]
	public void LevelSixtyWonHasNoNext()
	{
		// Level 60 needs 690 to win, and its win screen keeps Restart but has no Next.
		var host = Career(60);
		while (host.Find<LevelGenerator>().score < 690) Serve(host);

		host.Wait(LevelTime);

		Assert.NotNull(host.Find<WinMenu>());
		Assert.Null(host.Find<UnityEngine.UI.Button>("WinMenu/btnNext"));
		Assert.NotNull(host.Find<UnityEngine.UI.Button>("WinMenu/btnRestart"));
	}
}
