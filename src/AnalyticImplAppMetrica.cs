/*
 * Sends each analytics event type to AppMetrica by copying its fields into a dictionary of named
 * parameters and reporting it under the event's Name. Null events are ignored. Any exception
 * raised while building or reporting is caught and logged, so a failure here does not stop the
 * caller or the other backends that AnalyticsManager calls after this one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AnalyticImplAppMetrica : MonoBehaviour, IAnalyticImplementation
{
    public void SendRealPaymentEvent(RealPaymentEvent aEvent)
    {
        if (aEvent == null)
            return;
        try
        {
            // Keys must be distinct, because Dictionary.Add throws on a repeated key; the catch
            // below would then drop the whole event.
            var ht = new Dictionary<string, object>();
            ht.Add("transaction_id", aEvent.TransactionID);
            ht.Add("currency", aEvent.Currency);
            // Price and purchase order are added as numbers, not text.
            ht.Add("price", aEvent.Price);
            ht.Add("purchase_order", aEvent.CoinPurchaseOrder);
            ht.Add("product_name", aEvent.ProductName);
            AppMetrica.Instance.ReportEvent(aEvent.Name, ht);
        }
        catch (Exception ex)
        {
            // The log line starts with this component's ToString(), which tells apart which
            // backend failed.
            Debug.LogError(ToString() + ", " + ex.ToString());
        }
    }

    public void SendVideoRewardEvent(VideoRewardEvent aEvent)
    {
        if (aEvent == null)
            return;
        try
        {
            var ht = new Dictionary<string, object>();
            // The reward is sent as its member name; for example, Free_Coins becomes the text
            // "Free_Coins".
            ht.Add("reward", aEvent.Reward.ToString());
            ht.Add("coins", aEvent.Coins);
            AppMetrica.Instance.ReportEvent(aEvent.Name, ht);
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
            var ht = new Dictionary<string, object>();
            ht.Add("click", aEvent.Type.ToString());
            AppMetrica.Instance.ReportEvent(aEvent.Name, ht);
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
            var ht = new Dictionary<string, object>();
            // World is added as the enum value itself, not as its name text as in the other two
            // backends; the AppMetrica library decides how it is written.
            ht.Add("world", aEvent.World);
            ht.Add("level", aEvent.Level);
            ht.Add("coins", aEvent.CoinsEarned);
            AppMetrica.Instance.ReportEvent(aEvent.Name, ht);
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
            var ht = new Dictionary<string, object>();
            // ClickType is likewise added as the enum value rather than its name.
            ht.Add("click_type", aEvent.ClickType);
            ht.Add("stars", aEvent.Stars);
            AppMetrica.Instance.ReportEvent(aEvent.Name, ht);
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
            var ht = new Dictionary<string, object>();
            ht.Add("day", aEvent.Day);
            AppMetrica.Instance.ReportEvent(aEvent.Name, ht);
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
            var ht = new Dictionary<string, object>();
            ht.Add("game_mode", aEvent.GamePlayMode.ToString());
            ht.Add("world", aEvent.World.ToString());
            // Career games also carry the level and four booster flags, giving seven parameters;
            // other modes send only game_mode and world.
            if (aEvent.GamePlayMode == GlobalVariables.GamePlayMode.Career)
            {
                ht.Add("level", aEvent.Level);
                // Booster flags are added as booleans here, while the DevToDev and Firebase
                // backends send them as "True"/"False" text.
                ht.Add("booster_happy_time", aEvent.IsBoosterHappyTimeEnabled);
                ht.Add("booster_hint_arrows", aEvent.IsBoosterHintArrowsEnabled);
                ht.Add("booster_tip_master", aEvent.IsBoosterTipMasterEnabled);
                ht.Add("reward_plus_15_sec", aEvent.IsPlus15SecEnabled);
            }
            AppMetrica.Instance.ReportEvent(aEvent.Name, ht);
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
            var ht = new Dictionary<string, object>();
            ht.Add("item", aEvent.ItemDescription);
            AppMetrica.Instance.ReportEvent(aEvent.Name, ht);
        }
        catch (Exception ex)
        {
            Debug.LogError(ToString() + ", " + ex.ToString());
        }
    }
}
