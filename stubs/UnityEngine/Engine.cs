// Not Unity API: the host's hooks into the engine stand-in (frames, scenes, reset, prefabs,
// immediate-mode GUI input) and the object registry that runs the lifecycle the way Unity does.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		public static float FrameTime = 0.05f;

		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static readonly List<GameObject> s_pending = new List<GameObject>();
		static readonly List<Object> s_destroyQueue = new List<Object>();
		static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		internal static int s_buildDepth;
		static bool s_inFrame, s_loading;
		static string s_pendingScene;
		internal static string s_activeScene = "";
		// The thread that started the app; Unity's object API runs on it alone.
		internal static System.Threading.Thread s_mainThread;

		public static void RegisterScene(string name, Action build) { s_scenes[name] = build; }

		// A prefab: an object outside every scene (no lifecycle, not found, kept across loads) that
		// Instantiate copies into the scene. Children are added with SetParent as usual.
		public static GameObject Prefab(string name)
		{
			var go = new GameObject(name);
			go.m_asset = true;
			return go;
		}

		public static void Step(float dt)
		{
			s_inFrame = true;
			try
			{
				Time.Advance(dt);
				foreach (var mb in s_behaviours.ToArray())
				{
					if (mb.m_on && !mb.m_started && !mb.m_destroyed)
					{
						mb.m_started = true;
						mb.Send("Start");
					}
				}
				foreach (var mb in s_behaviours.ToArray())
				{
					if (mb.m_on && mb.m_started && !mb.m_destroyed && mb.Has("Update")) mb.Send("Update");
				}
				foreach (var mb in s_behaviours.ToArray())
				{
					if (mb.m_coroutines.Count > 0 && !mb.m_destroyed) mb.RunCoroutines();
				}
				GUI.BeginPass();
				foreach (var mb in s_behaviours.ToArray())
				{
					if (mb.m_on && !mb.m_destroyed && mb.Has("OnGUI")) mb.Send("OnGUI");
				}
				GUI.EndPass();
				FlushDestroys();
			}
			finally
			{
				s_inFrame = false;
			}
			LoadPending();
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
			for (int i = 0; i < frames; i++) Step(FrameTime);
		}

		// Not Unity API beyond the message itself: tells every enabled behaviour the app gained or
		// lost focus (OnApplicationFocus).
		public static void Focus(bool focus)
		{
			foreach (var mb in s_behaviours.ToArray())
			{
				if (mb.m_on && !mb.m_destroyed) mb.Send("OnApplicationFocus", focus);
			}
		}

		public static void Reset()
		{
			s_mainThread = System.Threading.Thread.CurrentThread;
			s_pendingScene = null;
			s_buildDepth = 0;
			s_inFrame = s_loading = false;
			s_pending.Clear();
			foreach (var go in s_objects.ToArray())
			{
				if (!go.m_destroyed && go.transform.parent == null) DestroyNow(go);
			}
			FlushDestroys();
			s_objects.Clear();
			s_behaviours.Clear();
			s_activeScene = "";
			SceneManager.s_sceneLoaded = null;
			Time.Reset();
			Screen.width = 1920;
			Screen.height = 1080;
			PlayerPrefs.Load();
			Application.LastOpenedURL = null;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			GUI.Clear();
		}

		public static List<GameObject> Roots()
		{
			var list = new List<GameObject>();
			foreach (var go in s_objects)
			{
				if (!go.m_destroyed && !go.m_asset && go.m_activeSelf && go.transform.parent == null) list.Add(go);
			}
			return list;
		}

		public static void PressGui(string label) { GUI.s_presses.Add(label); }

		public static void TypeGui(string label, string text) { GUI.s_typed[GUI.Key(label)] = text; }

		public static List<string> GuiLines { get { return GUI.s_lines; } }

		#region registry and lifecycle

		internal static void Register(GameObject go)
		{
			s_objects.Add(go);
			if (s_buildDepth > 0) s_pending.Add(go);
		}

		internal static void Added(GameObject go, Component c)
		{
			if (c is MonoBehaviour mb) s_behaviours.Add(mb);
			if (s_buildDepth > 0)
			{
				if (!s_pending.Contains(go)) s_pending.Add(go);
			}
			else Sync(go, false);
		}

		internal static void Changed(GameObject go, bool recurse = true)
		{
			if (s_buildDepth > 0) Pend(go, recurse);
			else Sync(go, recurse);
		}

		static void Pend(GameObject go, bool recurse)
		{
			if (!s_pending.Contains(go)) s_pending.Add(go);
			if (recurse) foreach (var t in go.transform.m_children) Pend(t.gameObject, true);
		}

		static void Sync(GameObject go, bool recurse)
		{
			if (go.m_destroyed) return;
			foreach (var c in go.m_components.ToArray())
			{
				if (c is MonoBehaviour mb) Sync(mb);
			}
			if (recurse) foreach (var t in go.transform.m_children.ToArray()) Sync(t.gameObject, true);
		}

		static void Sync(MonoBehaviour mb)
		{
			if (mb.m_destroyed) return;
			var go = mb.gameObject;
			if (!mb.m_awoken && go.activeInHierarchy)
			{
				mb.m_awoken = true;
				mb.Send("Awake");
			}
			bool on = !mb.m_destroyed && go.activeInHierarchy && mb.enabled;
			if (on && !mb.m_on)
			{
				mb.m_on = true;
				mb.Send("OnEnable");
			}
			else if (!on && mb.m_on)
			{
				mb.m_on = false;
				mb.Send("OnDisable");
			}
			if (!go.activeInHierarchy) mb.StopAllCoroutines();
		}

		// Awake/OnEnable for what was created or changed while a scene was built or a copy made.
		internal static void ProcessPending()
		{
			if (s_buildDepth > 0) return;
			var list = s_pending.ToArray();
			s_pending.Clear();
			foreach (var go in list) Sync(go, false);
		}

		internal static IEnumerable<Component> LiveComponents()
		{
			foreach (var go in s_objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (var c in go.m_components) yield return c;
			}
		}

		internal static void Destroy(Object obj)
		{
			if (s_inFrame || s_loading || s_buildDepth > 0)
			{
				if (!s_destroyQueue.Contains(obj)) s_destroyQueue.Add(obj);
			}
			else DestroyNow(obj);
		}

		static void FlushDestroys()
		{
			while (s_destroyQueue.Count > 0)
			{
				var list = s_destroyQueue.ToArray();
				s_destroyQueue.Clear();
				foreach (var o in list) DestroyNow(o);
			}
			s_objects.RemoveAll(o => o.m_destroyed);
			s_behaviours.RemoveAll(b => b.m_destroyed);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed) return;
			var go = obj as GameObject;
			var comp = obj as Component;
			if (comp is Transform) go = comp.gameObject;
			if (go != null)
			{
				var all = new List<GameObject>();
				Subtree(go, all);
				foreach (var g in all) foreach (var c in g.m_components.ToArray()) Ending(c);
				foreach (var g in all)
				{
					foreach (var c in g.m_components) c.m_destroyed = true;
					g.m_destroyed = true;
				}
				var p = go.transform.m_parent;
				if (p != null) p.m_children.Remove(go.transform);
			}
			else if (comp != null)
			{
				Ending(comp);
				comp.m_destroyed = true;
				comp.gameObject.m_components.Remove(comp);
			}
			else obj.m_destroyed = true;
		}

		static void Ending(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb == null || mb.m_destroyed) return;
			if (mb.m_on)
			{
				mb.m_on = false;
				mb.Send("OnDisable");
			}
			mb.StopAllCoroutines();
			if (mb.m_awoken) mb.Send("OnDestroy");
		}

		static void Subtree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (var t in go.transform.m_children) Subtree(t.gameObject, list);
		}

		#endregion

		#region scenes

		internal static void LoadScene(string name)
		{
			if (!s_scenes.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			s_pendingScene = name;
			if (!s_inFrame && !s_loading && s_buildDepth == 0) LoadPending();
		}

		static void LoadPending()
		{
			while (s_pendingScene != null)
			{
				string name = s_pendingScene;
				s_pendingScene = null;
				s_loading = true;
				try
				{
					foreach (var go in s_objects.ToArray())
					{
						if (!go.m_destroyed && !go.m_keep && !go.m_asset && go.transform.parent == null) DestroyNow(go);
					}
					FlushDestroys();
					s_activeScene = name;
					s_buildDepth++;
					try
					{
						s_scenes[name]();
					}
					finally
					{
						s_buildDepth--;
					}
					ProcessPending();
					SceneManager.Loaded(new Scene(name));
					FlushDestroys();
				}
				finally
				{
					s_loading = false;
				}
			}
		}

		#endregion
	}
}
