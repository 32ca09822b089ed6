/*
 * Checks MainScene menus by clicking paths and asserting which menu components exist afterward,
 * reading state from the GlobalVariables, DataLoader and SoundManager singletons. Several tests
 * restart from PrefsPath to prove a change was saved. Reloads checks that a cheat both rebuilt the
 * MenuManager and changed progress.
 */
using System;
using Example;
using UnityEngine;
using Xunit;

/// <summary>
/// Menus, scene changes through the loading screen, coins, sound settings and the rate pop-up,
/// each driven from MainScene by clicks.
/// </summary>
[Collection("Game")]
public class MenuTests
{
	static UserProgress Progress
	{
		// This is read from the singleton on every access, so it follows each new Host.Start.
		get { return Singleton<DataLoader>.Instance.UserProgress; }
	}

	[Fact]
	public void PlayOpensWorldChooserWhoseArrowsChangeWorldAndBackReturns()
	{
		Host host = Host.Start();
		GlobalVariables globalVars = Singleton<GlobalVariables>.Instance;

		Assert.True(host.Click("MainMenu/btnPlay"));
		Assert.NotNull(host.Find<WorldChooserMenu>());
		Assert.Null(host.Find<MainMenu>());

		// The arrows wrap around. From world 1, right gives 2, and left twice gives 1 and then 3.
		host.Click("WorldChooserMenu/btnArrowRight");
		Assert.Equal(eWorldType.WORLD_2, globalVars.WorldSelected.World);
		host.Click("WorldChooserMenu/btnArrowLeft");
		host.Click("WorldChooserMenu/btnArrowLeft");
		Assert.Equal(eWorldType.WORLD_3, globalVars.WorldSelected.World);

		host.Click("WorldChooserMenu/btnBack");
		Assert.NotNull(host.Find<MainMenu>());
		Assert.Null(host.Find<WorldChooserMenu>());
	}

	[Fact]
	public void CareerWorldOpensLevelChooserAndLevelLoadsGamePlayThroughLoadingScreen()
	{
		Host host = Host.Start();

		host.Click("MainMenu/btnPlay");
		host.Click("WorldChooserMenu/btnPlay");
		Assert.NotNull(host.Find<LevelChooserMenu>());

		Assert.True(host.Click("Content/Level1"));
		// Right after the click the loading menu is up but the scene is still MainScene; two
		// seconds later GamePlay is active with CurrentLevel 1.
		Assert.NotNull(host.Find<LoadingMenu>());
		Assert.Equal("MainScene", host.Scene);

		host.Wait(2f);
		Assert.Equal("GamePlay", host.Scene);
		Assert.Equal(1, Singleton<GlobalVariables>.Instance.CurrentLevel);
	}

	[Fact]
	public void LevelChooserBackReturnsToWorldChooser()
	{
		Host host = Host.Start();

		host.Click("MainMenu/btnPlay");
		host.Click("WorldChooserMenu/btnPlay");
		host.Click("LevelChooserMenu/btnBack");

		Assert.Null(host.Find<LevelChooserMenu>());
		Assert.NotNull(host.Find<WorldChooserMenu>());
	}

	[Fact]
	public void ShopBackClosesShop()
	{
		Host host = Host.Start();

		host.Click("MainMenu/btnShop");
		Assert.NotNull(host.Find<ShopMenu>());

		host.Click("ShopMenu/btnBack");
		// The wait lets the shop finish closing before its absence is checked.
		host.Wait(1.5f);
		Assert.Null(host.Find<ShopMenu>());
		Assert.NotNull(host.Find<MainMenu>());
	}

