// Stand-in for Unity's UnityEngine.Resources: Load<T>(name) reads Resources/<name>.<any ext>
// beside the running program: text as TextAsset, a ScriptableObject filled from its JSON, a
// Sprite as a blank placeholder; null when there is no such file.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			string file = Find(path);
			if (file == null) return null;
			string name = Path.GetFileName(path);
			Object result = null;
			if (typeof(T) == typeof(TextAsset)) result = new TextAsset(File.ReadAllText(file));
			else if (typeof(ScriptableObject).IsAssignableFrom(typeof(T)))
			{
				var so = ScriptableObject.CreateInstance(typeof(T));
				JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
				result = so;
			}
			else if (typeof(T) == typeof(Sprite)) result = Sprite.Blank(name);
			if (result != null) result.name = name;
			return result as T;
		}

		static string Find(string path)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			foreach (var f in Directory.GetFiles(dir))
			{
				if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) return f;
			}
			return null;
		}
	}
}
