// The three scenes the game loads, built as their scene files would hold them: Splash (the managers,
// kept across loads), MainScene (the menus) and GamePlay (the board and its pop-ups).
using System;
using Facebook.Unity.Example;
using UnityEngine;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
	/// <summary>
	/// Each scene builder creates objects through SceneKit, whose Fill gives every empty serialized
	/// field a child object named after it. The builders then move, name, hide or add the objects
	/// that this default placement leaves wrong.
	/// </summary>
	internal static class Scenes
	{
		/// <summary>
		/// The names must match the ones Host.Start passes to SceneManager.LoadScene. Host.Start
		/// calls Register before its first load.
		/// </summary>
		internal static void Register()
		{
			Engine.RegisterScene("Splash", Splash);
			Engine.RegisterScene("MainScene", MainScene);
			Engine.RegisterScene("GamePlay", GamePlay);
		}

		#region SPLASH
		/// <summary>
		/// Every manager shares one Managers object, and Fill puts each manager's field objects
		/// directly under it. DataLoader is not passed through Fill: it only gets its console
		/// template.
		/// </summary>
		static void Splash()
		{
			var go = new GameObject("Managers");
			go.AddComponent<DataLoader>().ConsoleGUIPrefab = ConsolePrefab().gameObject;
			foreach (var t in new[] { typeof(GlobalVariables), typeof(AdsManager), typeof(InAppManager), typeof(AnalyticImplFirebase),
				typeof(AnalyticImplAppMetrica), typeof(AnalyticImplDevToDev), typeof(AnalyticsManager), typeof(FacebookManager),
				typeof(VkontakteManager), typeof(GarlevanParseInAppValidationManager), typeof(SoundManager), typeof(Localizator) })
			{
				Fill(go.AddComponent(t), go.transform);
			}
		}

		/// <summary>
		/// The debug console template: the log panel with its counts and rows' grid (the counts are
		/// kept current only while it shows), and a second, empty panel.
		/// </summary>
		static ConsoleGUI ConsolePrefab()
		{
			// Fill gives the console a bare prefab for txtElementPrefab because the field's name
			// ends in Prefab. It also places the texts and ContentGrid directly under the console,
			// so the next lines turn the prefab into a row and regroup the others.
			var console = Prefab<ConsoleGUI>("ConsoleGUI");
			console.txtElementPrefab.name = "LogRow";
			console.txtElementPrefab.AddComponent<RectTransform>();
			console.txtElementPrefab.AddComponent<Text>();
			var log = Ui("LogPanel", console.transform);
			foreach (var text in new[] { console.txtLog, console.txtErrors, console.txtWarns }) text.transform.SetParent(log.transform, false);
			console.ContentGrid.SetParent(log.transform, false);
			// panelList holds no component, so Fill leaves it empty. Index 0 is the log panel and
			// index 1 the empty one.
			console.panelList = new System.Collections.Generic.List<GameObject> { log, Ui("SecondPanel", console.transform) };
			return console;
		}
		#endregion

		#region MAIN_SCENE
		/// <summary>
		/// The camera comes first. Every menu is a child of the MenuManager object, while the later
		/// objects are separate roots.
		/// </summary>
		static void MainScene()
		{
			Camera();
			var menus = Ui("MenuManager", null, typeof(CanvasScaler), typeof(MenuManager)).transform;
			Make<MainMenu>("MainMenu", menus);
			WorldChooser(menus);
			LevelChooser(menus);
			Shop(menus);
			var settings = Ui("SettingsPopup", menus);
			// SettingsPopup and SoundSettings share one object, so each one's fields are filled
			// under the same parent.
			On<SettingsPopup>(settings);
			On<SoundSettings>(settings);
			Make<MessagePopup>("MessagePopup", menus);
			var two = Make<MessagePopupTwoButtons>("MessagePopupTwoButtons", menus);
			// Fill created btnOkText and btnCancelText as siblings of the buttons. Moving them
			// inside puts each label under its button.
			two.btnOkText.transform.SetParent(two.btnOk.transform, false);
			two.btnCancelText.transform.SetParent(two.btnCancel.transform, false);
			Make<DialogPopup>("DialogPopup", menus);
			Make<DoubleCoinsPopup>("DoubleCoinsPopup", menus);
			var rate = Make<UIRatePopup>("UIRatePopup", menus);
			for (int i = 1; i <= 5; i++)
			{
				// The star's value is its name after six characters.
				var star = Ui("Rating" + i, rate.StarsHolder.transform, typeof(Button));
				// Each Rating button gets a Star child whose Image starts disabled.
				Ui("Star", star.transform, typeof(Image)).GetComponent<Image>().enabled = false;
			}
			Make<FacebookPopup>("FacebookPopup", menus);
			Make<VkontaktePopup>("VkontaktePopup", menus);
			var friends = Make<UIVKFriendsPopup>("UIVKFriendsPopup", menus);
			// The friend template is a bare prefab, so it needs its name and RectTransform before
			// On fills UISocialFriend's fields under it.
			friends.uiFriendPrefab.name = "UIFriend";
			friends.uiFriendPrefab.AddComponent<RectTransform>();
			var friend = On<UISocialFriend>(friends.uiFriendPrefab);
			friend.btnText.transform.SetParent(friend.btnInvite.transform, false);
			friend.btnText.gameObject.AddComponent<UILocale>().key = "label_invite";
			Make<LoadingMenu>("LoadingMenu", menus);

			// With parent null, DailyRewards becomes its own root. Its six Days come from
			// SceneKit's size table, and the loop numbers them 1 to 6 in array order.
			var rewards = Make<DailyRewards>("DailyRewards", null);
			// Because of this, a click on btnCollect before the game enables it reports the button
			// as locked.
			rewards.btnCollect.interactable = false;
			for (int i = 0; i < rewards.Days.Length; i++) rewards.Days[i].Day = i + 1;
			Make<UISocialAvatar>("SocialAvatar", null);
			Make<CheatManager>("CheatManager", null);
			Ui("FacebookPayExample", null, typeof(Pay));
		}

		static void WorldChooser(Transform menus)
		{
			var chooser = Make<WorldChooserMenu>("WorldChooserMenu", menus);
			for (int i = 1; i <= 3; i++)
			{
				// World1 is the only world whose Locked object starts inactive.
				var world = Make<WorldHolder>("World" + i, chooser.WorldsHolderAnim.transform);
				world.Locked.AddComponent<Animator>();
				if (i == 1) world.Locked.SetActive(false);
			}
			// Children of both holders follow GamePlayMode (Chef, Career, TimeAttack); Career starts selected.
			var modes = Make<WorldModeHolder>("WorldModeHolder", chooser.transform);
			// These arrays follow the order Chef, Career, TimeAttack, which is also the child
			// order in both holders.
			var deselected = new[] { modes.btnChefDeselected, modes.btnCareerDeselected, modes.btnTimeAttackDeselected };
			var keys = new[] { "label_mode_chef_championship", "label_mode_career", "label_mode_time_attack" };
			for (int i = 0; i < 3; i++)
			{
				deselected[i].transform.SetParent(modes.DeselectHolder, false);
				// A selected twin is named by dropping "btn" and swapping the suffix. For example,
				// "btnChefDeselected" becomes "ChefDeselected" after Substring(3), then
				// "ChefSelected".
				Label(deselected[i].name.Substring(3).Replace("Deselected", "Selected"), modes.SelectHolder, keys[i]);
			}
			// Career is index 1. Its deselected button is hidden, and so are the other two
			// selected labels.
			modes.DeselectHolder.GetChild(1).gameObject.SetActive(false);
			modes.SelectHolder.GetChild(0).gameObject.SetActive(false);
			modes.SelectHolder.GetChild(2).gameObject.SetActive(false);
		}

		static void LevelChooser(Transform menus)
		{
			var chooser = Make<LevelChooserMenu>("LevelChooserMenu", menus);
			// Content moves into a ScrollView carrying a ScrollRect.
			chooser.Content.SetParent(Ui("ScrollView", chooser.transform, typeof(ScrollRect)).transform, false);
			for (int i = 1; i <= 60; i++)
			{
				// Button and Image are added before UILevelButton. Each of the 60 buttons gets
				// three Stars from the size table.
				Make<UILevelButton>("Level" + i, chooser.Content, typeof(Button), typeof(Image)).Unlocked.AddComponent<Animator>();
			}
		}
		#endregion

		#region GAME_PLAY
		/// <summary>
		/// LevelGenerator's sprite arrays are assigned here and not by Fill. Each World(n) gives 10
		/// sprites, each table or ingredient set gives 14, each side-food set gives 4, and each
		/// Unlocked set gives 18.
		/// </summary>
		static void GamePlay()
		{
			Camera();
			var generator = Make<LevelGenerator>("LevelGenerator", null);
			generator.WorldOneSprites = World(1);
			generator.WorldTwoSprites = World(2);
			generator.WorldThreeSprites = World(3);
			generator.IngredientOnTableWorld1ReferenceSprites = Sprites("World1IngredientButton", 14);
			generator.IngredientOnTableWorld2ReferenceSprites = Sprites("World2IngredientButton", 14);
			generator.IngredientOnTableWorld3ReferenceSprites = Sprites("World3IngredientButton", 14);
			generator.SideFoodSpritesWorld1 = Sprites("World1SideFoodButton", 4);
			generator.SideFoodSpritesWorld2 = Sprites("World2SideFoodButton", 4);
			generator.SideFoodSpritesWorld3 = Sprites("World3SideFoodButton", 4);
			generator.UnlockedSpritesWorld1 = Unlocked(1);
			generator.UnlockedSpritesWorld2 = Unlocked(2);
			generator.UnlockedSpritesWorld3 = Unlocked(3);
			generator.IngredientsSprites = Sprites("Ingredient", 14);
			generator.SideFoodSprites = Sprites("SideFood", 4);

			var menus = Ui("MenuManager", null, typeof(CanvasScaler), typeof(MenuManager)).transform;
			Board(menus);
			Goal(menus);
			Make<UnlockedPopup>("UnlockedPopup", menus);
			Make<PausePopup>("PausePopup", menus);
			Make<WinMenu>("WinMenu", menus);
			Make<LoseMenu>("LoseMenu", menus);
			Make<TimeAttackEndMenu>("TimeAttackEndMenu", menus);
			Championship(menus);
			Shop(menus);
			Make<MessagePopup>("MessagePopup", menus);
			Make<LevelCompletePopup>("LevelCompletePopup", menus);
			Make<LoadingMenu>("LoadingMenu", menus);
		}

		/// <summary>The board: every holder MainGameMenu's Awake looks up, in play order.</summary>
		static void Board(Transform menus)
		{
			var board = Make<MainGameMenu>("MainGameMenu", menus);
			var t = board.transform;
			// The 14 table slots match the 14 ingredient holders built below.
			for (int i = 1; i <= 14; i++) Ui("TableSlot" + i, board.TableHolder, typeof(Image));
			Ui("IceHolderBg", t, typeof(Animator));

			var timer = Make<LevelTimer>("LevelTimer", t);
			// The timer text is moved under LevelTimerHolder, next to the ice overlay added after
			// it.
			timer.txtTime.transform.SetParent(board.LevelTimerHolder.transform, false);
			Ui("IceHolderMainTimer", board.LevelTimerHolder.transform, typeof(Animator));
			// CustomerTimer is in SceneKit's animated list, so On also gives this object an
			// Animator.
			On<CustomerTimer>(board.CustomerTimer);
			Ui("IceHolderCustomerTimer", board.CustomerTimer.transform, typeof(Animator));

			var delivery = board.FoodDeliveryHolder;
			delivery.AddComponent<Animator>();
			On<UIFoodDeliveryHolder>(delivery).imgPlate.gameObject.AddComponent<Animator>();
			// The size table gives UIDeliveryHolder 10 ingredient slots and the side-food holder 4
			// image slots. Each slot gets its own Animator.
			foreach (var image in Make<UIDeliveryHolder>("UIDeliveryHolder", delivery.transform).ingredients) image.gameObject.AddComponent<Animator>();
			foreach (var image in Make<UIDeliverySideFoodHolder>("UIDeliverySideFoodHolder", delivery.transform).images) image.gameObject.AddComponent<Animator>();

			Holders<UIIngredientsHolder>(t, "Ingredient", 14);
			Holders<UISideFoodHolder>(t, "SideFood", 4);
			var order = Ui("UIMainMealOrder", t, typeof(UIMainMealOrder)).transform;
			// There are 10 meal items and 4 side-food items, matching the delivery slots.
			for (int i = 1; i <= 10; i++) Make<UIMainMealItem>("MealItem" + i, order);
			var sideOrder = Ui("UISideFoodOrder", t, typeof(UISideFoodOrder)).transform;
			for (int i = 1; i <= 4; i++) Make<UISideFoodOrderItem>("SideFoodItem" + i, sideOrder);

			Make<UIStopTimeHolder>("UIStopTimeHolder", board.PowerUpsHolder.transform);
			Make<UIAddTimeHolder>("UIAddTimeHolder", board.PowerUpsHolder.transform);
			Make<UICorrectHolder>("UICorrectHolder", t);
			Make<UISubmitHolder>("UISubmitHolder", t);
			Make<UIUndoHolder>("UIUndoHolder", t);
			Make<UIGoalHolder>("UIGoalHolder", t);
			Make<UIClockHolder>("UIClockHolder", t);
			Make<UITipsTutorialHolder>("UITipsTutorialHolder", board.TipsContainer);
			Make<UIAddTimeSecHolder>("UIAddTimeSecHolder", t).txtPlus10.gameObject.AddComponent<Outline>();
			var coins = Make<UICoinHolderHolder>("UICoinHolderHolder", t).transform;
			Ui("btnCoins", coins, typeof(Button), typeof(Image));
			// btnCoins and txtCoins are created by name beside whatever Fill already made for
			// UICoinHolderHolder.
			Ui("txtCoins", coins, typeof(Text));
		}

		/// <summary>Ingredient or side-food buttons: locked, no button and no hint until the level unlocks them.</summary>
		static void Holders<T>(Transform board, string name, int count) where T : Component
		{
			// The container is named after T and carries it. The buttons under it are named, for
			// example, "Ingredient1" to "Ingredient14".
			var holder = Ui(typeof(T).Name, board, typeof(T)).transform;
			for (int i = 1; i <= count; i++)
			{
				var button = Make<UIButtonHolder>(name + i, holder);
				button.btn.gameObject.SetActive(false);
				button.imgArrow.gameObject.SetActive(false);
			}
		}

		static void Goal(Transform menus)
		{
			var goal = Make<GoalPopup>("GoalPopup", menus);
			Label("Text", Ui("btnWatchVideo", goal.WatchVideoHolder.transform, typeof(Button), typeof(Image)).transform, "label_plus_15_sec");
			var powers = Make<UIGoalPowersHolder>("UIGoalPowersHolder", goal.transform).transform;
			// The booster prices are read from the DataLoader singleton's GameSettings. GamePlay
			// therefore has to be built while that singleton and its settings exist.
			var settings = Singleton<DataLoader>.Instance.GameSettings;
			Power<UIGoalHintArrowsHolder>(powers, "HintArrows", settings.BOOSTER_HINT_ARROW_PRICE);
			Power<UIGoalTipMasterHolder>(powers, "TipMaster", settings.BOOSTER_TIPS_MASTER_PRICE);
			Power<UIGoalHappyTimeHolder>(powers, "HappyTime", settings.BOOSTER_HAPPY_TIME_PRICE);
			Make<UIGoalCoinsHolder>("UIGoalCoinsHolder", goal.transform);
		}

		static void Power<T>(Transform powers, string name, int price) where T : UIGoalPowerBase
		{
			// The "btn" child exists before On<T> adds and fills the script.
			var go = Ui(name, powers);
			Ui("btn", go.transform, typeof(Button), typeof(Image));
			var power = On<T>(go);
			power.txtCostNumber.text = price.ToString();
			// Selected is hidden so that no booster starts chosen.
			power.Selected.SetActive(false);
		}

		static void Championship(Transform menus)
		{
			var menu = Make<ChefChampionshipMenu>("ChefChampionshipMenu", menus);
			menu.WaitingForJudgesHolder.AddComponent<Animator>();
			menu.WaitingForJudgesHolder.SetActive(false);
			// Each of the three places gets 10 main and 4 side-food slots, the same counts as the
			// delivery holders.
			foreach (var place in new[] { menu.FirstDeliveryHolderPlace, menu.SecondDeliveryHolderPlace, menu.ThirdDeliveryHolderPlace })
			{
				for (int i = 1; i <= 10; i++) Ui("Slot" + i, place, typeof(Image));
			}
			foreach (var place in new[] { menu.FirstDeliverySideFoodHolderPlace, menu.SecondDeliverySideFoodHolderPlace, menu.ThirdDeliverySideFoodHolderPlace })
			{
				for (int i = 1; i <= 4; i++) Ui("Slot" + i, place, typeof(Image));
			}
			Make<ChampionshipWatchVideoHolder>("ChampionshipWatchVideoHolder", menu.transform).gameObject.SetActive(false);
		}

		static Sprite[] World(int world)
		{
			// The sprites keep this order in the array, so with world 2 index 4 is "World2Plate".
			var names = new[] { "BG", "BGBlur", "Restaurant", "Tray", "Plate", "TableLeg", "Table", "BurgerPoster", "ButtonHolder", "TableSlot" };
			return Array.ConvertAll(names, n => Sprite.Blank("World" + world + n));
		}

		static Sprite[] Unlocked(int world)
		{
			// Indexes 0 to 13 keep the ingredient names, and 14 to 17 are replaced. For example, i
			// = 14 gives "World1UnlockedSideFood1".
			var sprites = Sprites("World" + world + "UnlockedIngredient", 18);
			for (int i = 14; i < 18; i++) sprites[i] = Sprite.Blank("World" + world + "UnlockedSideFood" + (i - 13));
			return sprites;
		}

		static Sprite[] Sprites(string name, int count)
		{
			var sprites = new Sprite[count];
			// Names are numbered from 1, so Sprites("SideFood", 4) gives SideFood1 to SideFood4.
			for (int i = 0; i < count; i++) sprites[i] = Sprite.Blank(name + (i + 1));
			return sprites;
		}
		#endregion

		#region SHARED
		static void Camera()
		{
			// MainScene and GamePlay both call this, so each gets its own camera.
			new GameObject("Main Camera", typeof(UnityEngine.Camera), typeof(CameraAspectRatio));
		}

		/// <summary>The shop: one UIPurchaseItem per product; restore purchases sits in a holder the shop hides off iPhone.</summary>
		static void Shop(Transform menus)
		{
			var shop = Make<ShopMenu>("ShopMenu", menus);
			// The restore button is moved out of the shop's direct children into its own holder.
			shop.btnRestorePurchase.transform.SetParent(Ui("RestorePurchaseHolder", shop.transform).transform, false);
			foreach (eInAppType type in Enum.GetValues(typeof(eInAppType)))
			{
				// Each eInAppType value gets one item, named by the value's ToString, with Button
				// and Image added before the script.
				Make<UIPurchaseItem>(type.ToString(), shop.transform, typeof(Button), typeof(Image)).InAppType = type;
			}
		}
		#endregion
	}
}
