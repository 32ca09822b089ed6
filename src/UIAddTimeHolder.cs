/*
 * Decides once in Awake whether the add-time booster can be used, then sends each click either to
 * the level timer or to a lock notice. The locked path pauses the game and shows a message popup
 * whose close callback reactivates it, so the pause and the resume stay paired. An analytics click
 * event fires on both paths.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Add-time booster button. It is unlocked outside Chef Championship from BOOSTER_ADD_TIME_MIN_LEVEL on;
/// when locked it pauses the game and explains the lock.
/// </summary>
public class UIAddTimeHolder : MonoBehaviour
{
    public Image imgLocked;
    public Button btnAddTime;

    private bool m_IsEnabled;
    private MenuManager m_mngr;

    private void Awake()
    {
        m_mngr = FindObjectOfType<MenuManager>();

        btnAddTime.onClick.AddListener(OnClickButton);
        
        GlobalVariables gv = Singleton<GlobalVariables>.Instance;

        // Set active if need to check
        if (gv.GameplayMode != GlobalVariables.GamePlayMode.ChefChampionship && gv.CurrentLevel >= Singleton<DataLoader>.Instance.GameSettings.BOOSTER_ADD_TIME_MIN_LEVEL)
        {
            Enable();
        }
        else
        {
            // The locked state only sets the flag; the button tint and the lock icon keep whatever
            // state the scene gave them.
            m_IsEnabled = false;
        }
    }

    void OnClickButton()
	{
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        if (m_IsEnabled)
		{
			Singleton<LevelTimer>.Instance.AddTime();
		}
		else
		{
            Singleton<LevelTimer>.Instance.PauseGame();
			ShowMessage();
        }

        Singleton<AnalyticsManager>.Instance.EventFire(new ButtonClickEvent() { Type = eButtonType.InGameAddTime });
    }

	internal void Enable()
	{
		m_IsEnabled = true;
        btnAddTime.interactable = true;
        btnAddTime.GetComponent<Image>().color = Color.white;
		imgLocked.gameObject.SetActive(false);
	}

	internal void Disable()
	{
		 // Disable only blocks clicks and leaves m_IsEnabled as it was.
		 btnAddTime.interactable = false;
	}

	private void ShowMessage()
	{
        string pname = Localizator.Get("item_name_add_time");
        int lvl = Singleton<DataLoader>.Instance.GameSettings.BOOSTER_ADD_TIME_MIN_LEVEL;

        // The localized template receives the item name and the minimum level as format arguments
        // 0 and 1.
        m_mngr.ShowPopUpMessage(Localizator.Get("popup_power_locked_title"), string.Format(Localizator.Get("popup_power_locked_message"), pname, lvl), delegate
        {
            Singleton<LevelTimer>.Instance.SetGameActive();
        });
    }
}
