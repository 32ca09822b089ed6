// Stand-in for the MiniJSON copy in the VK plugin (com.playGenesis.VkUnityPlugin.MiniJSON.Json;
// MiniJSON is a class there, so `using com.playGenesis.VkUnityPlugin;` brings it in): passes
// through to DALTETEC_MiniJSON.Json (stubs/MiniJSON/), the one implementation.
namespace com.playGenesis.VkUnityPlugin
{
	public static class MiniJSON
	{
		public static class Json
		{
			public static object Deserialize(string json) { return DALTETEC_MiniJSON.Json.Deserialize(json); }

			public static string Serialize(object obj) { return DALTETEC_MiniJSON.Json.Serialize(obj); }
		}
	}
}
