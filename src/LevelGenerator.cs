using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs a gameplay level: serves orders, takes the ingredients and side foods the player puts on
/// the plate and tray, scores submitted meals, sells the goal pop-up's boosters and ends the level.
/// It drives the board only through MainGameMenu.
/// </summary>
public class LevelGenerator : Singleton<LevelGenerator>
{
	private const int PLATE_SLOTS = 10;
	private const int MEAL_PRICE = 10;
	private const int HAPPY_TIME_MEAL_PRICE = 15;
	private const int MAX_TIPS = 10;
	private const int TIP_MASTER_FACTOR = 2;

	#region SPRITES
	// World art: 0 background, 1 blurred background, 2 restaurant, 3 tray, 4 plate, 5 table leg,
	// 6 table, 7 poster, 8 holder frame, 9 table slot.
	public Sprite[] WorldOneSprites;
	public Sprite[] WorldTwoSprites;
	public Sprite[] WorldThreeSprites;

	// Ingredient button faces, one per ingredient button.
	public Sprite[] IngredientOnTableWorld1ReferenceSprites;
	public Sprite[] IngredientOnTableWorld2ReferenceSprites;
	public Sprite[] IngredientOnTableWorld3ReferenceSprites;

	// Side-food button faces, one per side-food button.
	public Sprite[] SideFoodSpritesWorld1;
	public Sprite[] SideFoodSpritesWorld2;
	public Sprite[] SideFoodSpritesWorld3;

	// Unlocked-item art: 14 ingredients then 4 side foods, read with a 1-based levelUnlockedItem.
	public Sprite[] UnlockedSpritesWorld1;
	public Sprite[] UnlockedSpritesWorld2;
	public Sprite[] UnlockedSpritesWorld3;

	// Ingredients on the plate and in orders: 0 bottom bun, 1 top bun, 2 on fillings.
	public Sprite[] IngredientsSprites;
	public Sprite[] SideFoodSprites;
	#endregion

	public int score;
	public int mealEarningFinal;
	public int tipsEarningsFinal;

	public bool gameActive;
	public bool timeFreezeActive;
	public bool hintsPowerActive;
	public bool tipsMasterPowerActive;
	public bool happyTimePowerActive;

	private GeneratedLevelProperty m_property;
	private GlobalVariables.GamePlayMode m_mode;
	private int m_mealPrice = MEAL_PRICE;
	private int m_tipsFactor = 1;

	private List<int> m_order = new List<int>();
	private List<int> m_sideOrder = new List<int>();
	private List<int> m_plate = new List<int>();
	private List<int> m_tray = new List<int>();

	private MainGameMenu m_menu;
	private CustomerTimer m_customerTimer;
	private LevelTimer m_levelTimer;
	private GlobalVariables m_globalVars;
	private DataLoader m_dataLoader;

	#region MONOBEHAVIOURS
	private void Start()
	{
		m_menu = FindObjectOfType<MainGameMenu>();
		m_customerTimer = m_menu.GetComponentInChildren<CustomerTimer>(true);
		m_levelTimer = Singleton<LevelTimer>.Instance;
		m_globalVars = Singleton<GlobalVariables>.Instance;
		m_dataLoader = Singleton<DataLoader>.Instance;
	}
	#endregion

	#region START
	/// <summary>
	/// Called by the goal pop-up just before StartGame: the boosters bought there take effect.
	/// </summary>
	public void StartGameChange()
	{
		m_mealPrice = happyTimePowerActive ? HAPPY_TIME_MEAL_PRICE : MEAL_PRICE;
		m_tipsFactor = tipsMasterPowerActive ? TIP_MASTER_FACTOR : 1;
	}

	/// <summary>
	/// Unlocks and enables the level's ingredients and side foods, then serves the first order and
	/// starts the clock; Chef Championship has no order and no clock.
	/// </summary>
	public void StartGame()
	{
		m_mode = m_globalVars.GameplayMode;
		m_property = new GeneratedLevelProperty(m_mode, m_globalVars.CurrentLevel);

		m_menu.InitIngredients(m_property.NumberOfUnlockedIngredients);
		m_menu.SetIngredientButtonsActive(m_property.NumberOfUnlockedIngredients, true);
		m_menu.InitSideFood(m_property.NumberOfUnlockedSideFoods);
		m_menu.SetSideFoodButtonsActive(m_property.NumberOfUnlockedSideFoods, true);
		m_menu.ActivatePauseButton();
		m_menu.RefreshCoins();

		score = 0;
		mealEarningFinal = 0;
		tipsEarningsFinal = 0;
		gameActive = true;

		if (m_mode == GlobalVariables.GamePlayMode.ChefChampionship)
		{
			ClearMeal();
			return;
		}

		ShowScore();
		NextOrder();
		m_levelTimer.StartTimer();
		m_menu.SetSpeedClockHolder(1f);
		m_menu.PlayClockHolder("ClockTicking");
	}
	#endregion

