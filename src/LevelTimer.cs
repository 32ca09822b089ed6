using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level clock. It counts down only while the game is active, not paused and not frozen, shows
/// the seconds left and ends the level at zero. It also runs the time freeze and add time boosters.
/// </summary>
public class LevelTimer : Singleton<LevelTimer>
{
	private const float LEVEL_SECONDS = 90f;
	private const float VIDEO_SECONDS = 15f;
	private const float FREEZE_SECONDS = 10f;
	private const int ADD_TIME_SECONDS = 15;

	public Text txtTime;

	/// <summary>
	/// Set by the goal pop-up's video; the level gets VIDEO_SECONDS more when it starts.
	/// </summary>
	public bool TimeVideoWatched;

	private float m_timeLeft = LEVEL_SECONDS;
	private float m_freezeLeft;
	private bool m_running;
	private bool m_paused;
	private MainGameMenu m_menu;
	private LevelGenerator m_levelGenerator;
	private DataLoader m_dataLoader;

	#region MONOBEHAVIOURS
	private void Awake()
	{
		m_menu = FindObjectOfType<MainGameMenu>();
		m_levelGenerator = Singleton<LevelGenerator>.Instance;
		m_dataLoader = Singleton<DataLoader>.Instance;
	}

	private void Start()
	{
		ShowTime();
	}

	private void Update()
	{
		if (!m_running || m_paused || !m_levelGenerator.gameActive)
		{
			return;
		}

		if (m_levelGenerator.timeFreezeActive)
		{
			m_freezeLeft -= Time.deltaTime;
			if (m_freezeLeft <= 0f)
			{
				EndTimeFreeze();
			}
			return;
		}

		m_timeLeft -= Time.deltaTime;

		if (m_timeLeft <= 0f)
		{
			m_timeLeft = 0f;
			m_running = false;
			ShowTime();
			m_levelGenerator.LevelTimeEnded();
			return;
		}

		ShowTime();
	}
	#endregion

	/// <summary>
	/// Starts the level's time, with the video bonus when it was watched.
	/// </summary>
	internal void StartTimer()
	{
		m_timeLeft = LEVEL_SECONDS + (TimeVideoWatched ? VIDEO_SECONDS : 0f);
		m_running = true;
		ShowTime();
	}

	public void PauseGame()
	{
		m_paused = true;
		m_menu.StopCustomerTimer();
	}

	public void SetGameActive()
	{
		m_paused = false;

		if (!m_levelGenerator.timeFreezeActive)
		{
			m_menu.ContinueCustomerTimer();
		}
	}

	#region BOOSTERS
	/// <summary>
	/// Freezes the level clock and the customer for FREEZE_SECONDS of play, once a level.
	/// </summary>
	public void TimeFreeze()
	{
		if (!m_running || m_levelGenerator.timeFreezeActive || !Pay(m_dataLoader.GameSettings.BOOSTER_TIME_FREEZE_PRICE))
		{
			return;
		}

		m_levelGenerator.timeFreezeActive = true;
		m_freezeLeft = FREEZE_SECONDS;

		m_menu.DisableStopTimeHolder();
		m_menu.StopCustomerTimer();
		m_menu.SetSpeedClockHolder(0f);
		m_menu.PlayIceHolderBG("IceArrival");
		m_menu.PlayIceHolderMainTimer("IceArrival");
		m_menu.PlayIceHolderCustomerTimer("IceArrival");
	}

	private void EndTimeFreeze()
	{
		m_levelGenerator.timeFreezeActive = false;

		m_menu.ContinueCustomerTimer();
		m_menu.SetSpeedClockHolder(1f);
		m_menu.PlayIceHolderBG("IceDeparting");
		m_menu.PlayIceHolderMainTimer("IceDeparting");
		m_menu.PlayIceHolderCustomerTimer("IceDeparting");
	}

	/// <summary>
	/// Adds ADD_TIME_SECONDS to the level clock, once a level.
	/// </summary>
	public void AddTime()
	{
		if (!m_running || !Pay(m_dataLoader.GameSettings.BOOSTER_ADD_TIME_PRICE))
		{
			return;
		}

		m_timeLeft += ADD_TIME_SECONDS;
		ShowTime();

		m_menu.DisableAddTimeHolder();
		m_menu.SetTextAddTimeSecHolder("+" + ADD_TIME_SECONDS);
		m_menu.PlayAddTimeSecHolder("AddTimeSecArrival");
	}

	/// <summary>
	/// Takes the price from the saved coins; too few coins pause the game and open the shop, whose
	/// back button resumes it.
	/// </summary>
	private bool Pay(int price)
	{
		UserProgress progress = m_dataLoader.UserProgress;

		if (progress.Coins < price)
		{
			PauseGame();
			m_dataLoader.MenuManager.ShowPopUp(eMenu.Shop);
			return false;
		}

		StartCoroutine(m_dataLoader.MenuManager.MoneyCounter(-price, m_menu.GetComponentInChildren<UICoinHolderHolder>(true).GetComponentInChildren<Text>()));
		return true;
	}
	#endregion

	private void ShowTime()
	{
		txtTime.text = ((int)System.Math.Ceiling(m_timeLeft)).ToString();
	}
}
