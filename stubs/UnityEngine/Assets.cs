// Stand-in for Unity's asset types: Sprite (blank placeholders named for what they show),
// Texture2D, TextAsset and ScriptableObject. Nothing is drawn or played.
using System;

namespace UnityEngine
{
	public class Texture2D : Object
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		public int width { get; private set; }
		public int height { get; private set; }
	}

	public sealed class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { name = texture == null ? "" : texture.name, texture = texture };
		}

		public Texture2D texture { get; private set; }

		// Stand-in only: placeholder art named for what it is.
		public static Sprite Blank(string name)
		{
			return new Sprite { name = name };
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }

		public string text { get; private set; }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
	}
}
