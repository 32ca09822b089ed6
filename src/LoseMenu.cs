/*
 * Lose screen that shows meal earnings, tips and the final total in red against the current
 * level's goal, with a native ad. Home and Restart both show an interstitial first and load the
 * next scene only from its callback, whatever the ad result.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoseMenu : Menu
{
    public Button btnHome;
    public Button btnRestart;

    public Text txtIngredientsScoreLose;
    public Text txtTipsScoreLose;
    public Text txtGoalFinalLose;

    public AdsFacebookNative AdsFacebookNativeLose;

    private LevelGenerator m_levelGenerator;

    internal override void Init (MenuManager mngr)
    {
        MenuType = eMenu.Lose;
        base.Init(mngr);

        // The generator is cached in Init rather than in Awake.
        m_levelGenerator = Singleton<LevelGenerator>.Instance;
    }

    protected override void Awake()
    {
        base.Awake();

        btnHome.onClick.AddListener(OnClickHome);
        btnRestart.onClick.AddListener(OnClickRestart);
    }

    internal override void Show ()
    {
        base.Show ();

        // When the score equals meals plus tips, both parts are shown as they are. Otherwise the
        // meal earnings are recomputed as score minus tips and written back to the generator, so
        // score 120 with tips 30 sets meals to 90, and the parts always add up to the shown total.
        if (m_levelGenerator.score == (m_levelGenerator.mealEarningFinal + m_levelGenerator.tipsEarningsFinal))
        {

            txtIngredientsScoreLose.text = m_levelGenerator.mealEarningFinal.ToString();

            txtTipsScoreLose.text = m_levelGenerator.tipsEarningsFinal.ToString();

            // CurrentLevel is one-based, hence the -1 when indexing the level list.
            txtGoalFinalLose.text = string.Format("<color=#ff0000ff>{0}</color>/{1}", (m_levelGenerator.mealEarningFinal + m_levelGenerator.tipsEarningsFinal), LevelsParser.ListOfLevels[Singleton<GlobalVariables>.Instance.CurrentLevel - 1].levelGoal.ToString());
        }
        else
        {

            m_levelGenerator.mealEarningFinal = m_levelGenerator.score - m_levelGenerator.tipsEarningsFinal;

            txtIngredientsScoreLose.text = m_levelGenerator.mealEarningFinal.ToString();

            txtTipsScoreLose.text = m_levelGenerator.tipsEarningsFinal.ToString();

            txtGoalFinalLose.text = string.Format("<color=#ff0000ff>{0}</color>/{1}", m_levelGenerator.score, LevelsParser.ListOfLevels[Singleton<GlobalVariables>.Instance.CurrentLevel - 1].levelGoal.ToString());

        }

        AdsFacebookNativeLose.Show();
    }

    private void OnClickRestart()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();

        // The scene loads only after the ad callback fires, and the success flag is ignored.
        Singleton<AdsManager>.Instance.ShowInterstitial(delegate(bool success) {
            m_levelGenerator.StartLoadingSceneFromGameplay(eButtonIntent.Restart);
        });
    }

    private void OnClickHome()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();

        Singleton<AdsManager>.Instance.ShowInterstitial(delegate(bool success) {
            m_levelGenerator.StartLoadingSceneFromGameplay(eButtonIntent.Home);
        });
    }

}
