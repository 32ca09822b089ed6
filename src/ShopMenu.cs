/*
 * Coin shop screen. Show caches the in-app manager and the purchase items below the menu, then
 * UpdatePrices fills in prices and the free coin reward. Purchases, restores and reward videos
 * report back through callbacks. These update saved progress, start the manager's coin animation
 * and refresh the prices. UpdatePrices needs the fields that Show sets, so Show must run first.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ShopMenu : Menu
{
	// Buttons
	public Button btnBack;
	public Text txtCoinsShop;
	public Button btnWatchVideo;
	public Text txtCoinsReward;
	public Button btnRestorePurchase; 

	private DataLoader m_dataLoader;
	private InAppManager m_inappManager;
	private UIPurchaseItem[] m_purchaseBtnList;
	private int m_freeCoinsAmount;

	internal override void Show()
	{
		base.Show();

		UserProgress data = m_dataLoader.UserProgress;
		txtCoinsShop.text = data.Coins.ToString();
		
		m_inappManager = Singleton<InAppManager>.Instance;
		m_purchaseBtnList = GetComponentsInChildren<UIPurchaseItem>();
		
		UpdatePrices();
	}

	internal override void Init(MenuManager mngr)
	{
		MenuType = eMenu.Shop;
		
		base.Init(mngr);
	}
	
	protected override void Awake()
	{
		base.Awake();
		
		m_dataLoader = Singleton<DataLoader>.Instance;
		
		btnBack.onClick.AddListener(OnClickBack);


		// The restore button's parent is shown only on iPhone. Calling RemoveAllListeners before
		// AddListener leaves exactly one click handler.
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			btnRestorePurchase.transform.parent.gameObject.SetActive(true);
			btnRestorePurchase.onClick.RemoveAllListeners();
			btnRestorePurchase.onClick.AddListener(OnClickRestorePurchase);
		}
		else
		{
			btnRestorePurchase.transform.parent.gameObject.SetActive(false);
		}
	}
	

	#region RESTORE PURCHASE


	private void OnClickRestorePurchase()
	{
		Singleton<InAppManager>.Instance.RestorePurchase(delegate(bool result)
		{
			if (result)
			{
				m_mngr.ShowPopUpMessage(Localizator.Get("dialog_title_success"), Localizator.Get("restore_purchase_response_positive"), null);
			}
			else
			{
				m_mngr.ShowPopUpMessage(Localizator.Get("dialog_title_error"), Localizator.Get("restore_purchase_response_negative"), null);
			}

			UpdatePrices();
		});
	}

	#endregion
	
	private void UpdatePrices()
	{
		// update free coins
		GetCoinsAmount();
		
		// When a reward video is ready, the button gets the current free coin amount and exactly
		// one click handler. Otherwise it is disabled and shows a localized not-available text.
		if(Singleton<AdsManager>.Instance.RewardIsReady)
		{
			GetCoinsAmount();
			
			txtCoinsReward.text = m_freeCoinsAmount.ToString();
			btnWatchVideo.interactable = true;
			
			btnWatchVideo.onClick.RemoveAllListeners();
			btnWatchVideo.onClick.AddListener(OnClickWatchVideo);
		}
		else
		{
			txtCoinsReward.text = Localizator.Get ("btn_reward_video_not_available");
			btnWatchVideo.onClick.RemoveAllListeners();
			btnWatchVideo.interactable = false;
		}
		
		// update shop prices
		for(int i = 0; i < m_purchaseBtnList.Length; ++i)
		{
			UIPurchaseItem purchaseBtn = m_purchaseBtnList[i];
			InAppManager.IAP iap = m_inappManager.GetInApp(purchaseBtn.InAppType);
			
			// Items whose in-app type the manager does not return are left as they are.
			if(iap == null)
			{
				continue;
			}
			
			// The remove-ads item shows a label instead of a quantity and is disabled once bought;
			// other items show their coin quantity.
			if(purchaseBtn.InAppType == eInAppType.RemoveAds)
			{
				// if purchased disable btn
				if(m_inappManager.IsInAppPurchased(eInAppType.RemoveAds))
				{
					purchaseBtn.Init(this,
						iap.Price,
						Localizator.Get("btn_purchase_purchased"));
					
					purchaseBtn.DisableItem();
				}
				else
				{
					purchaseBtn.Init(this,
						iap.Price,
						Localizator.Get("btn_purchase_remove_ads"));
				}
			}
			else
			{
				purchaseBtn.Init(this, iap.Price, iap.Quantity.ToString());
			}
		}
	}
	
	/// <summary>
	/// Scales the free coin reward by the minutes since the last reward. perc = span / maxSpan *
	/// 100, clamped to 0..100, and the reward is maxCoins * perc / 100 with integer division.
	/// Example: with a 60-minute span, 30 minutes elapsed and a maximum of 100, perc is 50 and the
	/// reward is 50. After 60 or more minutes it stays at 100.
	/// </summary>
	private void GetCoinsAmount()
	{
		string lastTime = m_dataLoader.UserProgress.FreeCoinsRewardLastTime;
		
		System.DateTime lastTimeDate = System.DateTime.Parse(lastTime);
		
		float maxSpan = m_dataLoader.GameSettings.FREE_COINS_REWARD_ADS_SPAN;
		float span = (float)(System.DateTime.UtcNow - lastTimeDate).TotalMinutes;

		// A stored time in the future gives a negative span; it is reset to now and saved, so the
		// reward counts up from 0.
		if(span < 0)
		{
			m_dataLoader.UserProgress.FreeCoinsRewardLastTime = System.DateTime.UtcNow.ToString();
			m_dataLoader.SaveUserProgress();
			
			span = 0;
		}
		
		int perc = (int)(span / maxSpan * 100);
		perc = Mathf.Clamp(perc, 0, 100);
		
		int maxCoins = m_dataLoader.GameSettings.FREE_COINS_REWARD_AMOUNT_MAX;
		
		m_freeCoinsAmount = maxCoins * perc / 100;		
	}

	public void BuyProduct(eInAppType etype)
	{
		m_inappManager.BuyProductID(etype, delegate(bool success, string message)
		{	
			if(success)
			{
				InAppManager.IAP iap = m_inappManager.GetInApp(etype);
				
				// update purchase counter
				if(iap != null)
				{
					// The counter is incremented and saved only if one exists for this type. Coins
					// are refreshed whenever the purchase succeeds.
					UserProgress.InAppCounter inAppCounter = 
						m_dataLoader.UserProgress.InAppCounters.Where(x => x.InAppType == iap.Type).FirstOrDefault();
				
					if(inAppCounter != null)
					{
						inAppCounter.Count++;
						m_dataLoader.SaveUserProgress();
					}
				
					if(iap.Type == eInAppType.RemoveAds)
					{
						UIPurchaseItem purchaseBtn =
							m_purchaseBtnList.Where(x => x.InAppType == eInAppType.RemoveAds).FirstOrDefault();
						
						if(purchaseBtn != null)
						{
							purchaseBtn.DisableItem();
						}
					}
					else
					{
						// do animation
						StartCoroutine(m_mngr.MoneyCounter(iap.Quantity, txtCoinsShop));
					}
				}
				
				m_mngr.RefreshCoins();
			}
		});
	}

	#region FREE_COINS
	private void OnClickWatchVideo()
	{
		Singleton<SoundManager>.Instance.Play_ButtonClick();
		
		Singleton<AdsManager>.Instance.ShowRewardVideo(delegate(bool success)
		{
			if (success)
			{
				// m_freeCoinsAmount is awarded before UpdatePrices recomputes it. Once the
				// timestamp is set to now, the recomputed span is about 0, which gives 0 coins.
				m_dataLoader.UserProgress.FreeCoinsRewardLastTime = System.DateTime.UtcNow.ToString();
				m_dataLoader.SaveUserProgress();
				
				StartCoroutine(m_mngr.MoneyCounter(m_freeCoinsAmount, txtCoinsShop));
				
				Singleton<AnalyticsManager>.Instance.EventFire(new VideoRewardEvent
				{
					Reward = VideoRewardEvent.eRewardType.Free_Coins,
					Coins = m_freeCoinsAmount
				});
			}
			
			m_mngr.RefreshCoins();
			
			UpdatePrices();
		});
	}
	#endregion

	#region BUTTON_CLICKS
	private void OnClickBack()
	{
		Singleton<SoundManager>.Instance.Play_ButtonClick();

		// In the GamePlay scene, closing the shop resumes play; elsewhere the banner is shown
		// again.
		if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("GamePlay"))
		{
			Singleton<LevelTimer>.Instance.SetGameActive();
		}
		else
		{
			Singleton<AdsManager>.Instance.ShowBanner();
		}

		m_mngr.ClosePopUp(this);
	}
	#endregion



	internal override void RefreshCoins()
	{
        // This can be called before Awake sets the data loader, and in that case it does nothing.
        if (m_dataLoader == null) return;
		int coins = m_dataLoader.UserProgress.Coins;
		txtCoinsShop.text = coins.ToString();
	}
}
