/*
 * End screen for time attack. Show displays the level generator's final meal earnings and a native
 * ad. The Home and Restart buttons each show an interstitial, then load the matching scene intent
 * from its callback.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TimeAttackEndMenu : Menu
{
	#region MENU_BUTTONS
	public Button btnHome;
	public Button btnRestart;
	#endregion
	
	public Text txtTimeAttackFinal;
	public GameObject SparklesMain;
	
	public AdsFacebookNative AdsFacebookNativeTimeAttack;
    private LevelGenerator m_levelGenerator;

	internal override void Init(MenuManager mngr)
	{
		MenuType = eMenu.TimeAttackEnd;
		
		base.Init(mngr);

        // Show reads this field, so Init must run before Show.
        m_levelGenerator = Singleton<LevelGenerator>.Instance;
	}
	
	protected override void Awake()
	{
		base.Awake();
		
		btnHome.onClick.AddListener(OnClickHome);
		btnRestart.onClick.AddListener(OnClickRestart);
	}
	
	internal override void Show()
	{
		base.Show();

        txtTimeAttackFinal.text = m_levelGenerator.mealEarningFinal.ToString();
		
		AdsFacebookNativeTimeAttack.Show();
	}

	#region BUTTON_CLICKS
	private void OnClickRestart()
	{
		Singleton<SoundManager>.Instance.Play_ButtonClick();
		
		Singleton<AdsManager>.Instance.ShowInterstitial(delegate(bool success)
		{
            // The scene loads whatever the success flag says, so a failed interstitial still moves
            // on.
            m_levelGenerator.StartLoadingSceneFromGameplay(eButtonIntent.Restart);
        });
	}
	
	private void OnClickHome()
	{
		Singleton<SoundManager>.Instance.Play_ButtonClick();

		Singleton<AdsManager>.Instance.ShowInterstitial(delegate(bool success)
		{
		    m_levelGenerator.StartLoadingSceneFromGameplay(eButtonIntent.Home);
        });
	}
	#endregion

	internal void ShowSparkles(bool show)
	{
		SparklesMain.SetActive(show);
	}
}
