// What the scene files and the Inspector do for the game: objects named after the fields that
// reference them, carrying the components the field types and the scripts' own lookups name,
// labels with their localization keys, and the sizes of the arrays the code indexes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	internal static class SceneKit
	{
		// Scripts that call GetComponent<Animator>() on their own object.
		static readonly Type[] s_animated =
		{
			typeof(UIButtonHolder), typeof(UIRewardDay), typeof(DailyRewards), typeof(UISocialAvatar),
			typeof(UICorrectHolder), typeof(UIAddTimeSecHolder), typeof(UIClockHolder), typeof(UICoinHolderHolder),
			typeof(UIGoalHolder), typeof(UITipsTutorialHolder), typeof(UISubmitHolder), typeof(UIGoalCoinsHolder),
			typeof(ChampionshipWatchVideoHolder), typeof(CustomerTimer)
		};

		// Scripts that call GetComponent<Image>() on their own object.
		static readonly Type[] s_imaged = { typeof(UIButtonHolder), typeof(UIMainMealItem), typeof(UISideFoodOrderItem) };

		// Arrays the code indexes: element count and the name prefix of the element objects.
		static readonly Dictionary<string, (int, string)> s_sizes = new Dictionary<string, (int, string)>
		{
			["DailyRewards.Days"] = (6, "Day"),
			["UILevelButton.Stars"] = (3, "Star"),
			["UIDeliveryHolder.ingredients"] = (10, "Slot"),
			["UIDeliverySideFoodHolder.images"] = (4, "Slot"),
		};

		// UILocale keys: "Type.field" or "field" for a button's label ("" for none), "Type" for a
		// screen's title (and message).
		static readonly Dictionary<string, string> s_labels = new Dictionary<string, string>
		{
			["MainMenu.btnPlay"] = "label_play", ["MainMenu.btnShop"] = "label_shop", ["ShopMenu"] = "label_shop",
			["SettingsPopup"] = "label_settings", ["SettingsPopup.btnMusic"] = "label_music", ["SettingsPopup.btnSound"] = "label_sound",
			["WorldChooserMenu"] = "label_choose_world", ["WorldModeHolder"] = "label_choose_mode",
			["WorldModeHolder.btnCareerDeselected"] = "label_mode_career", ["WorldModeHolder.btnTimeAttackDeselected"] = "label_mode_time_attack",
			["WorldModeHolder.btnChefDeselected"] = "label_mode_chef_championship", ["LevelChooserMenu"] = "label_choose_level",
			["DailyRewards"] = "label_daily_reward", ["DailyRewards.btnCollect"] = "label_collect",
			["ShopMenu.btnWatchVideo"] = "label_free_coins", ["ShopMenu.btnRestorePurchase"] = "label_restore_purchases",
			["DoubleCoinsPopup"] = "label_double_coins label_double_coins_message", ["DoubleCoinsPopup.btnOk"] = "label_buy",
			["UIRatePopup"] = "label_rate_title label_rate_message", ["UIRatePopup.btnLater"] = "label_later",
			["UIRatePopup.btnNoThanks"] = "label_no_thanks", ["FacebookPopup.btnLike"] = "label_like",
			["btnLogin"] = "btn_login", ["btnOk"] = "btn_ok", ["MessagePopupTwoButtons.btnOk"] = "",
			["VkontaktePopup.btnInviteFriends"] = "label_invite_friends", ["UIVKFriendsPopup"] = "label_invite_friends",
			["btnJoinGroupGarlevan"] = "label_join_group", ["btnJoinGroupVK"] = "label_join_group",
			["LoadingMenu"] = "label_loading", ["GoalPopup"] = "label_goal", ["UIGoalPowersHolder"] = "label_boosters",
			["GoalPopup.btnPlay"] = "label_start", ["UnlockedPopup"] = "label_new_item", ["PausePopup"] = "label_pause",
			["PausePopup.btnPlay"] = "label_resume", ["btnRestart"] = "label_restart", ["btnHome"] = "label_home",
			["btnNext"] = "label_next", ["WinMenu"] = "label_win", ["LoseMenu"] = "label_lose",
			["TimeAttackEndMenu"] = "label_results", ["ChefChampionshipMenu"] = "label_results",
			["UISubmitHolder.btnSubmit"] = "label_serve", ["UIUndoHolder.btnUndo"] = "label_undo",
		};

		static readonly Assembly s_game = typeof(Menu).Assembly;

		/// <summary>A UI object (RectTransform) with the given components, under parent.</summary>
		internal static GameObject Ui(string name, Transform parent, params Type[] components)
		{
			var go = new GameObject(name, typeof(RectTransform));
			if (parent != null) go.transform.SetParent(parent, false);
			foreach (var t in components) go.AddComponent(t);
			return go;
		}

		/// <summary>A new object named name carrying T (after the extra components), filled.</summary>
		internal static T Make<T>(string name, Transform parent, params Type[] extra) where T : Component
		{
			return On<T>(Ui(name, parent, extra));
		}

		/// <summary>T added to go and filled as the scene would have it.</summary>
		internal static T On<T>(GameObject go) where T : Component
		{
			var c = go.AddComponent<T>();
			Dress(c);
			return c;
		}

		/// <summary>A prefab (outside the scene) carrying T.</summary>
		internal static T Prefab<T>(string name) where T : Component
		{
			var go = Engine.Prefab(name);
			go.AddComponent<RectTransform>();
			return On<T>(go);
		}

		/// <summary>A child Text whose UILocale shows key.</summary>
		internal static Text Label(string name, Transform parent, string key)
		{
			var text = Ui(name, parent).AddComponent<Text>();
			if (key != null) text.gameObject.AddComponent<UILocale>().key = key;
			return text;
		}

		/// <summary>The components the script's own lookups need, its title, then its fields.</summary>
		static void Dress(Component c)
		{
			var go = c.gameObject;
			var type = c.GetType();
			if ((c is Menu || s_animated.Contains(type)) && go.GetComponent<Animator>() == null) go.AddComponent<Animator>();
			if (s_imaged.Contains(type) && go.GetComponent<Image>() == null) go.AddComponent<Image>();
			if (c is AdNativeChoices) go.AddComponent<CanvasGroup>();
			if (s_labels.TryGetValue(type.Name, out var keys))
			{
				var k = keys.Split(' ');
				Label("Title", go.transform, k[0]);
				if (k.Length > 1) Label("Message", go.transform, k[1]);
			}
			var under = go.transform;
			if (c is AdsFacebookNative)
			{
				// Awake hides its first child, the ad's content, until an ad loads.
				under = Ui("Content", go.transform).transform;
				Make<AdNativeChoices>("AdChoices", under);
			}
			Fill(c, under);
		}

		/// <summary>
		/// Every serialized field still empty gets an object named after it under parent, carrying
		/// the component its type names (a GameObject field ending in Prefab gets a prefab).
		/// </summary>
		internal static void Fill(Component c, Transform parent)
		{
			for (var t = c.GetType(); t != null && t.Assembly == s_game; t = t.BaseType)
			{
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(c) != null) continue;
					string key = t.Name + "." + f.Name;
					object value;
					if (f.FieldType.IsArray && s_sizes.TryGetValue(key, out var size))
					{
						var array = Array.CreateInstance(f.FieldType.GetElementType(), size.Item1);
						for (int i = 0; i < size.Item1; i++) array.SetValue(Make(f.FieldType.GetElementType(), size.Item2 + (i + 1), parent, key), i);
						value = array;
					}
					else value = Make(f.FieldType, f.Name, parent, key);
					if (value != null) f.SetValue(c, value);
				}
			}
		}

		static object Make(Type type, string name, Transform parent, string key)
		{
			if (type == typeof(Sprite)) return Sprite.Blank(name);
			if (type == typeof(GameObject)) return name.EndsWith("Prefab") ? Engine.Prefab(name) : Ui(name, parent);
			if (!typeof(Component).IsAssignableFrom(type) || type.IsInterface) return null;
			var go = Ui(name, parent);
			if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
			var c = go.AddComponent(type);
			if (c is Button)
			{
				go.AddComponent<Image>();
				if ((s_labels.TryGetValue(key, out var k) || s_labels.TryGetValue(name, out k)) && k != "") Label("Text", go.transform, k);
			}
			if (type.Assembly == s_game) Dress(c);
			return c;
		}
	}
}
