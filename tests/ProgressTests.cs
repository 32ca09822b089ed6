/*
 * Each test builds a saved profile and then walks the menus, checking animator states, texts and
 * click results. Restart starts a host, edits the singleton's progress, saves it and starts again
 * from the same prefs file. LastReward builds on Restart to place the last daily reward a given
 * number of hours back, and DayAmount maps a 1-based day to the settings array.
 */
using System;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Saved progress as the menus read it: the daily reward streak, game modes and locked worlds,
/// the level chooser's locks and stars, rate events, and restore purchases on iPhone only.
/// </summary>
[Collection("Game")]
public class ProgressTests
{
	static UserProgress Progress
	{
		get { return Singleton<DataLoader>.Instance.UserProgress; }
	}

	/// <summary>A profile saved by one run with change made to it, started again.</summary>
	static Host Restart(Action<UserProgress> change)
	{
		// The first host's progress is edited and written out by SaveUserProgress, so the second
		// start loads it as a previous session's.
		string prefs = Host.Start().PrefsPath;
		change(Progress);
		Singleton<DataLoader>.Instance.SaveUserProgress();
		return Host.Start(prefs);
	}

	/// <summary>A saved streak at day level, last collected hoursAgo hours ago, started again past the reward's delay.</summary>
	static Host LastReward(int level, int hoursAgo)
	{
		Host host = Restart(p =>
		{
			p.DailyRewardLevel = level;
			// The time is stored as UtcNow minus hoursAgo in the default string form, so 25 puts
			// it a day and an hour back.
			p.DailyRewardLastTime = DateTime.UtcNow.AddHours(-hoursAgo).ToString();
		});
		host.Wait(0.5f);
		return host;
	}

	static int DayAmount(int day)
	{
		// The day is 1-based, so day 3 reads index 2.
		return Singleton<DataLoader>.Instance.GameSettings.DAILY_REWARD_AMOUNT[day - 1];
	}

	[Fact]
	public void DailyRewardNextDayAdvancesTheStreakAndPaysThatDay()
	{
		// With the streak at 2 and 25 hours passed, day 3 is highlighted, pays DayAmount(3), and
		// is saved as the new level.
		Host host = LastReward(2, 25);
		Assert.Equal("DailyRewardDay", host.Find<Animator>("DailyRewards/Day3").CurrentState);

		Assert.True(host.Click("DailyRewards/btnCollect"));
		host.Wait(2f);

		Assert.Equal(DayAmount(3), Progress.Coins);
		Host.Start(host.PrefsPath);
		Assert.Equal(3, Progress.DailyRewardLevel);
	}

	[Fact]
	public void DailyRewardAfterTwoDaysRestartsAtDayOne()
	{
		// After 49 hours a day has been missed, so the streak restarts at day 1 and day 5 is not
		// highlighted.
		Host host = LastReward(4, 49);
		Assert.Equal("DailyRewardDay", host.Find<Animator>("DailyRewards/Day1").CurrentState);
		Assert.Null(host.Find<Animator>("DailyRewards/Day5").CurrentState);
	}

	[Fact]
	public void DailyRewardWithinADayShowsNothing()
	{
		// At 23 hours, less than a day has passed, so no reward pop-up animates and Collect cannot
		// be clicked.
		Host host = LastReward(2, 23);

		Assert.Null(host.Find<Animator>("DailyRewards").CurrentState);
		Assert.False(host.Click("DailyRewards/btnCollect"));
	}

	[Fact]
	public void EveryModeRefusesALockedWorld()
	{
		Host host = Host.Start();
		Assert.True(host.Click("MainMenu/btnPlay"));
		// World 2 is locked on a fresh profile. Each mode shows its Selected marker, but Play
		// stays in MainScene and plays the lock's click animation instead of loading anything.
		Assert.True(host.Click("WorldChooserMenu/btnArrowRight"));

		foreach (string mode in new[] { "Chef", "TimeAttack", "Career" })
		{
			Assert.True(host.Click("btn" + mode + "Deselected"));
			Assert.NotNull(host.Find<Text>("SelectHolder/" + mode + "Selected"));
			Assert.True(host.Click("WorldChooserMenu/btnPlay"));
			host.Wait(2f);

			Assert.Equal("MainScene", host.Scene);
			Assert.Null(host.Find<LoadingMenu>());
			Assert.Null(host.Find<LevelChooserMenu>());
			Assert.Equal("LockedWorldClick", host.Find<Animator>("World2/Locked").CurrentState);
		}
	}

