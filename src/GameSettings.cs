/*
 * Designer-editable asset of tuning values for purchases, ads, world unlocks, rewards and
 * boosters. Values saved in the asset override these field initializers. DataLoader loads it once
 * from the gamesettings resource.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class GameSettings : ScriptableObject
{
    [Header("SKU's")]
    public List<InAppByStore> PurchaseIds = new List<InAppByStore>();

    [Header("Ads")]
	public int ADS_INTERSTITIAL_MIN_LEVEL = 6;
    public int ADS_INTERSTITIAL_LEVEL_SPAN = 2;
    public int ADS_INTERSTITIAL_GAME_SPAN = 4;
    [Tooltip("in seconds")]
	public int ADS_REWARD_VIDEO_SPEED_UP_TIME = 30 * 60;

    [Header("Worlds")]
    public int MAX_STARS_TO_OPEN_WORLD_3 = 310;
    public int MAX_STARS_TO_OPEN_WORLD_2 = 150;

    [Header("Daily Reward")]
    public int[] DAILY_REWARD_AMOUNT = new int[]{ 100,200,300,400,500,1000};

    [Header("Free Coins Reward")]
    [Tooltip("minutes")]
    public int FREE_COINS_REWARD_ADS_SPAN = 180; 
    public int FREE_COINS_REWARD_AMOUNT_MAX = 100;

    [Header("Boosters")]
    [Header("Stop Time")]
    public int BOOSTER_TIME_FREEZE_PRICE = 500;
    public int BOOSTER_TIME_FREEZE_MIN_LEVEL = 11;
    [Header("Add Time")]
    public int BOOSTER_ADD_TIME_PRICE = 500;
    public int BOOSTER_ADD_TIME_MIN_LEVEL = 21;
    [Header("Hint Arrow")]
    public int BOOSTER_HINT_ARROW_PRICE = 1000;
    public int BOOSTER_HINT_ARROW_MIN_LEVEL = 8;
    [Header("Tips Master")]
    public int BOOSTER_TIPS_MASTER_PRICE = 1500;
    public int BOOSTER_TIPS_MASTER_MIN_LEVEL = 32;
    [Header("Happy Time")]
    public int BOOSTER_HAPPY_TIME_PRICE = 800;
    public int BOOSTER_HAPPY_TIME_MIN_LEVEL = 48;
}