	[Fact]
	public void DailyRewardCreditsItsDayAmount()
	{
		Host host = Host.Start();
		int dayOne = Singleton<DataLoader>.Instance.GameSettings.DAILY_REWARD_AMOUNT[0];

		// The wait lets the reward pop-up appear. Collect then credits day one's amount from
		// settings and moves the streak to level 1.
		host.Wait(0.5f);
		Assert.True(host.Click("DailyRewards/btnCollect"));
		host.Wait(2f);

		Assert.Equal(dayOne, Progress.Coins);
		Assert.Equal(1, Progress.DailyRewardLevel);
		Assert.Equal(dayOne.ToString(), host.Find<UnityEngine.UI.Text>("DailyRewards/txtMoney").text);
	}

	[Fact]
	public void SettingsSwitchesPersistAcrossRestart()
	{
		Host host = Host.Start();
		// Music plays on start, and switching both settings off stops it. A restart from the same
		// prefs keeps both flags false and shows the off sprites.
		Assert.True(Singleton<SoundManager>.Instance.MenuMusic.isPlaying);

		host.Click("MainMenu/btnSettings");
		host.Click("SettingsPopup/btnMusic");
		host.Click("SettingsPopup/btnSound");
		Assert.False(Singleton<SoundManager>.Instance.MenuMusic.isPlaying);

		Host again = Host.Start(host.PrefsPath);
		Assert.False(Progress.MusicOn);
		Assert.False(Progress.SoundOn);
		Assert.False(Singleton<SoundManager>.Instance.MenuMusic.isPlaying);

		again.Click("MainMenu/btnSettings");
		Assert.Contains("image=MusicOffSprite", again.Show("SettingsPopup/btnMusic"));
		Assert.Contains("image=SoundOffSprite", again.Show("SettingsPopup/btnSound"));
	}

	[Fact]
	public void RatePopupOpensOnThirdStartAndFiveStarsSaveRatedAndOpenStore()
	{
		// The first start creates the prefs, the second shows no rate pop-up and the third does.
		// Five stars saves AlreadyRated and opens the store URL, so a fourth start shows none.
		string prefs = Host.Start().PrefsPath;
		Assert.Null(Host.Start(prefs).Find<UIRatePopup>());

		Host third = Host.Start(prefs);
		Assert.NotNull(third.Find<UIRatePopup>());

		Assert.True(third.Click("UIRatePopup/StarsHolder/Rating5"));
		Assert.True(Progress.AlreadyRated);
		Assert.Equal(Singleton<DataLoader>.Instance.GarlevanData.StoreAppURL, Application.LastOpenedURL);

		Assert.Null(Host.Start(prefs).Find<UIRatePopup>());
	}

	[Fact]
	public void CheatsChangeProgressAndReloadMainScene()
	{
		Host host = Host.Start();

		// All worlds give 3 × 60 × 3 = 540 stars, and the second-world cheat gives 60 × 3 = 180.
		Reloads(host, "btnOpenAllWorlds", () => Assert.Equal(3 * 60 * 3, Progress.GetAllStars()));
		Reloads(host, "btnOpenSecondWorlds", () => Assert.Equal(60 * 3, Progress.GetAllStars()));
		Reloads(host, "btnResetProgress", () => Assert.Equal(0, Progress.GetAllStars()));
		Reloads(host, "btnTutorialDone", () => Assert.True(Progress.TutorialPassed));

		// A current time is set first, so the reset to the DateTime.MinValue string is a visible
		// change.
		Progress.ChefChampionshipLastTime = DateTime.Now.ToString();
		Reloads(host, "btnResetTimeChampion", () => Assert.Equal(DateTime.MinValue.ToString(), Progress.ChefChampionshipLastTime));

		host.Click("CheatManager/btnAddMoney");
		Assert.Equal(1000, Progress.Coins);
	}

	/// <summary>
	/// The MenuManager is captured before the click; a different instance afterwards proves
	/// MainScene was loaded again, and check then runs against the reloaded progress.
	/// </summary>
	static void Reloads(Host host, string button, Action check)
	{
		MenuManager before = host.Find<MenuManager>();

		Assert.True(host.Click("CheatManager/" + button));

		Assert.NotSame(before, host.Find<MenuManager>());
		Assert.Equal("MainScene", host.Scene);
		check();
	}
}
