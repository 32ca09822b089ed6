/*
 * Shows one day card of the daily reward popup: a localized day label and the coin amount. Day 6
 * shows "?", matching its randomized payout on collection, and Activate plays the card's highlight
 * animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRewardDay : MonoBehaviour {
	public int Day = 0;
	public Text txtDay;
	public Text txtPrice;
	Animator m_anim;
	void Awake () {
		m_anim = GetComponent<Animator>();
		txtDay.text = string.Format(Localizator.Get("btn_daily_reward_day"), Day);
		var colection = Singleton<DataLoader>.Instance.GameSettings.DAILY_REWARD_AMOUNT;
		if (Day - 1 < colection.Length && Day != 6) {
			txtPrice.text = colection[Day - 1].ToString();
		} else {
			txtPrice.text = "?";
		}
	}

	public void Activate()
	{
		m_anim.Play("DailyRewardDay");
	}
}
