/// <summary>
/// One analytics sender. AnalyticsManager hands each event to every sender on its GameObject.
/// </summary>
public interface IAnalyticImplementation
{
	void SendRealPaymentEvent(RealPaymentEvent aEvent);
	void SendVideoRewardEvent(VideoRewardEvent aEvent);
	void SendButtonClickEvent(ButtonClickEvent aEvent);
	void SendGameOverEvent(GameOverEvent aEvent);
	void SendRateMeClickEvent(RateMeClickEvent aEvent);
	void SendDailyBonusEvent(DailyBonusEvent aEvent);
	void SendGameStartEvent(GameStartEvent aEvent);
	void SendItemUnlockedEvent(ItemUnlockedEvent aEvent);
}
