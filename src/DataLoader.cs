/*
 * A persistent singleton that gives lazy, cached access to game-wide data: the target app store,
 * the scene's MenuManager, two configuration assets from Resources, saved user progress and the
 * build version string. Each property loads on first read and reuses the cached value afterwards.
 * Awake also spawns the debug console prefab, which is destroyed together with this object.
 * SaveUserProgress writes progress back under the same key the UserProgress getter loads from.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;

public class DataLoader : Singleton<DataLoader> 
{
	public GameObject ConsoleGUIPrefab;

	private GameObject m_console = null;

	private AppStore m_appStore = AppStore.NotSpecified;
	/// <summary>
	/// On iPhone the result is always AppleAppStore. Elsewhere, the store resource text is parsed
	/// once as an AppStore enum name, and Enum.Parse throws if the text matches no name. A missing
	/// asset returns NotSpecified without caching, so later reads try again.
	/// </summary>
	public AppStore AppStore
	{ 
		get
		{
            if (Application.platform == RuntimePlatform.IPhonePlayer)
                m_appStore = AppStore.AppleAppStore;
			else if(m_appStore == AppStore.NotSpecified)
			{
				TextAsset textAsset = Resources.Load<TextAsset>(NAMES.PREFAB_APP_STORE);
				if(textAsset == null)
					return AppStore.NotSpecified;

				m_appStore = (AppStore)Enum.Parse(typeof(AppStore), textAsset.text);
			}
			return m_appStore;
		}
    }

	private MenuManager m_menuManager = null;

	public MenuManager MenuManager {
		get
		{
			// UnityEngine.Object equality treats a destroyed manager as null. After a scene change
			// the manager is therefore looked up again and its stack is reset once per new
			// instance.
			if(m_menuManager == null)
			{
				m_menuManager = FindObjectOfType<MenuManager>();
				m_menuManager.ResetStack();
			}
			return m_menuManager;
		}
	}

	private GarlevanData m_garlevanData;
	public GarlevanData GarlevanData
	{ 
		get
		{ return m_garlevanData ?? (m_garlevanData = Resources.Load<GarlevanData>(NAMES.PREFAB_GARLEVAN_DATA)); }
	}

	private GameSettings m_gameSettings;
	public GameSettings GameSettings
	{ 
		get
		{ return m_gameSettings ?? (m_gameSettings = Resources.Load<GameSettings>(NAMES.PREFAB_GAME_SETTINGS)); }
	}

	private UserProgress m_userProgress = null;
	public UserProgress UserProgress
	{ 
		get
		{
			// First read loads the saved progress. Empty lists are seeded with three worlds and
			// six in-app counters, but these defaults are persisted only when SaveUserProgress is
			// called.
			if(m_userProgress == null)
			{
				m_userProgress = UserProfileUtils.Load<UserProgress>(NAMES.KEY_USER_PROGRESS);

				if(m_userProgress.Worlds.Count == 0)
				{
					m_userProgress.Worlds.Add(new GameWorld () { World = eWorldType.WORLD_1 });
					m_userProgress.Worlds.Add(new GameWorld () { World = eWorldType.WORLD_2 });
					m_userProgress.Worlds.Add(new GameWorld () { World = eWorldType.WORLD_3 });
				}
				if(m_userProgress.InAppCounters.Count == 0)
				{
					m_userProgress.InAppCounters.Add(new UserProgress.InAppCounter(){InAppType = eInAppType.Coins_01});
					m_userProgress.InAppCounters.Add(new UserProgress.InAppCounter(){InAppType = eInAppType.Coins_02});
					m_userProgress.InAppCounters.Add(new UserProgress.InAppCounter(){InAppType = eInAppType.Coins_03});
					m_userProgress.InAppCounters.Add(new UserProgress.InAppCounter(){InAppType = eInAppType.Coins_04});
					m_userProgress.InAppCounters.Add(new UserProgress.InAppCounter(){InAppType = eInAppType.RemoveAds});
					m_userProgress.InAppCounters.Add(new UserProgress.InAppCounter(){InAppType = eInAppType.DoubleCoins});
				}
            }
			return m_userProgress;
		}
		set
		{ m_userProgress = value; }
	}

	private string m_version = null;
	public string Version
	{ 
		get
		{
			if(m_version == null)
			{
				TextAsset data = Resources.Load<TextAsset>(NAMES.PREFAB_GAME_VERSION);
				// A missing version asset yields an empty string and is not cached, so the load is
				// retried on the next read.
				if(data == null)
					return string.Empty;

				string ver = JsonUtility.FromJson<BuildVersion>(data.text).ToString();
                m_version = "ver." + ver; 
			}
			return m_version.ToString ();
		}
	}

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
        if (m_console == null && ConsoleGUIPrefab != null)
        {
            m_console = Instantiate(ConsoleGUIPrefab);
        }    
    }

	protected override void OnDestroy()
	{
		if (m_console != null)
		{
			Destroy(m_console);
            m_console = null;
		}
		// Dropping the cached progress forces the next read to reload it from storage.
		m_userProgress = null;
        base.OnDestroy();
    }

	public void SaveUserProgress(UserProgress progress = null)
	{
		// A null argument saves the cached progress, loading and seeding it first if it was never
		// read.
		UserProfileUtils.Save (progress == null ? UserProgress : progress, NAMES.KEY_USER_PROGRESS);
	}
}
