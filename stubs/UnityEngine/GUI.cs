// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUILayoutOption): each OnGUI
// pass records what it drew in Engine.GuiLines; Engine.PressGui/TypeGui feed the next pass.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyle
	{
	}

	public sealed class GUILayoutOption
	{
	}

	public static class GUI
	{
		internal static readonly List<string> s_presses = new List<string>();
		internal static readonly Dictionary<string, string> s_typed = new Dictionary<string, string>();
		internal static List<string> s_lines = new List<string>();
		static List<string> s_drawing;
		static string s_lastLabel;

		internal static void BeginPass()
		{
			s_drawing = new List<string>();
			s_lastLabel = null;
		}

		internal static void EndPass()
		{
			s_lines = s_drawing;
			s_drawing = null;
			s_presses.Clear();
			s_typed.Clear();
		}

		internal static void Clear()
		{
			s_presses.Clear();
			s_typed.Clear();
			s_lines = new List<string>();
		}

		// "Product: ", "Product:" and "Product" name the same field.
		internal static string Key(string label) { return label.Trim().TrimEnd(':').Trim(); }

		static void Draw(string line) { s_drawing?.Add(line); }

		internal static void Label(string text)
		{
			Draw(text);
			s_lastLabel = text;
		}

		internal static bool Button(string text)
		{
			Draw("[" + text + "]");
			s_lastLabel = null;
			return s_presses.Remove(text);
		}

		internal static string TextField(string text)
		{
			string label = s_lastLabel ?? "";
			string typed;
			if (s_lastLabel != null && s_typed.TryGetValue(Key(label), out typed)) text = typed;
			if (s_drawing != null && s_lastLabel != null && s_drawing.Count > 0 && s_drawing[s_drawing.Count - 1] == label) s_drawing.RemoveAt(s_drawing.Count - 1);
			Draw(Key(label) + ": " + text);
			s_lastLabel = null;
			return text;
		}

	}

	public static class GUILayout
	{
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Button(text); }

		public static void Label(string text, params GUILayoutOption[] options) { GUI.Label(text); }

		public static string TextField(string text, params GUILayoutOption[] options) { return GUI.TextField(text); }

		public static void Space(float pixels) { }
	}
}
