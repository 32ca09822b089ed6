/*
 * Debug buttons that rewrite the player progress held by DataLoader.Instance. Each handler edits
 * the cached UserProgress in place and saves it. Most then reload MainScene so the scene rebuilds
 * from the changed data. The coin handler saves without reloading. Start links each button to its
 * handler, so every button field has to be assigned before Start runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq;
using System;

public class CheatManager : MonoBehaviour
{
    public Button btnResetProgress;
    public Button btnOpenSecondWorlds;
    public Button btnOpenAllWorlds;
    public Button btnTutorialDone;
    public Button btnAddMoney;

    public Button btnResetTimeChampion;

    /// <summary>
    /// Each AddListener call dereferences its button, so an unassigned field throws here and leaves
    /// the buttons after it unlinked.
    /// </summary>
    void Start () {
        btnOpenAllWorlds.onClick.AddListener(OnClickOpenAllWorlds);
        btnOpenSecondWorlds.onClick.AddListener(OnClickOpenSecondWorld);
        btnResetProgress.onClick.AddListener(OnClickResetProgress);
        btnTutorialDone.onClick.AddListener(OnClickSkipTutorial);
        btnAddMoney.onClick.AddListener(OnClickAddMoney);
        btnResetTimeChampion.onClick.AddListener(OnClickResetTime);
    }

    void OnClickResetTime()
    {
        var progress = DataLoader.Instance.UserProgress;
        // Stores the earliest possible DateTime, as text in the current culture's format, as the
        // last championship time.
        progress.ChefChampionshipLastTime = (DateTime.MinValue).ToString();
        DataLoader.Instance.SaveUserProgress();
        SceneManager.LoadScene("MainScene");
    }

    void OnClickAddMoney()
    {
        var progress = DataLoader.Instance.UserProgress;
        // Each click adds 1000 coins and saves, with no scene reload.
        progress.Coins += 1000;
        DataLoader.Instance.SaveUserProgress();
    }

    /// <summary>
    /// Marks every level in every world passed with one star; the all-worlds handler does the same
    /// with three stars.
    /// </summary>
    private void OnClickOpenSecondWorld()
    {
        var progress = DataLoader.Instance.UserProgress;
        foreach (var w in progress.Worlds)
        {
            foreach (var l in w.Levels)
            {
                l.Stars = 1;
                l.State = eLevelState.PASSED;
            }
        }
        DataLoader.Instance.SaveUserProgress();
        SceneManager.LoadScene("MainScene");
    }

    void OnClickSkipTutorial()
    {
        var progress = DataLoader.Instance.UserProgress;
        progress.TutorialPassed = true;
        // Needs a WORLD_1 entry with at least two levels; otherwise FirstOrDefault gives null or
        // the indexing throws, and nothing is saved.
        var world = progress.Worlds.Where(x => x.World == eWorldType.WORLD_1).FirstOrDefault();
        world.Levels[0].Stars = 3;
        world.Levels[0].State = eLevelState.PASSED;
        // Only the first level is passed and the second opened, so play resumes from level two.
        world.Levels[1].State = eLevelState.OPENED;
        DataLoader.Instance.SaveUserProgress();
        SceneManager.LoadScene("MainScene");
    }

    void OnClickResetProgress()
    {
        // A fresh progress is saved and the cache cleared, so the next load starts from it.
        DataLoader.Instance.SaveUserProgress(new UserProgress());
        DataLoader.Instance.UserProgress = null;
        SceneManager.LoadScene("MainScene");
    }

    private void OnClickOpenAllWorlds()
    {
        var progress = DataLoader.Instance.UserProgress;
        foreach (var w in progress.Worlds)
        {
            foreach(var l in w.Levels)
            {
                l.Stars = 3;
                l.State = eLevelState.PASSED;
            }
        }
        DataLoader.Instance.SaveUserProgress();
        SceneManager.LoadScene("MainScene");
    }
}
