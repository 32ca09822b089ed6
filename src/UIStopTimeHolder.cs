/*
 * Time-freeze button for the level. Awake unlocks it unless the mode is the chef championship or
 * the current level is below the required minimum. When unlocked, a click freezes the level timer;
 * when locked, it pauses the game and shows a popup whose close callback makes the game active
 * again. Both cases fire a button-click analytics event.
 */
using UnityEngine.UI;
using UnityEngine;

public class UIStopTimeHolder : MonoBehaviour 
{
    public Button btnStop;
    public Image imgLocked;

    private bool m_IsEnabled;
    private MenuManager m_mngr;

    private void Awake()
    {
        m_mngr = FindObjectOfType<MenuManager>();
        btnStop.onClick.AddListener(OnClickButton);
        GlobalVariables globalVars = Singleton<GlobalVariables>.Instance;

        if ((globalVars.GameplayMode != GlobalVariables.GamePlayMode.ChefChampionship) && (globalVars.CurrentLevel >= Singleton<DataLoader>.Instance.GameSettings.BOOSTER_TIME_FREEZE_MIN_LEVEL))
        {
            Enable();
        }
        else
        {
            m_IsEnabled = false;
        }
    }

    private void OnClickButton()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        
        if (m_IsEnabled == true)
        {
            Singleton<LevelTimer>.Instance.TimeFreeze();
        }
        else
        {
            // Pausing first keeps the timer stopped while the popup is open.
            Singleton<LevelTimer>.Instance.PauseGame();
            ShowMessage();
        }

        Singleton<AnalyticsManager>.Instance.EventFire(new ButtonClickEvent() { Type = eButtonType.InGameStopTime });
    }

    internal void Enable()
    {
        m_IsEnabled = true;
        btnStop.interactable = true;
        btnStop.GetComponent<Image>().color = Color.white;
        imgLocked.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only blocks the button; m_IsEnabled and the unlocked look stay unchanged.
    /// </summary>
    internal void Disable()
    {
        btnStop.interactable = false;
    }

    private void ShowMessage()
    {
        string message = Localizator.Get("item_name_time_freeze");
        int levelNumber = Singleton<DataLoader>.Instance.GameSettings.BOOSTER_TIME_FREEZE_MIN_LEVEL;

        // The callback undoes the PauseGame call made before the popup was shown.
        m_mngr.ShowPopUpMessage(Localizator.Get("popup_power_locked_title"),
            string.Format(Localizator.Get("popup_power_locked_message"), message, levelNumber),
            () => Singleton<LevelTimer>.Instance.SetGameActive());
    }
}
