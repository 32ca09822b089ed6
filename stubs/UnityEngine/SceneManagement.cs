// Stand-in for Unity's UnityEngine.SceneManagement: scenes are the builders the host registered
// with Engine.RegisterScene; LoadScene replaces every root not kept by DontDestroyOnLoad.
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	/// <summary>
	/// Scenes carry only a name, and Loaded reports every load as Single to each sceneLoaded
	/// handler, logging any handler's exception and going on.
	/// </summary>
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		internal Scene(string name) { this.name = name; }

		public string name { get; }
	}

	public static class SceneManager
	{
		internal static UnityAction<Scene, LoadSceneMode> s_sceneLoaded;

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded
		{
			add { s_sceneLoaded += value; }
			remove { s_sceneLoaded -= value; }
		}

		public static Scene GetActiveScene() { return new Scene(Engine.s_activeScene); }

		public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }

		internal static void Loaded(Scene scene)
		{
			if (s_sceneLoaded == null) return;
			foreach (UnityAction<Scene, LoadSceneMode> handler in s_sceneLoaded.GetInvocationList())
			{
				try
				{
					handler(scene, LoadSceneMode.Single);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}
	}
}
