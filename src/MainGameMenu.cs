/*
 * Drives the in-game screen. Awake collects the holder components below this object and wires the
 * pause button. Init skins the board with the selected world's sprites and hides or moves parts
 * for the current gameplay mode. Start then opens the mode's first popup. After that the menu is
 * one facade: most internal methods forward a single call to one holder, timer or Animator, so
 * gameplay code drives the board only through it. Init must run before Start, because
 * StartingPopUp reads the level generator and menu manager that Init sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class MainGameMenu : Menu
{		
	// Screen Parts	
	public Button btnPause;
	public Image imgBG;
	public Image imgBGBlur;
	public Image imgRestorantHolder;
	public Image imgBurgerPosterImage;
	public Image imgTableHolderImage;
	public Image imgRightLegImage;
	public Image imgLeftLegImage;
	public Transform TableHolder;
	public GameObject PowerUpsHolder;
	public GameObject FoodDeliveryHolder;
	public GameObject LevelTimerHolder;
	public GameObject ChampionshipHolder;
	public GameObject CustomerTimer;
	public Transform TipsContainer;
	public AdsFacebookNative AdsFacebookNativeGameBoard;
	//

	private UIGoalHolder m_goalHolder;
	private UIMainMealOrder m_mainMealOrder;
	private UISideFoodHolder m_sideFoodsHolder;
	private UISideFoodOrder m_sideFoodsOrder;
	private UIIngredientsHolder m_ingredientsHolder;
	private LevelTimer m_levelTimer;
	private LevelGenerator m_levelGenerator;
	private GlobalVariables m_globalVars;
	private UICorrectHolder m_correctHolder;
	private UIFoodDeliveryHolder m_foodDeliveryHolder;
	private UIStopTimeHolder m_stopTimeHolder;
	private UIAddTimeHolder m_addTimeHolder;
	private UISubmitHolder m_submitHolder;
	private CustomerTimer m_customerTimer ;
	private UIClockHolder m_clockHolder ;
	private UITipsTutorialHolder m_tipsTutorialHolder ;
	private UIAddTimeSecHolder m_addTimeSecHolder ;
	private UICoinHolderHolder m_coinHolderHolder ;
	private DataLoader m_dataLoader;

	
	// Special Animators
	private Animator m_IceHolderBg;
	private Animator m_IceHolderMainTimer;
	private Animator m_IceHolderCustomerTimer;
	//

	protected override void Awake ()
	{
		base.Awake ();

		// Passing true also finds holders whose GameObjects are inactive when Awake runs, so a
		// hidden holder is still cached.
		m_ingredientsHolder = GetComponentInChildren<UIIngredientsHolder>(true);
		m_mainMealOrder = GetComponentInChildren<UIMainMealOrder>(true);
		m_correctHolder = GetComponentInChildren<UICorrectHolder>(true);
		m_sideFoodsOrder = GetComponentInChildren<UISideFoodOrder>(true);
		m_sideFoodsHolder = GetComponentInChildren<UISideFoodHolder>(true);
		m_foodDeliveryHolder = GetComponentInChildren<UIFoodDeliveryHolder>(true);
		m_stopTimeHolder = GetComponentInChildren<UIStopTimeHolder>(true);
		m_addTimeHolder = GetComponentInChildren<UIAddTimeHolder>(true);
		m_submitHolder = GetComponentInChildren<UISubmitHolder>(true);
		m_customerTimer = GetComponentInChildren<CustomerTimer>(true);
		m_goalHolder = GetComponentInChildren<UIGoalHolder> (true);
		m_clockHolder = GetComponentInChildren<UIClockHolder> (true);
		m_tipsTutorialHolder = GetComponentInChildren<UITipsTutorialHolder> (true);
		m_addTimeSecHolder = GetComponentInChildren<UIAddTimeSecHolder> (true);
		m_coinHolderHolder = GetComponentInChildren<UICoinHolderHolder> (true);

		btnPause.onClick.AddListener(OnClickPause);

        // Special Animators
        m_IceHolderBg=FindAnimator("IceHolderBg");
        m_IceHolderMainTimer=FindAnimator("IceHolderMainTimer");
        m_IceHolderCustomerTimer=FindAnimator("IceHolderCustomerTimer");
        //

        m_dataLoader = Singleton<DataLoader>.Instance;
	}

	protected override void Start ()
	{
		base.Start();

		// The popup runs as a coroutine so that StartingPopUp can wait one second before showing
		// anything.
		StartCoroutine(StartingPopUp());
        

	}

	/// <summary>
	/// Returns the first Animator whose GameObject name equals name, or null if none does. Inactive
	/// children are not searched, because includeInactive is left false.
	/// </summary>
	private Animator FindAnimator(string name)
	{
		Animator[] animators = this.GetComponentsInChildren<Animator>();
		return animators.Where(x => x.gameObject.name.Equals(name)).FirstOrDefault();
	}

	internal override void Init(MenuManager mngr)
	{
		// MenuType is set before base.Init because the base keeps only Main and MainGame active;
		// with any other value this menu would be deactivated.
		MenuType = eMenu.MainGame;
		
		base.Init(mngr);

		m_globalVars = Singleton<GlobalVariables>.Instance;
		// Unlike the lookups in Awake, this one skips inactive children.
		m_levelTimer = GetComponentInChildren<LevelTimer>();
		m_levelGenerator = Singleton<LevelGenerator>.Instance;
			
		Sprite[] worldSprites = null;
		Sprite[] ingredientOnTableReferenceSprites = null;
		Sprite[] sideFoodSprites = null;
		
		ChampionshipHolder.SetActive (false);

		// Picks the three sprite sets of the selected world. Only these three world values assign
		// them, and the indexing after the mode switch needs one of them.
		switch (m_globalVars.WorldSelected.World)
		{
		case eWorldType.WORLD_3:
			worldSprites = m_levelGenerator.WorldThreeSprites;
			ingredientOnTableReferenceSprites = m_levelGenerator.IngredientOnTableWorld3ReferenceSprites;
			sideFoodSprites = m_levelGenerator.SideFoodSpritesWorld3;
			break;
			
		case eWorldType.WORLD_1:
			worldSprites = m_levelGenerator.WorldOneSprites;
			ingredientOnTableReferenceSprites = m_levelGenerator.IngredientOnTableWorld1ReferenceSprites;
			sideFoodSprites = m_levelGenerator.SideFoodSpritesWorld1;
			break;
			
		case eWorldType.WORLD_2:
			worldSprites = m_levelGenerator.WorldTwoSprites;
			ingredientOnTableReferenceSprites = m_levelGenerator.IngredientOnTableWorld2ReferenceSprites;
			sideFoodSprites = m_levelGenerator.SideFoodSpritesWorld2;
			break;
		}

		// Career keeps the full layout; the other two modes hide parts of the board.
		switch (m_globalVars.GameplayMode)
		{
			case GlobalVariables.GamePlayMode.Career:
				break;
				
			case GlobalVariables.GamePlayMode.ChefChampionship:
				AdsFacebookNativeGameBoard.Show();
				LevelTimerHolder.SetActive(false);
				PowerUpsHolder.SetActive(false);

				m_goalHolder.gameObject.SetActive(false);
				m_coinHolderHolder.gameObject.SetActive(false);

				ChampionshipHolder.SetActive(true);

				// put on last scale and position
				FoodDeliveryHolder.GetComponent<Animator>().enabled = false;
				FoodDeliveryHolder.transform.localScale = Vector3.one;
				FoodDeliveryHolder.GetComponent<RectTransform>().anchoredPosition = new Vector2(-190f, 236f);

				break;
			
			case GlobalVariables.GamePlayMode.TimeAttack:
				// TimeAttack hides only the per-customer timer object.
				CustomerTimer.SetActive(false);
				break;
		}

		// worldSprites must hold at least 10 entries in a fixed layout: 0 background, 1 blurred
		// background, 2 restaurant, 3 tray, 4 plate, 5 both legs, 6 table holder, 7 poster, 8
		// holder sprite shared with the side food holder, 9 each table child.
		imgBG.sprite = worldSprites[0];
		imgBGBlur.sprite = worldSprites[1];
		imgRestorantHolder.sprite = worldSprites[2];
		m_foodDeliveryHolder.SetTray(worldSprites[3]);
		m_foodDeliveryHolder.SetPlate(worldSprites[4]);
		imgLeftLegImage.sprite = worldSprites[5];
		imgRightLegImage.sprite = worldSprites[5];
		imgTableHolderImage.sprite = worldSprites[6];
		imgBurgerPosterImage.sprite = worldSprites[7];
		
		m_ingredientsHolder.SetHoldersSprites(worldSprites[8]);
		m_ingredientsHolder.SetButtonsSprites(ingredientOnTableReferenceSprites);
		
		// Every child of TableHolder must carry an Image, and all of them get the same sprite,
		// entry 9.
		for(int i = 0; i < TableHolder.childCount; i++)
		{
			Transform holder = TableHolder.GetChild(i);
			holder.GetComponent<Image>().sprite = worldSprites[9];
		}
		
		// If Awake found no side food holder, the lookup is tried again here, this time among
		// active children only.
		if(m_sideFoodsHolder == null)
		{
			m_sideFoodsHolder = GetComponentInChildren<UISideFoodHolder>();
		}

		m_sideFoodsHolder.SetHoldersSprites(worldSprites[8]);
		m_sideFoodsHolder.SetButtonsSprites(sideFoodSprites);
	}

	private IEnumerator StartingPopUp()
	{
        Debug.Log("PROVERA StartingPopUp " + transform.name);

		// The opening sequence runs only when no game is active and no time freeze is on;
		// otherwise the coroutine ends without a popup.
		if(!m_levelGenerator.gameActive && !m_levelGenerator.timeFreezeActive)
		{
			Singleton<SoundManager>.Instance.Play_LoadingDeparting();
			
			yield return new WaitForSeconds(1f);
			
			GlobalVariables gv = Singleton<GlobalVariables>.Instance;
			GlobalVariables.GamePlayMode mode = gv.GameplayMode;
			
			if(mode == GlobalVariables.GamePlayMode.Career)
			{
				// CurrentLevel counts from 1, so level 1 reads entry 0. A nonzero unlocked item
				// shows the unlock popup instead of the goal popup.
				if(LevelsParser.ListOfLevels[gv.CurrentLevel-1].levelUnlockedItem != 0)
				{
					Singleton<SoundManager>.Instance.Play_UnlockNewItem();
					m_mngr.ShowPopUp(eMenu.UnlockedPopup);
				}
				else
				{
					m_mngr.ShowPopUp(eMenu.GoalPopup);
				}
			}
			else if(mode == GlobalVariables.GamePlayMode.ChefChampionship)
			{

				// In this mode, and in TimeAttack below, the game starts and the start event is
				// sent only when the message popup's callback fires.
				m_mngr.ShowPopUpMessage(Localizator.Get("popup_championship_title"), Localizator.Get("popup_championship_message"), delegate {
					
					Singleton<LevelGenerator>.Instance.StartGame();
					
					Singleton<AnalyticsManager>.Instance.EventFire(new GameStartEvent
					{
						World = Singleton<GlobalVariables>.Instance.WorldSelected.World,
						GamePlayMode = GlobalVariables.GamePlayMode.ChefChampionship
					});
				});	
			}
			else if(mode == GlobalVariables.GamePlayMode.TimeAttack)
			{
				m_mngr.ShowPopUpMessage(Localizator.Get("popup_time_attack_title"), Localizator.Get("popup_time_attack_message"), delegate {
					Singleton<LevelGenerator>.Instance.StartGame();
					
					Singleton<AnalyticsManager>.Instance.EventFire(new GameStartEvent
					{
						World = Singleton<GlobalVariables>.Instance.WorldSelected.World,
						GamePlayMode = GlobalVariables.GamePlayMode.TimeAttack
					});
				});		
			}
		}
	}
	#region BUTTON_CLICED
	private void OnClickPause()
	{
		Singleton<SoundManager>.Instance.Play_ButtonClick();
		m_mngr.ShowPopUp(eMenu.PausePopup);
		
		m_levelTimer.PauseGame();
	}
	#endregion
	
	#region UPDATE COINS
	/// <summary>
	/// Reads the saved coin total from user progress, while UpdateCoins shows whatever value the
	/// caller passes. Both write the same coin text, as does SetTextCoinHolderHolder, so the last
	/// call wins.
	/// </summary>
	internal override void RefreshCoins()
	{
		int coins = Singleton<DataLoader>.Instance.UserProgress.Coins;
		m_coinHolderHolder.SetText(coins.ToString());
	}
	#endregion
	
	#region INGREDIENTS HOLDER
	/// <summary>
	/// The methods in this region only forward to the ingredients holder, passing child indexes and
	/// counts through unchanged.
	/// </summary>
	internal void InitIngredients(int nmbIngredients)
	{
		m_ingredientsHolder.InitIngredients(nmbIngredients);
	}
	
	internal void ShowIngredientHint(int child, bool show)
	{
		m_ingredientsHolder.ShowHint(child, show);
	}
	
	internal void ResetIngredientHints()
	{
		m_ingredientsHolder.ResetHints();
	}
	
	internal void SetIngredientButtonsActive(int unlocked, bool active)
	{
		m_ingredientsHolder.SetButtonsActive(unlocked, active);
	}
	
	internal void SetIngredientButtonsActive(bool active)
	{
		m_ingredientsHolder.SetButtonsActive(active);
	}
	
	internal void PlayWrongIngredient(int child)
	{
		m_ingredientsHolder.PlayWrongIngredient(child);
	}
	#endregion
	
	#region SIDE FOOD HOLDER
	/// <summary>
	/// An unlocked count of 0 returns early, so the side food holder is not initialised at all when
	/// nothing is unlocked.
	/// </summary>
	internal void InitSideFood(int unlocked)
	{
		if(unlocked == 0)
		{
			return;
		}
		
		m_sideFoodsHolder.InitFeed(unlocked);
	}
	
	/// <summary>
	/// As in the ingredient region, these forward their arguments to the side food holder
	/// unchanged.
	/// </summary>
	internal void SetSideFoodButtonsActive(int unlocked, bool active)
	{
		m_sideFoodsHolder.SetButtonsActive(unlocked, active);
	}
	
	internal void SetSideFoodButtonsActive(bool active)
	{
		m_sideFoodsHolder.SetButtonsActive(active);
	}
	
	internal void ShowFoodHint(int child, bool show)
	{
		m_sideFoodsHolder.ShowHint(child, show);
	}
	
	internal void ResetSideFoodHints()
	{
		m_sideFoodsHolder.ResetHints();
	}
	#endregion
	
	#region UPDATE COINS
	internal override void UpdateCoins(int coins)
	{
		m_coinHolderHolder.SetText(coins.ToString());
	}
	#endregion

	/// <summary>
	/// Only enables the button; this class never sets interactable back to false.
	/// </summary>
	internal void ActivatePauseButton()
	{
		btnPause.interactable = true;
	}
	
	internal void SetMainMealOrderImage(int child, Sprite sprite)
	{
		m_mainMealOrder.SetImage(child, sprite);
	}
	
	internal void DisableStopTimeHolder()
	{
		m_stopTimeHolder.Disable();
	}
	
	internal void EnableAddTimeHolder()
	{
		m_addTimeHolder.Enable();
	}
	
	internal void DisableAddTimeHolder()
	{
		m_addTimeHolder.Disable();
	}

	internal void ResetMainMealOrderImage(Sprite sprite)
	{
		m_mainMealOrder.ResetImages(sprite);
	}

	internal void ResetDeliveryHolder(Sprite empty)
	{
		m_foodDeliveryHolder.ResetDeliveryHolder(empty);
	}
	
	/// <summary>
	/// Plays directly on the FoodDeliveryHolder Animator, which Init disables in ChefChampionship
	/// mode.
	/// </summary>
	internal void PlayFoodDelivery(string anim)
	{
		FoodDeliveryHolder.GetComponent<Animator>().Play(anim);
	}
	
	internal void SetCorrectImage(bool correct)
	{
		m_correctHolder.SetCorrectImage(correct);
	}
	
	internal void PlayCorrectArrival()
	{
		m_correctHolder.PlayCorrect();
	}

	/// <summary>
	/// Uses the SetImages overload without a child index, unlike SetSideFoodOrderImage below, which
	/// passes one.
	/// </summary>
	internal void ResetSideFoodImages(Sprite sprite)
	{
		m_sideFoodsOrder.SetImages(sprite);
	}

	internal void SetSideFoodOrderImage(int child, Sprite sprite)
	{
		m_sideFoodsOrder.SetImages(child, sprite);
	}

	internal void SetDeliveryHolderImage(int child, Sprite sprite)
	{
		m_foodDeliveryHolder.SetDeliveryHolderImage(child, sprite);
	}
	
	internal void SetDeliveryHolderAnimation(int child, string anim)
	{
		m_foodDeliveryHolder.SetDeliveryHolderAnimation(child, anim);
	}
	
	internal void StartPlateAnimation(string anim)
	{
		m_foodDeliveryHolder.StartPlateAnimation(anim);
	}

	internal void SetDeliverySideFoodHolderImage(int child, Sprite sprite)
	{
		m_foodDeliveryHolder.SetDeliverySideFoodHolderImage(child, sprite);
	}
	
	internal void SetDeliverySideFoodHolderAnimation(int child, string anim)
	{
		m_foodDeliveryHolder.SetDeliverySideFoodHolderAnimation(child, anim);
	}
	
	internal void ResetDeliverySideFoodHolder(Sprite empty)
	{
		m_foodDeliveryHolder.ResetDeliverySideFoodHolder(empty);
	}
	
	internal void PlaySubmitHolder(string anim)
	{
		m_submitHolder.Play(anim);
	}
	
	/// <summary>
	/// The customer timer methods act on the CustomerTimer component cached in Awake, not on the
	/// CustomerTimer GameObject field that Init hides in TimeAttack mode.
	/// </summary>
	internal void StopCustomerTimer()
	{
		m_customerTimer.StopTimer();
	}
	
	internal void ContinueCustomerTimer()
	{
		m_customerTimer.Continue();
	}
	
	internal void ResetCustomerTimer()
	{
		m_customerTimer.ResetTimer();
	}
	
	internal void PlayGoalHolder(string anim)
	{
		m_goalHolder.Play(anim);
	}
	
	internal void SetMainGoalText(string message)
	{
		m_goalHolder.SetMainText(message);
	}
	
	internal void StartCustomerTimer()
	{
		m_customerTimer.StartTimer();
	}

	internal void PlayCustomerTimer(string anim)
	{
		m_customerTimer.Play(anim);
	}
	
	internal void SetSpeedClockHolder(float speed)
	{
		m_clockHolder.SetSpeed(speed);
	}
	
	internal void PlayClockHolder(string anim)
	{
		m_clockHolder.Play(anim);
	}
	
	internal void HideSmokeClockHolder()
	{
		m_clockHolder.HideSmoke();
	}
	
	internal void PlayTipsTutorialHolder(string anim)
	{
		m_tipsTutorialHolder.Play(anim);
	}

	/// <summary>
	/// These three play on the Animators found by name in Awake; a name that matched nothing leaves
	/// its field null.
	/// </summary>
	internal void PlayIceHolderBG(string anim)
	{
		m_IceHolderBg.Play(anim); 
	}

	internal void PlayIceHolderMainTimer(string anim)
	{
		m_IceHolderMainTimer.Play(anim);
	}
	
	internal void PlayIceHolderCustomerTimer(string anim)
	{
		m_IceHolderCustomerTimer.Play(anim);
	}

	internal void PlayCoinHolderHolder(string anim)
	{
		m_coinHolderHolder.Play(anim);
	}
	
	internal void SetTextCoinHolderHolder(string txt)
	{
		m_coinHolderHolder.SetText(txt);
	}

	internal void PlayAddTimeSecHolder(string anim)
	{
		m_addTimeSecHolder.Play(anim);
	}
	
	/// <summary>
	/// The add-time text, effect color and text color are set by separate calls, each forwarding
	/// one value to the same holder.
	/// </summary>
	internal void SetTextAddTimeSecHolder(string txt)
	{
		m_addTimeSecHolder.SetText(txt);
	}

	internal void SetEffectColorAddTimeSecHolder(Color col)
	{
		m_addTimeSecHolder.SetEffectColor(col);
	}

	internal void SetTextColorAddTimeSecHolder(Color col)
	{
		m_addTimeSecHolder.SetTextColor(col);
	}
}
