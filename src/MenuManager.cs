using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Owns the menus under it in a scene: screens replace one another on a stack, pop-ups open over
/// them on a stack of their own. Opening the loading menu loads GlobalVariables.SceneToLoad.
/// </summary>
public class MenuManager : MonoBehaviour
{
	private const float LOADING_TIME = 1.5f;
	private const float MONEY_COUNT_TIME = 1f;
	private const int RATE_POPUP_START = 3;

	private Menu[] m_menus = new Menu[0];
	private readonly List<Menu> m_menuStack = new List<Menu>();
	private readonly List<Menu> m_popUpStack = new List<Menu>();

	#region MONOBEHAVIOURS
	/// <summary>
	/// Runs after every menu's Awake, so Init can use what Awake found. The first screen is Main
	/// where it exists (MainScene), MainGame otherwise (GamePlay).
	/// </summary>
	private void Start()
	{
		m_menus = GetComponentsInChildren<Menu>(true);

		for (int i = 0; i < m_menus.Length; i++)
		{
			m_menus[i].Init(this);
		}

		RefreshCoins();

		Menu main = GetMenu(eMenu.Main);

		if (main == null)
		{
			ShowMenu(eMenu.MainGame);
			return;
		}

		// The shared show count is still 0 only when the main menu first shows in this start.
		bool firstShow = main.NumberOfStarts == 0;

		ShowMenu(eMenu.Main);

		if (firstShow)
		{
			CountAppStart();
		}
	}
	#endregion

	#region MENUS
	internal void ResetStack()
	{
		m_popUpStack.Clear();
	}

	/// <summary>
	/// Hides the current screen and shows the requested one on top of it.
	/// </summary>
	internal void ShowMenu(eMenu menuType)
	{
		if (m_menuStack.Count > 0)
		{
			m_menuStack[m_menuStack.Count - 1].Hide(false);
		}

		Menu menu = GetMenu(menuType);

		m_menuStack.Remove(menu);
		m_menuStack.Add(menu);

		menu.Show();
	}

	/// <summary>
	/// Hides the screen and shows again the one it was opened from.
	/// </summary>
	internal void CloseMenu(eMenu menuType)
	{
		Menu menu = GetMenu(menuType);

		m_menuStack.Remove(menu);
		menu.Hide(false);

		if (m_menuStack.Count > 0)
		{
			m_menuStack[m_menuStack.Count - 1].Show();
		}
	}

	internal void StartWorldChooser()
	{
		ShowMenu(eMenu.WorldChooser);
		SetArrivingStateOfWorldChooser();
	}

	internal void SetArrivingStateOfWorldChooser()
	{
		((WorldChooserMenu)GetMenu(eMenu.WorldChooser)).PlayAnim("WorldChooserArriving");
	}
	#endregion

	#region POPUPS
	/// <summary>
	/// Opens the pop-up over the current screen; the loading menu also loads the scene
	/// GlobalVariables.SceneToLoad names once its animation has played.
	/// </summary>
	internal void ShowPopUp(eMenu menuType)
	{
		Menu menu = PushPopUp(menuType);

		if (menuType == eMenu.LoadingMenu)
		{
			((LoadingMenu)menu).Show("LoadingArriving");
			StartCoroutine(LoadSceneAfterLoading());
		}
		else
		{
			menu.Show();
		}
	}

	internal void ShowPopUpMessage(string title, string message, Action callback = null)
	{
		((MessagePopup)PushPopUp(eMenu.MessagePopup)).Show(title, message, callback);
	}

	internal void ClosePopUp(eMenu menuType)
	{
		ClosePopUp(GetMenu(menuType));
	}

	internal void ClosePopUp(Menu menu)
	{
		m_popUpStack.Remove(menu);
		menu.Hide(true);
	}

	internal void CloseUnlockedPopUpAndStartGoalPopUp()
	{
		ClosePopUp(eMenu.UnlockedPopup);
		ShowPopUp(eMenu.GoalPopup);
	}

	private Menu PushPopUp(eMenu menuType)
	{
		Menu menu = GetMenu(menuType);

		m_popUpStack.Remove(menu);
		m_popUpStack.Add(menu);

		return menu;
	}

	private IEnumerator LoadSceneAfterLoading()
	{
		yield return new WaitForSeconds(LOADING_TIME);

		SceneManager.LoadScene(Singleton<GlobalVariables>.Instance.SceneToLoad);
	}
	#endregion

	#region LEVELS
	/// <summary>
	/// level is 1-based, as GlobalVariables.CurrentLevel.
	/// </summary>
	internal void LoadLevel(int level)
	{
		GlobalVariables globalVars = Singleton<GlobalVariables>.Instance;

		globalVars.CurrentLevel = level;
		globalVars.SceneToLoad = "GamePlay";

		ShowPopUp(eMenu.LoadingMenu);
	}
	#endregion

	#region COINS
	/// <summary>
	/// Every menu shows the saved total, through RefreshCoins or, where a menu shows coins passed
	/// in (the goal pop-up), through UpdateCoins.
	/// </summary>
	internal void RefreshCoins()
	{
		int coins = Singleton<DataLoader>.Instance.UserProgress.Coins;

		for (int i = 0; i < m_menus.Length; i++)
		{
			m_menus[i].RefreshCoins();
			m_menus[i].UpdateCoins(coins);
		}
	}

	/// <summary>
	/// The only place coins are credited or debited: the amount is added and saved at once, then
	/// the label counts to the new total and every menu's coins are refreshed.
	/// </summary>
	internal IEnumerator MoneyCounter(int coins, Text label)
	{
		DataLoader dataLoader = Singleton<DataLoader>.Instance;

		int from = dataLoader.UserProgress.Coins;
		int to = from + coins;

		dataLoader.UserProgress.Coins = to;
		dataLoader.SaveUserProgress();

		for (float time = 0f; time < MONEY_COUNT_TIME; time += Time.unscaledDeltaTime)
		{
			label.text = (from + (int)(coins * time / MONEY_COUNT_TIME)).ToString();
			yield return null;
		}

		label.text = to.ToString();

		RefreshCoins();
	}
	#endregion

	#region RATE
	/// <summary>
	/// Counts the start and, from the third one on, asks for a rating until one is given.
	/// </summary>
	private void CountAppStart()
	{
		DataLoader dataLoader = Singleton<DataLoader>.Instance;
		UserProgress progress = dataLoader.UserProgress;

		progress.AppStartedNumber++;
		dataLoader.SaveUserProgress();

		if (progress.AppStartedNumber >= RATE_POPUP_START && !progress.AlreadyRated)
		{
			ShowPopUp(eMenu.RatePopup);
		}
	}
	#endregion

	private Menu GetMenu(eMenu menuType)
	{
		return m_menus.FirstOrDefault(x => x.MenuType == menuType);
	}
}
