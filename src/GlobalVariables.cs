/*
 * Holds session-wide game state that survives scene loads: the selected mode, scene, level and
 * world, and whether the daily reward was shown. World and star queries read the UserProgress
 * taken from DataLoader in Start, so they need Start to have run first. ChangeStarsOnWorld records
 * a level result, opens the next level and saves the progress.
 */
using System.Linq;
using UnityEngine;

public class GlobalVariables : Singleton<GlobalVariables> {
	public enum GamePlayMode
	{
		ChefChampionship,
		Career,
		TimeAttack
	}

	public string SceneToLoad { get; set; }
	
	public int CurrentLevel { get; set; }
	public GamePlayMode GameplayMode { get; set; }
	int m_worldSelectedIndex = 0;
	/// <summary>
	/// Wraps around: past the last world goes to 0, and below 0 goes to the last world.
	/// </summary>
	public int WorldSelectedIndex {
		get {
			return m_worldSelectedIndex;
		}
		set {
			m_worldSelectedIndex = value;
			if (m_worldSelectedIndex >= m_userProgress.Worlds.Count)
			{
				m_worldSelectedIndex = 0;
			}
			if (m_worldSelectedIndex < 0)
			{
				m_worldSelectedIndex = m_userProgress.Worlds.Count - 1;
			}
		}
	}
	public GameWorld WorldSelected {
		get {
			return m_userProgress.Worlds[WorldSelectedIndex];
		}
	}
	public int CurrentAllStars {
		get {
			return m_userProgress.GetAllStars();
		}
	}
	[System.NonSerialized]internal int MainMenuNumbersOfStarts = 0;
	[System.NonSerialized]public bool DailyRewardIsShown = false;

	UserProgress m_userProgress;
	DataLoader m_dataLoader;
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		m_dataLoader = Singleton<DataLoader>.Instance;

		GameplayMode = GamePlayMode.Career;
		SceneToLoad = "MainScene";
		CurrentLevel = 1;
	}
	void Start() {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		m_userProgress = m_dataLoader.UserProgress;
	}

	public void ChangeStarsOnWorld(int newStars)
	{
		// CurrentLevel is 1-based, so level 1 is element 0 and element CurrentLevel is the next
		// level.
		GameLevel currentLevel = WorldSelected.Levels[CurrentLevel - 1];
		// Stars only go up; replaying with fewer stars keeps the best result.
		if (currentLevel.Stars < newStars)
		{
			currentLevel.Stars = newStars;
		}
		currentLevel.State = eLevelState.PASSED;

		// Изменение статуса следующего уровня на игровой - доступен
		if (CurrentLevel < 60)
		{
			// Only a locked next level is opened; one already opened or passed keeps its state.
			GameLevel nextLevel = WorldSelected.Levels[CurrentLevel];
			if (nextLevel.State == eLevelState.LOCKED)
			{
				nextLevel.State = eLevelState.OPENED;
			}
		}
		// сохранить в файл
		m_dataLoader.SaveUserProgress(m_userProgress);
	}
	public bool WorldIsOpen(eWorldType world)
	{
		if (world == eWorldType.WORLD_2) {
			// Open once the stars reach the setting's value, as WorldHolder shows the card.
			return CurrentAllStars >= m_dataLoader.GameSettings.MAX_STARS_TO_OPEN_WORLD_2;
		} else if (world == eWorldType.WORLD_3) {
			return CurrentAllStars >= m_dataLoader.GameSettings.MAX_STARS_TO_OPEN_WORLD_3;
		} else return true;
	}
	/// <summary>
	/// Returns the star total of the first world whose type matches.
	/// </summary>
	public int GetWorldStars(eWorldType world) {
		var gameWorld = m_userProgress.Worlds.Where(x=>x.World == world).FirstOrDefault();
		return gameWorld.GetStars();
	}
}
