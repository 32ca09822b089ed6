/*
 * Forwards the analytics events to DevToDev. Payments go through its dedicated RealPayment call;
 * every other event goes through CustomEvent with a CustomEventParams built from the event's
 * fields. Each method ignores null events and catches and logs any exception, so reporting
 * failures stay inside this component. Enum values are converted to their member names before
 * being added, and the game-start booster flags are converted to text.
 */
using System;
using UnityEngine;
using DevToDev;

public class AnalyticImplDevToDev : MonoBehaviour, IAnalyticImplementation
{
    /// <summary>
    /// Empty; this backend needs no setup of its own.
    /// </summary>
    void Awake()
    {

    }

    public void SendRealPaymentEvent(RealPaymentEvent aEvent)
    {
        if (aEvent == null)
            return;
        try
        {
            // Only the transaction id, price, product name and currency are passed, so
            // CoinPurchaseOrder is not reported to this backend.
            Analytics.RealPayment(aEvent.TransactionID, aEvent.Price, aEvent.ProductName, aEvent.Currency);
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
            CustomEventParams cep = new CustomEventParams();
            // ToString turns the enum into its member name, so for example Plus_15_Seconds is sent
            // as "Plus_15_Seconds".
            cep.AddParam("reward", aEvent.Reward.ToString());
            cep.AddParam("coins", aEvent.Coins);
            Analytics.CustomEvent(aEvent.Name, cep);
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
            CustomEventParams cep = new CustomEventParams();
            cep.AddParam("click", aEvent.Type.ToString());
            Analytics.CustomEvent(aEvent.Name, cep);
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
            CustomEventParams cep = new CustomEventParams();
            // World is sent as its enum name, while level and coins stay numeric.
            cep.AddParam("world", aEvent.World.ToString());
            cep.AddParam("level", aEvent.Level);
            cep.AddParam("coins", aEvent.CoinsEarned);
            Analytics.CustomEvent(aEvent.Name, cep);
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
            CustomEventParams cep = new CustomEventParams();
            // The click type goes as its member name, for example "NoThanks"; stars stay numeric.
            cep.AddParam("click_type", aEvent.ClickType.ToString());
            cep.AddParam("stars", aEvent.Stars);
            Analytics.CustomEvent(aEvent.Name, cep);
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
            CustomEventParams cep = new CustomEventParams();
            cep.AddParam("day", aEvent.Day);
            Analytics.CustomEvent(aEvent.Name, cep);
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
            CustomEventParams cep = new CustomEventParams();
            cep.AddParam("game_mode", aEvent.GamePlayMode.ToString());
            cep.AddParam("world", aEvent.World.ToString());
            // Level and booster flags are added only for Career mode, matching the other two
            // backends, so non-career starts carry two parameters.
            if (aEvent.GamePlayMode == GlobalVariables.GamePlayMode.Career)
            {
                cep.AddParam("level", aEvent.Level);
                // Booleans become "True" or "False", the output of bool.ToString.
                cep.AddParam("booster_happy_time", aEvent.IsBoosterHappyTimeEnabled.ToString());
                cep.AddParam("booster_hint_arrows", aEvent.IsBoosterHintArrowsEnabled.ToString());
                cep.AddParam("booster_tip_master", aEvent.IsBoosterTipMasterEnabled.ToString());
                cep.AddParam("reward_plus_15_sec", aEvent.IsPlus15SecEnabled.ToString());
            }
            Analytics.CustomEvent(aEvent.Name, cep);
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
            CustomEventParams cep = new CustomEventParams();
            // Sent as given; no check is made on the description text before adding it.
            cep.AddParam("item", aEvent.ItemDescription);
            Analytics.CustomEvent(aEvent.Name, cep);
        }
        catch (Exception ex)
        {
            Debug.LogError(ToString() + ", " + ex.ToString());
        }
    }
}