	#region ORDERS
	/// <summary>
	/// A new order: bottom bun, one or more unlocked fillings and top bun, at most
	/// MaxNumberOfIngredientsPerOrder in all, plus up to NumberOfUnlockedSideFoods distinct side foods.
	/// </summary>
	private void NextOrder()
	{
		ClearMeal();

		m_order.Clear();
		m_order.Add(0);
		int fillings = Random.Range(1, m_property.MaxNumberOfIngredientsPerOrder - 1);
		for (int i = 0; i < fillings; i++)
		{
			m_order.Add(Random.Range(2, m_property.NumberOfUnlockedIngredients));
		}
		m_order.Add(1);

		m_sideOrder.Clear();
		int sides = Random.Range(0, m_property.NumberOfUnlockedSideFoods + 1);
		while (m_sideOrder.Count < sides)
		{
			int side = Random.Range(0, m_property.NumberOfUnlockedSideFoods);
			if (!m_sideOrder.Contains(side))
			{
				m_sideOrder.Add(side);
			}
		}

		m_menu.ResetMainMealOrderImage(null);
		for (int i = 0; i < m_order.Count; i++)
		{
			m_menu.SetMainMealOrderImage(i, IngredientsSprites[m_order[i]]);
		}

		m_menu.ResetSideFoodImages(null);
		for (int i = 0; i < m_sideOrder.Count; i++)
		{
			m_menu.SetSideFoodOrderImage(i, SideFoodSprites[m_sideOrder[i]]);
		}

		m_menu.PlayFoodDelivery("FoodDeliveryArrival");

		if (m_mode == GlobalVariables.GamePlayMode.Career)
		{
			m_menu.ResetCustomerTimer();
			m_menu.StartCustomerTimer();
			if (timeFreezeActive)
			{
				m_menu.StopCustomerTimer();
			}
		}

		ShowHints();
	}

	/// <summary>
	/// The customer ran out of patience: no coins, and the next order.
	/// </summary>
	internal void CustomerLeft()
	{
		if (!gameActive)
		{
			return;
		}

		m_menu.SetCorrectImage(false);
		NextOrder();
	}
	#endregion

	#region MEAL
	/// <summary>
	/// Ingredient button: the ingredient goes on the plate's next slot; a full plate refuses it.
	/// </summary>
	internal void AddIngredient(int ingredient)
	{
		if (!gameActive)
		{
			return;
		}

		if (m_plate.Count == PLATE_SLOTS)
		{
			m_menu.PlayWrongIngredient(ingredient);
			return;
		}

		m_menu.SetDeliveryHolderImage(m_plate.Count, IngredientsSprites[ingredient]);
		m_menu.SetDeliveryHolderAnimation(m_plate.Count, "IngredientArrival");
		m_plate.Add(ingredient);

		ShowHints();
	}

	/// <summary>
	/// Side-food button: the side food goes on its place on the tray, once.
	/// </summary>
	internal void AddSideFood(int sideFood)
	{
		if (!gameActive || m_tray.Contains(sideFood))
		{
			return;
		}

		m_menu.SetDeliverySideFoodHolderImage(sideFood, SideFoodSprites[sideFood]);
		m_menu.SetDeliverySideFoodHolderAnimation(sideFood, "SideFoodArrival");
		m_tray.Add(sideFood);

		ShowHints();
	}

	public void UndoMeal()
	{
		if (!gameActive)
		{
			return;
		}

		ClearMeal();
		ShowHints();
	}

	private void ClearMeal()
	{
		m_plate.Clear();
		m_tray.Clear();
		m_menu.ResetDeliveryHolder(null);
		m_menu.ResetDeliverySideFoodHolder(null);
	}

	/// <summary>
	/// A meal equal to the order earns the meal price per item and, in Career, tips from the
	/// customer's patience left; anything else earns nothing. Then the next order. In Chef
	/// Championship the burger goes to the judges.
	/// </summary>
	public void SubmitMeal()
	{
		if (!gameActive)
		{
			return;
		}

		if (m_mode == GlobalVariables.GamePlayMode.ChefChampionship)
		{
			StopGame();
			m_dataLoader.MenuManager.ShowPopUp(eMenu.ChefChampionship);
			return;
		}

		bool correct = m_plate.SequenceEqual(m_order) && m_tray.Count == m_sideOrder.Count && m_sideOrder.All(m_tray.Contains);

		if (correct)
		{
			int meal = (m_order.Count + m_sideOrder.Count) * m_mealPrice;
			int tips = 0;
			if (m_mode == GlobalVariables.GamePlayMode.Career)
			{
				tips = (int)(m_customerTimer.Patience * MAX_TIPS) * m_tipsFactor;
			}

			mealEarningFinal += meal;
			tipsEarningsFinal += tips;
			score += meal + tips;
			ShowScore();
		}

		m_menu.SetCorrectImage(correct);
		NextOrder();
	}

