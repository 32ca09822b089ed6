/*
 * Home screen. Awake wires five buttons, each of which plays the click sound and then opens a
 * popup; Play instead starts the world chooser and logs a click event. Show refreshes the coin
 * count from saved progress and shows the native ad.
 */
using UnityEngine;
using UnityEngine.UI;


public class MainMenu : Menu
{
	public Button btnSettings;
	public Button btnShop;
	public Button btnPlay;
	public Button btnFacebook;
	public Button btnVkontakte;
	public Text txtCoinHome;
	public AdsFacebookNative FacebookNativeAdsHome;
	
	#region MONOBEHAVIOURS


	protected override void Awake ()
	{
		base.Awake ();

		btnPlay.onClick.AddListener(OnClickPlay);
		btnSettings.onClick.AddListener(OnClickSettings);
		btnShop.onClick.AddListener(OnClickShop);
		btnFacebook.onClick.AddListener(OnClickFacebook);
		btnVkontakte.onClick.AddListener(OnClickVkontakte);

	}


	#endregion

	#region BUTTON_CLICKS
	private void OnClickVkontakte()
	{
		Singleton<SoundManager>.Instance.Play_ButtonClick();
		m_mngr.ShowPopUp(eMenu.VkontaktePopup);
	}
	
	private void OnClickFacebook()
	{
		Singleton<SoundManager>.Instance.Play_ButtonClick();
		m_mngr.ShowPopUp(eMenu.FacebookPopup);
	}
	#endregion

	internal override void Init(MenuManager mngr)
	{
		// MenuType is set before base.Init so the base keeps this menu active.
		MenuType = eMenu.Main;
		
		base.Init(mngr);
	}
	
	internal override void Show()
	{
		base.Show();
		
		// The coin text is read each time the menu opens, so it reflects changes made while the
		// menu was hidden.
		UserProgress data = Singleton<DataLoader>.Instance.UserProgress;
		
		txtCoinHome.text = data.Coins.ToString();
		
		FacebookNativeAdsHome.Show();
	}
	
	#region ANIMATION
	internal void PlayAnim(string anim)
	{
		// Layer 0 at normalized time 0 restarts the state from its first frame, even if it is
		// already playing.
		m_animator.Play(anim, 0, 0f);
	}
	#endregion
	
	#region BUTTON_CLICKS
	private void OnClickShop()
	{
		Singleton<SoundManager>.Instance.Play_ButtonClick();
		m_mngr.ShowPopUp(eMenu.Shop);
	}

	private void OnClickSettings()
	{
		Singleton<SoundManager>.Instance.Play_ButtonClick();
		m_mngr.ShowPopUp(eMenu.SettingsPopup);
	}

	private void OnClickPlay()
	{
		Singleton<SoundManager>.Instance.Play_ButtonClick();
		m_mngr.StartWorldChooser();
		
		Singleton<AnalyticsManager>.Instance.EventFire(new ButtonClickEvent
		{
			Type = eButtonType.PlayMain
		});
	}
	#endregion
}
