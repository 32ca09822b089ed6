// Stand-in for Unity's UnityEngine.PlayerPrefs: string values kept in one JSON file whose path
// env UNITY_PLAYERPREFS_PATH names (default playerprefs.json in the current directory).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_values;

		static string FilePath
		{
			get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS_PATH") ?? "playerprefs.json"; }
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (s_values == null) Load();
				return s_values;
			}
		}

		internal static void Load()
		{
			string path = FilePath;
			s_values = File.Exists(path) && new FileInfo(path).Length > 0
				? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
				: new Dictionary<string, string>();
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static string GetString(string key, string defaultValue = "")
		{
			string v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetString(string key, string value) { Values[key] = value; }

		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
	}
}
