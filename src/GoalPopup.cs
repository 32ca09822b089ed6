/*
 * Pre-level popup that shows the level header, goal, boosters and coins, with an optional reward
 * video for extra time. Show looks up the level in LevelsParser from the one-based CurrentLevel,
 * fills the texts for the gameplay mode, and reinitialises the powers holder. Play closes the
 * popup, starts the level through the level generator, and sends a start event with the booster
 * flags and whether the video was watched. The other members forward to the child powers and coins
 * holders found in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoalPopup : Menu 
{
    public Text txtHeader;
    public Text txtStartGoal;
    public Button btnPlay;
    public GameObject WatchVideoHolder;
    public AdsFacebookNative AdsFacebookNativeGoal;
  
    private LevelGenerator m_levelGenerator;
    private UIGoalPowersHolder m_powersHolder;
    private UIGoalCoinsHolder m_coinsHolder;
    private Button m_btnWatchVideo;

    internal override void Init(MenuManager mngr)
    {
        MenuType = eMenu.GoalPopup;
        base.Init(mngr);
    }

    protected override void Awake()
    {
        base.Awake();
        m_levelGenerator = Singleton<LevelGenerator>.Instance;
        // Child holders are searched including inactive objects, so they are found even when
        // hidden at wake time.
        m_powersHolder = GetComponentInChildren<UIGoalPowersHolder>(true);
        m_coinsHolder = GetComponentInChildren<UIGoalCoinsHolder>(true);

        btnPlay.onClick.AddListener(OnClickPlay);

        GlobalVariables.GamePlayMode currentGameMode = Singleton<GlobalVariables>.Instance.GameplayMode;
        // This is checked only when the component wakes; the holder keeps the state chosen here
        // across later shows until the video callback hides it.
        if (currentGameMode == GlobalVariables.GamePlayMode.Career && Singleton<AdsManager>.Instance.RewardIsReady)
        {
            WatchVideoHolder.SetActive(true);
            m_btnWatchVideo = WatchVideoHolder.GetComponentInChildren<Button>();

            if (m_btnWatchVideo != null)
            {
                m_btnWatchVideo.onClick.AddListener(OnClickWatchRewardVideo);
            }
        }
        else
        {
            WatchVideoHolder.SetActive(false);
        }
    }

    internal override void Show()
    {
        base.Show();

        GlobalVariables globVars = Singleton<GlobalVariables>.Instance;
        // CurrentLevel is one-based: level 1 reads ListOfLevels[0].
        int levelIndex = globVars.CurrentLevel - 1;
        Debug.Log("LEVEL GENERATOR: Goal Popup: current level = " + levelIndex);
        LevelsParser.LevelStruct currentLevel = LevelsParser.ListOfLevels[levelIndex];

        if (globVars.GameplayMode == GlobalVariables.GamePlayMode.Career)
        {
            SetHeaderText(string.Format(Localizator.Get("popup_goal_title_level"), globVars.CurrentLevel.ToString()));
            SetStartGoalText(currentLevel.levelGoal.ToString());
        }
        else if (globVars.GameplayMode == GlobalVariables.GamePlayMode.TimeAttack)
        {
            // Time Attack sets only the header and leaves the start goal text unchanged.
            SetHeaderText(Localizator.Get("popup_time_attack_title"));
        }
        
        InitPowers();
        AdsFacebookNativeGoal.Show();
    }

    internal override void Hide(bool isPopup)
    {
        // The native ad is hidden before base.Hide, the reverse of Show, which shows it after
        // base.Show.
        AdsFacebookNativeGoal.Hide();
        base.Hide(isPopup);
    }

    private void OnClickWatchRewardVideo()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        Singleton<AdsManager>.Instance.ShowRewardVideo(success => 
        {
            // The holder is hidden whatever the result, so this popup does not offer the video
            // again. Success sets TimeVideoWatched, which OnClickPlay later reports as
            // IsPlus15SecEnabled.
            WatchVideoHolder.SetActive(false);
            if (success)
            {
                Singleton<LevelTimer>.Instance.TimeVideoWatched = true;
                Singleton<AnalyticsManager>.Instance.EventFire(new VideoRewardEvent { Reward = VideoRewardEvent.eRewardType.Plus_15_Seconds });
            }
        });
    }

    private void OnClickPlay()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();
       
        m_mngr.ClosePopUp(eMenu.GoalPopup);
        // StartGameChange runs before StartGame, and the analytics event below reads the booster
        // flags after both calls.
        m_levelGenerator.StartGameChange();
        m_levelGenerator.StartGame();

        GlobalVariables glob = Singleton<GlobalVariables>.Instance;

        Singleton<AnalyticsManager>.Instance.EventFire(new GameStartEvent { 
            World = glob.WorldSelected.World, 
            Level = glob.CurrentLevel, 
            GamePlayMode = glob.GameplayMode, 
            IsBoosterHappyTimeEnabled = m_levelGenerator.happyTimePowerActive, 
            IsBoosterHintArrowsEnabled = m_levelGenerator.hintsPowerActive, 
            IsBoosterTipMasterEnabled = m_levelGenerator.tipsMasterPowerActive, 
            IsPlus15SecEnabled = Singleton<LevelTimer>.Instance.TimeVideoWatched 
        });
    }

    internal override void UpdateCoins(int coins)
    {
        m_coinsHolder.UpdateCoins(coins);
    }

    internal void InitPowers()
    {
        m_powersHolder.Init();
    }

    internal void SetHeaderText(string txt)
    {
        txtHeader.text = txt;
    }

    internal void SetStartGoalText(string txt)
    {
        txtStartGoal.text = txt;
    }

    internal void SelectHintArrows()
    {
        m_powersHolder.SelectHintArrows();
    }

    internal void SelectTipMaster()
    {
        m_powersHolder.SelectTipMaster();
    }

    internal void SelectHappyTime()
    {
        m_powersHolder.SelectHappyTime();
    }

    internal void PlayCoinsHolder(string anim)
    {
        m_coinsHolder.Play(anim);
    }

    internal void StartMoneyCounter(int coins)
    {
        m_coinsHolder.StartMoneyCounter(coins);
    }
}
