// Stand-in for Unity IAP's UnityEngine.Purchasing.Security.GooglePlayReceipt: the game names the
// type only (a field and an "as" cast), so it has no members.
namespace UnityEngine.Purchasing.Security
{
	public class GooglePlayReceipt
	{
	}
}