	/// <summary>
	/// With hint arrows, the arrow marks the next ingredient the order needs, then its missing side
	/// foods; a plate that already differs from the order gets no arrow.
	/// </summary>
	private void ShowHints()
	{
		if (!hintsPowerActive)
		{
			return;
		}

		m_menu.ResetIngredientHints();
		m_menu.ResetSideFoodHints();

		if (m_plate.Count < m_order.Count && m_order.Take(m_plate.Count).SequenceEqual(m_plate))
		{
			m_menu.ShowIngredientHint(m_order[m_plate.Count], true);
		}
		else if (m_plate.SequenceEqual(m_order))
		{
			List<int> missing = m_sideOrder.Except(m_tray).ToList();
			if (missing.Count > 0)
			{
				m_menu.ShowFoodHint(missing[0], true);
			}
		}
	}

	private void ShowScore()
	{
		if (m_mode == GlobalVariables.GamePlayMode.Career)
		{
			m_menu.SetMainGoalText(score + "/" + LevelsParser.ListOfLevels[m_globalVars.CurrentLevel - 1].levelGoal);
		}
		else
		{
			m_menu.SetMainGoalText(score.ToString());
		}
		m_menu.PlayGoalHolder("GoalHolderBounce");
	}
	#endregion

	#region END
	private void StopGame()
	{
		gameActive = false;
		m_menu.SetIngredientButtonsActive(false);
		m_menu.SetSideFoodButtonsActive(false);
		m_menu.StopCustomerTimer();
	}

	/// <summary>
	/// The level clock reached zero: the coins earned are saved (twice as many with Double Coins),
	/// then Career opens Win or Lose by the goal and Time Attack its end screen.
	/// </summary>
	internal void LevelTimeEnded()
	{
		StopGame();
		m_menu.HideSmokeClockHolder();

		int coins = score;
		if (Singleton<InAppManager>.Instance.IsInAppPurchased(eInAppType.DoubleCoins))
		{
			coins *= 2;
		}
		StartCoroutine(m_dataLoader.MenuManager.MoneyCounter(coins, m_menu.GetComponentInChildren<UICoinHolderHolder>(true).GetComponentInChildren<Text>()));

		Singleton<AnalyticsManager>.Instance.EventFire(new GameOverEvent
		{
			World = m_globalVars.WorldSelected.World,
			Level = m_globalVars.CurrentLevel,
			CoinsEarned = coins
		});

		MenuManager mngr = m_dataLoader.MenuManager;
		if (m_mode == GlobalVariables.GamePlayMode.TimeAttack)
		{
			mngr.ShowPopUp(eMenu.TimeAttackEnd);
		}
		else if (score >= LevelsParser.ListOfLevels[m_globalVars.CurrentLevel - 1].levelGoal)
		{
			mngr.ShowPopUp(eMenu.Win);
		}
		else
		{
			mngr.ShowPopUp(eMenu.Lose);
		}
	}

	/// <summary>
	/// Leaves the level through the loading screen: Next to the following level, Restart to this one
	/// again, Home to the main scene.
	/// </summary>
	public void StartLoadingSceneFromGameplay(eButtonIntent intent)
	{
		gameActive = false;

		switch (intent)
		{
			case eButtonIntent.Next:
				m_globalVars.CurrentLevel++;
				m_globalVars.SceneToLoad = "GamePlay";
				break;

			case eButtonIntent.Restart:
				m_globalVars.SceneToLoad = "GamePlay";
				break;

			case eButtonIntent.Home:
				m_globalVars.SceneToLoad = "MainScene";
				break;
		}

		m_dataLoader.MenuManager.ShowPopUp(eMenu.LoadingMenu);
	}
	#endregion

	#region BOOSTERS
	public void ActivateHintPowerUp()
	{
		if (!hintsPowerActive && Buy(m_dataLoader.GameSettings.BOOSTER_HINT_ARROW_PRICE))
		{
			hintsPowerActive = true;
			FindObjectOfType<GoalPopup>().SelectHintArrows();
		}
	}

	public void ActivateTipMasterPowerUp()
	{
		if (!tipsMasterPowerActive && Buy(m_dataLoader.GameSettings.BOOSTER_TIPS_MASTER_PRICE))
		{
			tipsMasterPowerActive = true;
			FindObjectOfType<GoalPopup>().SelectTipMaster();
		}
	}

	public void ActivateHappyTimePowerUp()
	{
		if (!happyTimePowerActive && Buy(m_dataLoader.GameSettings.BOOSTER_HAPPY_TIME_PRICE))
		{
			happyTimePowerActive = true;
			FindObjectOfType<GoalPopup>().SelectHappyTime();
		}
	}

	/// <summary>
	/// Pays a booster through the goal pop-up's coin counter; too few coins open the shop.
	/// </summary>
	private bool Buy(int price)
	{
		if (m_dataLoader.UserProgress.Coins < price)
		{
			m_dataLoader.MenuManager.ShowPopUp(eMenu.Shop);
			return false;
		}

		FindObjectOfType<GoalPopup>().StartMoneyCounter(-price);
		return true;
	}
	#endregion
}
