/*
 * Unlocks the three in-level power buttons found among its children by comparing the current level
 * with each power's minimum level from the game settings, then saves user progress. Awake must run
 * before Init or any Select call.
 */
using UnityEngine;

public class UIGoalPowersHolder : MonoBehaviour 
{
    private UIGoalHintArrowsHolder m_hintArrowHolder;
    private UIGoalTipMasterHolder m_tipMasterHolder;
    private UIGoalHappyTimeHolder m_happyTimeHolder;

    private void Awake()
    {
        m_happyTimeHolder = GetComponentInChildren<UIGoalHappyTimeHolder>();
        m_hintArrowHolder = GetComponentInChildren<UIGoalHintArrowsHolder>();
        m_tipMasterHolder = GetComponentInChildren<UIGoalTipMasterHolder>();
    }

    public void Init()
    {
        GlobalVariables globalVars = Singleton<GlobalVariables>.Instance;
        DataLoader loader = Singleton<DataLoader>.Instance;

        // Example: at current level 5 with a minimum of 5 the power is enabled; at level 4 it
        // stays locked.
        m_hintArrowHolder.Enable(globalVars.CurrentLevel >= loader.GameSettings.BOOSTER_HINT_ARROW_MIN_LEVEL);
        m_tipMasterHolder.Enable(globalVars.CurrentLevel >= loader.GameSettings.BOOSTER_TIPS_MASTER_MIN_LEVEL);
        m_happyTimeHolder.Enable(globalVars.CurrentLevel >= loader.GameSettings.BOOSTER_HAPPY_TIME_MIN_LEVEL);

        loader.SaveUserProgress(null);
    }

    internal void SelectHintArrows()
    {
        m_hintArrowHolder.Select();
    }

    internal void SelectTipMaster()
    {
        m_tipMasterHolder.Select();
    }
    internal void SelectHappyTime()
    {
        m_happyTimeHolder.Select();
    }
}
