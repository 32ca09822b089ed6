// The host's side of the device: starts the game as Unity would (Splash, then MainScene), delivers
// taps and typed commands, runs frames and prints the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
	public class Host
	{
		static CultureInfo s_culture;
		string m_clickError;

		public string PrefsPath { get; private set; }
		public string Scene { get { return SceneManager.GetActiveScene().name; } }

		/// <summary>
		/// language "ru"/"en" sets the UI culture (null keeps the process's); prefsPath null gives a
		/// fresh temp file. Returns once MainScene's main menu shows.
		/// </summary>
		public static Host Start(string prefsPath = null, string language = null)
		{
			s_culture = s_culture ?? CultureInfo.CurrentUICulture;
			CultureInfo.CurrentUICulture = language == null ? s_culture : new CultureInfo(language);
			var host = new Host { PrefsPath = prefsPath ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json") };
			Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS_PATH", host.PrefsPath);
			Engine.Reset();
			ResetGameStatics();
			Scenes.Register();
			SceneManager.LoadScene("Splash");
			Engine.Step(Engine.FrameTime);
			SceneManager.LoadScene("MainScene");
			for (int i = 0; i < 100 && host.Find<Animator>("MainMenu")?.GetBool("IsOpen") != true; i++) Engine.Step(Engine.FrameTime);
			return host;
		}

		static List<FieldInfo> s_unsetStatics;

		/// <summary>
		/// A new start of the app: the game's static fields that a fresh process leaves unset
		/// (InAppManager's store and its extensions) are unset again.
		/// </summary>
		static void ResetGameStatics()
		{
			if (s_unsetStatics == null)
			{
				s_unsetStatics = new List<FieldInfo>();
				foreach (Type type in typeof(DataLoader).Assembly.GetTypes())
					if (!type.ContainsGenericParameters)
						foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							if (!field.IsLiteral && !field.IsInitOnly && field.GetValue(null) == null) s_unsetStatics.Add(field);
			}
			foreach (FieldInfo field in s_unsetStatics) field.SetValue(null, null);
		}

		/// <summary>One command line; returns what it printed.</summary>
		public string Execute(string line)
		{
			string[] parts = line.Trim().Split(new[] { ' ' }, 2);
			string arg = parts.Length > 1 ? parts[1].Trim() : "";
			float seconds;
			switch (parts[0])
			{
				case "":
					return "";
				case "click":
					return Click(arg) ? "" : m_clickError + "\n";
				case "wait":
					if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) return "wait needs seconds\n";
					Wait(seconds);
					return "";
				case "show":
					return Show(arg == "" ? null : arg);
				case "network":
					Application.internetReachability = arg == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
					return "";
				case "gui":
					Engine.PressGui(arg);
					Engine.Step(Engine.FrameTime);
					return "";
				case "type":
					Type(arg);
					Engine.Step(Engine.FrameTime);
					return "";
				default:
					return "unknown command: " + parts[0] + "\n";
			}
		}

		/// <summary>Taps the first active, interactable Button that path names (see Matches), then runs a frame.</summary>
		public bool Click(string path)
		{
			Button locked = null;
			foreach (var go in Walk(true))
			{
				var button = go.GetComponent<Button>();
				if (button == null || !button.enabled || !Matches(go, path)) continue;
				if (!Interactable(button))
				{
					locked = locked ?? button;
					continue;
				}
				try
				{
					button.onClick.Invoke();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
				Engine.Step(Engine.FrameTime);
				return true;
			}
			m_clickError = locked != null ? Path(locked.gameObject) + " is locked" : "no button at " + path;
			return false;
		}

		public void Wait(float seconds)
		{
			Engine.Run(seconds);
		}

		/// <summary>
		/// No path: the scene's name, then each active Text ("path: text") and Button ("path [button]"
		/// or "[locked]"), then what the immediate-mode GUI drew. A path: that object's subtree with
		/// texts, buttons, images and animator states.
		/// </summary>
		public string Show(string path = null)
		{
			var s = new StringBuilder();
			if (path == null)
			{
				s.AppendLine(Scene);
				foreach (var go in Walk(true))
				{
					var button = go.GetComponent<Button>();
					if (button != null && button.enabled) s.AppendLine(Path(go) + (Interactable(button) ? " [button]" : " [locked]"));
					var text = go.GetComponent<Text>();
					if (text != null && text.enabled && text.text != "") s.AppendLine(Path(go) + ": " + OneLine(text.text));
				}
				foreach (var line in Engine.GuiLines) s.AppendLine("gui: " + line);
				return s.ToString();
			}
			var found = Object(path, true) ?? Object(path, false);
			if (found == null) return "no object at " + path + "\n";
			Describe(found, 0, s);
			return s.ToString();
		}

		/// <summary>The first T on an active object (whose path ends with path, when given).</summary>
		public T Find<T>(string path = null) where T : Component
		{
			foreach (var go in Walk(true))
			{
				var c = go.GetComponent<T>();
				if (c != null && (path == null || Matches(go, path))) return c;
			}
			return null;
		}

		#region SCREEN
		static void Describe(GameObject go, int depth, StringBuilder s)
		{
			s.Append(' ', depth * 2).Append(go.name);
			if (!go.activeSelf) s.Append(" (off)");
			var button = go.GetComponent<Button>();
			if (button != null) s.Append(Interactable(button) ? " [button]" : " [locked]");
			var text = go.GetComponent<Text>();
			if (text != null) s.Append(" \"").Append(OneLine(text.text)).Append('"');
			var image = go.GetComponent<Image>();
			if (image != null && image.sprite != null) s.Append(" image=").Append(image.sprite.name);
			if (image != null && !image.enabled) s.Append(" (hidden)");
			var animator = go.GetComponent<Animator>();
			if (animator != null && animator.CurrentState != null) s.Append(" anim=").Append(animator.CurrentState);
			if (animator != null) foreach (var b in animator.Bools) s.Append(' ').Append(b.Key).Append('=').Append(b.Value ? "true" : "false");
			s.AppendLine();
			for (int i = 0; i < go.transform.childCount; i++) Describe(go.transform.GetChild(i).gameObject, depth + 1, s);
		}

		/// <summary>As Unity's Selectable.IsInteractable: the button's own flag and every CanvasGroup above it.</summary>
		static bool Interactable(Button button)
		{
			if (!button.interactable) return false;
			for (var t = button.transform; t != null; t = t.parent)
			{
				var group = t.GetComponent<CanvasGroup>();
				if (group != null && group.enabled && !group.interactable) return false;
			}
			return true;
		}

		static string OneLine(string text)
		{
			return text.Replace("\r", "").Replace("\n", " ");
		}

		/// <summary>The typed line "LABEL TEXT": LABEL is a field's label as the GUI drew it ("label: text"), else the first word.</summary>
		static void Type(string arg)
		{
			foreach (var line in Engine.GuiLines)
			{
				int colon = line.IndexOf(": ", StringComparison.Ordinal);
				string label = colon > 0 ? line.Substring(0, colon) : null;
				if (label != null && arg.StartsWith(label, StringComparison.Ordinal))
				{
					Engine.TypeGui(label, arg.Substring(label.Length).TrimStart(':', ' '));
					return;
				}
			}
			string[] parts = arg.Split(new[] { ' ' }, 2);
			Engine.TypeGui(parts[0], parts.Length > 1 ? parts[1] : "");
		}
		#endregion

		#region HIERARCHY
		/// <summary>The objects under the active roots (the loaded scene's and the kept ones), depth first; inactive ones too unless activeOnly.</summary>
		static IEnumerable<GameObject> Walk(bool activeOnly)
		{
			var stack = new Stack<GameObject>();
			var roots = Engine.Roots();
			for (int i = roots.Count - 1; i >= 0; i--) stack.Push(roots[i]);
			while (stack.Count > 0)
			{
				var go = stack.Pop();
				if (activeOnly && !go.activeSelf) continue;
				yield return go;
				for (int i = go.transform.childCount - 1; i >= 0; i--) stack.Push(go.transform.GetChild(i).gameObject);
			}
		}

		static GameObject Object(string path, bool activeOnly)
		{
			foreach (var go in Walk(activeOnly)) if (Matches(go, path)) return go;
			return null;
		}

		/// <summary>path's last name is the object's, the names before it are ancestors' in order (others may lie between).</summary>
		static bool Matches(GameObject go, string path)
		{
			string[] names = path.Split('/');
			if (go.name != names[names.Length - 1]) return false;
			var t = go.transform.parent;
			for (int i = names.Length - 2; i >= 0; i--, t = t.parent)
			{
				while (t != null && t.name != names[i]) t = t.parent;
				if (t == null) return false;
			}
			return true;
		}

		static string Path(GameObject go)
		{
			var parent = go.transform.parent;
			return parent == null ? go.name : Path(parent.gameObject) + "/" + go.name;
		}
		#endregion
	}
}
