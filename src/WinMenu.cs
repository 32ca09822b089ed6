/*
 * End-of-level win screen. Show splits the final score into meal and tip earnings, writes them
 * against the level goal, awards one to three stars by how far the score passes the goal, and
 * shows sparkles and a native ad. Each navigation button plays an interstitial, and its callback
 * asks the level generator to load a scene with the matching intent.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinMenu: Menu
{    
    public Button btnHome;
    public Button btnRestart;
    public Button btnNext;
    public Text txtIngredientsScoreWin;
    public Text txtTipsScoreWin;
    public Text txtGoalFinalWin;
    public GameObject Star2Holder;
    public GameObject Star3Holder;
    public GameObject SparklesMain;
    public AdsFacebookNative AdsFacebookNativeWin;

    private LevelGenerator m_levelGenerator;
    private GlobalVariables m_globalVars;

    internal override void Init(MenuManager mngr)
    {
        MenuType = eMenu.Win;
        base.Init(mngr);

        // The level generator is found in the scene and the global variables through the
        // singleton; Init must run before Show, which uses both.
        m_levelGenerator = FindObjectOfType<LevelGenerator>();
        m_globalVars = Singleton<GlobalVariables>.Instance;
    }

    protected override void Awake()
    {
        base.Awake();
        btnHome.onClick.AddListener(OnClickHome);
        btnRestart.onClick.AddListener(OnClickRestart);
        btnNext.onClick.AddListener(OnClickNext);
    }

    internal override void Show()
    {
        base.Show();

        int levelIndex = m_globalVars.CurrentLevel - 1;
        Debug.Log("LEVEL GENERATOR: Goal Popup: current level = " + levelIndex);
        LevelsParser.LevelStruct currentLevel = LevelsParser.ListOfLevels[levelIndex];
        // When the score does not equal meal plus tips, meal earnings are recomputed and written
        // back to the level generator so the parts add up: a score of 300 with tips of 40 gives
        // meal earnings of 260. The achieved total is wrapped in a rich-text color tag.
        if (m_levelGenerator.score == m_levelGenerator.mealEarningFinal + m_levelGenerator.tipsEarningsFinal)
        {
            txtIngredientsScoreWin.text = m_levelGenerator.mealEarningFinal.ToString();
            txtTipsScoreWin.text = m_levelGenerator.tipsEarningsFinal.ToString();
            txtGoalFinalWin.text = string.Format("<color=#00ff00ff>{0}</color>/{1}", m_levelGenerator.mealEarningFinal + m_levelGenerator.tipsEarningsFinal, currentLevel.levelGoal);
        }
        else
        {
            m_levelGenerator.mealEarningFinal = m_levelGenerator.score - m_levelGenerator.tipsEarningsFinal;
            txtIngredientsScoreWin.text = m_levelGenerator.mealEarningFinal.ToString();
            txtTipsScoreWin.text = m_levelGenerator.tipsEarningsFinal.ToString();
            txtGoalFinalWin.text = string.Format("<color=#00ff00ff>{0}</color>/{1}", m_levelGenerator.score, currentLevel.levelGoal);
        }

        // Integer maths with a goal of 250: 250*10/100 = 25, so a score up to 275 earns one star;
        // 250*30/100 = 75, so a score up to 325 earns two; anything higher earns three. This
        // method only deactivates star holders and never reactivates them.
        if (m_levelGenerator.score <= currentLevel.levelGoal + currentLevel.levelGoal * 10 / 100)
        {
            Star2Holder.SetActive(false);
            Star3Holder.SetActive(false);
            m_globalVars.ChangeStarsOnWorld(1);
        }
        else if (m_levelGenerator.score <= currentLevel.levelGoal + currentLevel.levelGoal * 30 / 100)
        {
            Star3Holder.SetActive(false);
            m_globalVars.ChangeStarsOnWorld(2);
        }
        else
        {
            m_globalVars.ChangeStarsOnWorld(3);
        }

        // On level 60 the Next button is removed, Restart is moved to a fixed local position, and
        // its parent's Image is disabled.
        if (m_globalVars.CurrentLevel == 60)
        {
            btnNext.gameObject.SetActive(false);
            btnRestart.transform.localPosition = new Vector3(208f, -2.6f, 0f);
            btnRestart.GetComponentInParent<Image>().enabled = false;
        }

        ShowSparkles(true);
        AdsFacebookNativeWin.Show();
    }

    private void OnClickNext()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        // The success flag is ignored, so navigation goes ahead whether or not the interstitial
        // was shown.
        Singleton<AdsManager>.Instance.ShowInterstitial((success) => NextLevel());
    }

    private void OnClickRestart()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        Singleton<AdsManager>.Instance.ShowInterstitial((success) => RestartLevel());
    }

    private void OnClickHome()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        Singleton<AdsManager>.Instance.ShowInterstitial((success) => HomeLevel());
    }

    private void NextLevel()
    {
        m_levelGenerator.StartLoadingSceneFromGameplay(eButtonIntent.Next);
    }

    private void RestartLevel()
    {
        m_levelGenerator.StartLoadingSceneFromGameplay(eButtonIntent.Restart);
    }

    private void HomeLevel()
    {
        m_levelGenerator.StartLoadingSceneFromGameplay(eButtonIntent.Home);
    }

    internal void ShowSparkles(bool show)
    {
        SparklesMain.SetActive(show);
    }
}
