/*
 * Plain data records for analytics. Each concrete class sets its event Name in its constructor and
 * exposes public fields that the caller fills in before passing the object to
 * AnalyticsManager.EventFire. Each backend reports the Name string as the event name, so changing
 * it starts a separate series in the reports.
 */
using System;

public abstract class AnalyticEvent
{
    /// <summary>
    /// The setter is protected, so only subclass constructors can assign the name.
    /// </summary>
    public string Name { get; protected set; }
    protected AnalyticEvent()
    {

    }
}

public class VideoRewardEvent : AnalyticEvent
{
    /// <summary>
    /// Backends send this as the enum member name, so renaming a member changes the reported value.
    /// </summary>
    public eRewardType Reward;
    public int Coins;
    public VideoRewardEvent()
    {
        Name = "video_reward";
    }

    public enum eRewardType
    {
        Championship_Speed_Up,
        Championship_Waiting_Judges,
        Free_Coins,
        Plus_15_Seconds
    }
}

public class RealPaymentEvent : AnalyticEvent
{
    public string TransactionID;
    public float Price;
    public string ProductName;
    public string Currency;
    /// <summary>
    /// Reported by the AppMetrica and Firebase backends; the DevToDev payment call does not take
    /// it.
    /// </summary>
    public int CoinPurchaseOrder;
    public RealPaymentEvent()
    {
        Name = "real_payment";
    }
}

public class ButtonClickEvent : AnalyticEvent
{
    public eButtonType Type;
    public ButtonClickEvent()
    {
        Name = "button_click";
    }
}

public class GameOverEvent : AnalyticEvent
{
    public eWorldType World;
    public int Level;
    public int CoinsEarned;
    public GameOverEvent()
    {
        Name = "game_over";
    }
}

public class RateMeClickEvent : AnalyticEvent
{
    public enum eClickType
    {
        Exit,
        Later,
        NoThanks,
        Estimate,
    }

    public eClickType ClickType;
    public int Stars;
    public RateMeClickEvent()
    {
        Name = "rate_me_click";
    }
}

public class DailyBonusEvent : AnalyticEvent
{
    public int Day;
    public DailyBonusEvent()
    {
        Name = "daily_bonus";
    }
}

public class GameStartEvent : AnalyticEvent
{
    public eWorldType World;
    public int Level;
    /// <summary>
    /// Backends send Level and the four booster flags below only when this is Career.
    /// </summary>
    public GlobalVariables.GamePlayMode GamePlayMode;
    public bool IsBoosterHappyTimeEnabled;
    public bool IsBoosterTipMasterEnabled;
    public bool IsBoosterHintArrowsEnabled;
    public bool IsPlus15SecEnabled;

    public GameStartEvent()
    {
        Name = "game_start";
    }
}

public class SocialOnLoginEvent : AnalyticEvent
{
    public enum eNetwork
    {
        Facebook,
        Vkontakte
    }

    public eNetwork Network;

    public SocialOnLoginEvent()
    {
        Name = "social_login";
    }
}

public class ItemUnlockedEvent : AnalyticEvent
{
    public string ItemDescription;

    public ItemUnlockedEvent()
    {
        Name = "item_unlocked";
    }
}
