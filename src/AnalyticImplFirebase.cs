/*
 * Reports the analytics events to Firebase Analytics by building an array of Parameter objects
 * from each event's fields and logging it under the event's Name. Null events are skipped, and
 * exceptions are caught and logged, so one failing event does not stop the caller. Game start and
 * item unlock collect parameters in a List and convert it to an array at the end, which lets game
 * start add its Career-only parameters conditionally. Awake also logs a parameterless "Start Game"
 * event.
 */
using System;
using System.Collections.Generic;
using Firebase.Analytics;
using UnityEngine;

public class AnalyticImplFirebase : MonoBehaviour, IAnalyticImplementation
{
    void Awake()
    {
        // Logged on each Awake of this component, separately from any event sent through
        // AnalyticsManager.EventFire.
        FirebaseAnalytics.LogEvent("Start Game");
    }

    public void SendRealPaymentEvent(RealPaymentEvent aEvent)
    {
        if (aEvent == null)
            return;
        try
        {
            // The casts on price and purchase order pick the double and long Parameter
            // constructors, since the event holds a float and an int.
            Parameter[] pams = {
            new Parameter("transaction_id",aEvent.TransactionID),
            new Parameter("currency",aEvent.Currency),
            new Parameter("price",(double)aEvent.Price),
            new Parameter("product_name",aEvent.ProductName),
            new Parameter("purchase_order",(long)aEvent.CoinPurchaseOrder)
        };
            FirebaseAnalytics.LogEvent(aEvent.Name, pams);
        }
        catch (Exception ex)
        {
            Debug.LogError(ToString() + ", " + ex.ToString());
        }
    }

    public void SendVideoRewardEvent(VideoRewardEvent aEvent)
    {
        if (aEvent == null)
            return;
        try
        {
            Parameter[] pams = {
                new Parameter("reward",aEvent.Reward.ToString()),
                new Parameter("coins",(long)aEvent.Coins)
            };

            FirebaseAnalytics.LogEvent(aEvent.Name, pams);
        }
        catch (Exception ex)
        {
            Debug.LogError(ToString() + ", " + ex.ToString());
        }
    }

    public void SendButtonClickEvent(ButtonClickEvent aEvent)
    {
        if (aEvent == null)
            return;
        try
        {
            Parameter[] pams = {
                new Parameter("click", aEvent.Type.ToString())
            };
            FirebaseAnalytics.LogEvent(aEvent.Name, pams);
        }
        catch (Exception ex)
        {
            Debug.LogError(ToString() + ", " + ex.ToString());
        }
    }
    public void SendGameOverEvent(GameOverEvent aEvent)
    {
        if (aEvent == null)
            return;
        try
        {
            // World is converted to its member name; level and coins are ints passed without a
            // cast.
            Parameter[] pams = {
                new Parameter("world", aEvent.World.ToString()),
                new Parameter("level", aEvent.Level),
                new Parameter("coins", aEvent.CoinsEarned)
            };
            FirebaseAnalytics.LogEvent(aEvent.Name, pams);
        }
        catch (Exception ex)
        {
            Debug.LogError(ToString() + ", " + ex.ToString());
        }
    }

    public void SendRateMeClickEvent(RateMeClickEvent aEvent)
    {
        if (aEvent == null)
            return;
        try
        {
            // The click type is sent as its member name text, and stars as a number.
            Parameter[] pams = {
                new Parameter("click_type", aEvent.ClickType.ToString()),
                new Parameter("stars", aEvent.Stars)
            };
            FirebaseAnalytics.LogEvent(aEvent.Name, pams);
        }
        catch (Exception ex)
        {
            Debug.LogError(ToString() + ", " + ex.ToString());
        }
    }

    public void SendDailyBonusEvent(DailyBonusEvent aEvent)
    {
        if (aEvent == null)
            return;
        try
        {
            Parameter[] pams = {
                new Parameter("day", aEvent.Day)
            };
            FirebaseAnalytics.LogEvent(aEvent.Name, pams);
        }
        catch (Exception ex)
        {
            Debug.LogError(ToString() + ", " + ex.ToString());
        }
    }

    public void SendGameStartEvent(GameStartEvent aEvent)
    {
        if (aEvent == null)
            return;
        try
        {
            List<Parameter> pams = new List<Parameter>();
            pams.Add(new Parameter("game_mode", aEvent.GamePlayMode.ToString()));
            pams.Add(new Parameter("world", aEvent.World.ToString()));
            // Career adds five parameters on top of game_mode and world, giving seven; other modes
            // send two.
            if (aEvent.GamePlayMode == GlobalVariables.GamePlayMode.Career)
            {
                pams.Add(new Parameter("level", aEvent.Level));
                // Booster flags are sent as "True"/"False" text rather than numbers.
                pams.Add(new Parameter("booster_happy_time", aEvent.IsBoosterHappyTimeEnabled.ToString()));
                pams.Add(new Parameter("booster_hint_arrows", aEvent.IsBoosterHintArrowsEnabled.ToString()));
                pams.Add(new Parameter("booster_tip_master", aEvent.IsBoosterTipMasterEnabled.ToString()));
                pams.Add(new Parameter("reward_plus_15_sec", aEvent.IsPlus15SecEnabled.ToString()));
            }
            FirebaseAnalytics.LogEvent(aEvent.Name, pams.ToArray());
        }
        catch (Exception ex)
        {
            Debug.LogError(ToString() + ", " + ex.ToString());
        }
    }

    public void SendItemUnlockedEvent(ItemUnlockedEvent aEvent)
    {
        if (aEvent == null)
            return;
        try
        {
            List<Parameter> pams = new List<Parameter>();
            // One parameter in a List, turned into an array in the next call.
            pams.Add(new Parameter("item", aEvent.ItemDescription));
            FirebaseAnalytics.LogEvent(aEvent.Name, pams.ToArray());
        }
        catch (Exception ex)
        {
            Debug.LogError(ToString() + ", " + ex.ToString());
        }
    }
}
