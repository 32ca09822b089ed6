// Stand-in for the MiniJSON copy in Unity IAP (UnityEngine.Purchasing.MiniJSON.Json): passes
// through to DALTETEC_MiniJSON.Json (stubs/MiniJSON/), the one implementation.
namespace UnityEngine.Purchasing.MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json) { return DALTETEC_MiniJSON.Json.Deserialize(json); }

		public static string Serialize(object obj) { return DALTETEC_MiniJSON.Json.Serialize(obj); }
	}
}
