/// <summary>
/// The products sold in the shop; the gamesettings resource names them.
/// </summary>
public enum eInAppType
{
	Coins_01,
	Coins_02,
	Coins_03,
	Coins_04,
	RemoveAds,
	DoubleCoins
}