	[Fact]
	public void WorldTwoOpensAtExactlyItsStarThreshold()
	{
		int needed = Singleton<DataLoader>.Instance.GameSettings.MAX_STARS_TO_OPEN_WORLD_2;
		Host host = Restart(p =>
		{
			// Stars are added one at a time, three per level: star i goes to level i / 3, so 7
			// stars give levels 1 and 2 three stars each and level 3 one. Exactly the threshold
			// must open world 2.
			for (int i = 0; i < needed; i++) p.Worlds[0].Levels[i / 3].Stars++;
		});
		Assert.True(host.Click("MainMenu/btnPlay"));
		Assert.True(host.Click("WorldChooserMenu/btnArrowRight"));
		Assert.Null(host.Find<Transform>("World2/Locked"));

		Assert.True(host.Click("WorldChooserMenu/btnPlay"));

		Assert.NotNull(host.Find<LevelChooserMenu>());
		Assert.Equal(string.Format(Localizator.Get("world_name"), 2), host.Find<Text>("LevelChooserMenu/LevelChooseText").text);
	}

	[Fact]
	public void LevelChooserShowsLocksAndStarsFromProgress()
	{
		Host host = Restart(p =>
		{
			GameLevel[] levels = p.Worlds[0].Levels;
			// Levels 1 and 2 are passed with 3 and 1 stars and level 3 is opened, while level 4
			// keeps its loaded state. The star total shown is 3 + 1 = 4.
			levels[0].State = levels[1].State = eLevelState.PASSED;
			levels[0].Stars = 3;
			levels[1].Stars = 1;
			levels[2].State = eLevelState.OPENED;
		});
		Assert.True(host.Click("MainMenu/btnPlay"));
		Assert.True(host.Click("WorldChooserMenu/btnPlay"));

		Assert.NotNull(host.Find<Transform>("Level1/Star3"));
		Assert.NotNull(host.Find<Transform>("Level2/Star1"));
		Assert.Null(host.Find<Transform>("Level2/Star2"));
		Assert.Equal("LevelSelectSparkleIdle", host.Find<Animator>("Level3/Unlocked").CurrentState);
		Assert.Null(host.Find<Transform>("Level3/Locked"));
		Assert.NotNull(host.Find<Transform>("Level4/Locked"));
		Assert.False(host.Click("Level4"));
		Assert.Equal("4", host.Find<Text>("LevelChooserMenu/txtStarsCurrentLevelChooser").text);
	}

	[Fact]
	public void RatePressReachesAllThreeSenders()
	{
		// With AppStartedNumber 2 this start counts as the third, so the rate pop-up shows. Later
		// sends the same event, with stars=0, to each analytics sender.
		Host host = Restart(p => p.AppStartedNumber = 2);

		Assert.True(host.Click("UIRatePopup/btnLater"));

		string sent = "rate_me_click click_type=Later stars=0";
		Assert.Contains(sent, Firebase.Analytics.FirebaseAnalytics.Events);
		Assert.Contains(sent, AppMetrica.Events);
		Assert.Contains(sent, DevToDev.Analytics.Events);
	}

	[Fact]
	public void RestorePurchasesIsOfferedOnIPhoneOnly()
	{
		Host host;
		// UNITY_PLATFORM selects the platform at start. The finally clears it so the next start
		// runs on the default platform, where the restore button is absent.
		Environment.SetEnvironmentVariable("UNITY_PLATFORM", "IPhonePlayer");
		try
		{
			host = Host.Start();
			Assert.True(host.Click("MainMenu/btnShop"));
			Assert.True(host.Click("ShopMenu/btnRestorePurchase"));
			host.Wait(1f);
			Assert.Equal(Localizator.Get("dialog_title_success"), host.Find<Text>("MessagePopup/txtHeader").text);
		}
		finally
		{
			Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
		}

		host = Host.Start();
		Assert.True(host.Click("MainMenu/btnShop"));
		Assert.Null(host.Find<Button>("ShopMenu/btnRestorePurchase"));
	}
}
