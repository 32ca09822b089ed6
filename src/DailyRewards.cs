/*
 * Drives the daily reward popup. Start reads the coins and the saved reward day from DataLoader's
 * UserProgress. Unless GlobalVariables says the reward was already shown this session, it starts
 * StartReward, which waits briefly and then picks the day (1 to 6) from the time since the last
 * collection. ShowReward enables the collect button, plays the arrival animation and highlights
 * the matching UIRewardDay. OnClickCollect pays the coins, stores the time and day, saves, and
 * hides the popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class DailyRewards : MonoBehaviour {
	public Text txtMoney;
	public Button btnCollect;
	public UIRewardDay[] Days;
	/// <summary>
	/// Current reward day, 1 to 6; it starts at the saved value and is advanced before display.
	/// </summary>
	private int LevelReward;
	DataLoader m_dataLoader;
	Animator m_animMain;

	void Start () {
		m_dataLoader = Singleton<DataLoader>.Instance;
		var userProgress = m_dataLoader.UserProgress;
		m_animMain = GetComponent<Animator>();

		btnCollect.onClick.AddListener(OnClickCollect);
		txtMoney.text = userProgress.Coins.ToString();
		LevelReward = userProgress.DailyRewardLevel;
		if (!Singleton<GlobalVariables>.Instance.DailyRewardIsShown) {
			StartCoroutine(StartReward(userProgress));
		}
	}

	IEnumerator StartReward(UserProgress progress) {
		yield return new WaitForSeconds(0.3f);
		// In the editor the date check is skipped and each run advances one day, wrapping from 6
		// to 1.
		if (Application.isEditor) {
			LevelReward++;
			if (LevelReward > 6) {
				LevelReward = 1;
			}
			ShowReward();
			yield break;
		}
		
		DateTime currentTime = DateTime.UtcNow;
		string lastPlayDate = progress.DailyRewardLastTime;
		DateTime lastTime;
		// If parsing fails, lastTime stays DateTime.MinValue, so span is huge and the reward
		// restarts at day 1.
		DateTime.TryParse(lastPlayDate, out lastTime);
		// Whole days only: exactly 1 (the next day) advances the day, more than 1 restarts at
		// day 1, less than a day shows nothing.
		int span = (currentTime - lastTime).Days;
		if (span == 1) {
			LevelReward++;
			if (LevelReward > 6) {
				LevelReward = 1;
			}
			ShowReward();
		} else if (span > 1) {
			LevelReward = 1;
			ShowReward();
		}
	}

	void ShowReward() {
		btnCollect.interactable = true;
		m_animMain.Play("DailyRewardArrival");
		UIRewardDay currentDay = GetDay(LevelReward);
		if (currentDay != null) {
			currentDay.Activate();
		}
	}

	public void OnClickCollect() {
		Singleton<GlobalVariables>.Instance.DailyRewardIsShown = true;
		btnCollect.interactable = false;
		// The settings array is indexed by day minus one, so day 1 reads element 0.
		int income = m_dataLoader.GameSettings.DAILY_REWARD_AMOUNT[LevelReward - 1];
		if (LevelReward == 6) {
			// Day 6 pays income plus half of it minus a random value in [0, income); with 100 that
			// gives 51 to 150.
			var rewardedMoney = UnityEngine.Random.Range(0, income);
			income += (int)(income * 0.5f) - rewardedMoney;
		}
		StartCoroutine(m_dataLoader.MenuManager.MoneyCounter(income, txtMoney));
		// The stored collection time is what the next StartReward measures whole days from.
		m_dataLoader.UserProgress.DailyRewardLastTime = DateTime.UtcNow.ToString();
		m_dataLoader.UserProgress.DailyRewardLevel = LevelReward;
		m_dataLoader.SaveUserProgress(null);
		StartCoroutine(HideAfterSixtDay());
	}

	IEnumerator HideAfterSixtDay() {
		yield return new WaitForSeconds(1);
		m_animMain.Play("DailyRewardDeparting");
	}

	UIRewardDay GetDay(int idx)
	{
		return Days.Where(x => x.Day == idx).FirstOrDefault();
	}
}
