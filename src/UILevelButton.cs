/*
 * One level-select button. Init reads the level number from the object's name and clears the
 * stars. It then shows either the locked overlay, or the unlocked graphic with an idle sparkle for
 * opened levels and one star per earned star for completed ones. Clicking loads the level with
 * that number.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevelButton : MonoBehaviour
{
    public GameObject[] Stars;
    public GameObject Unlocked;
    public GameObject Locked;

    [System.NonSerialized]
    public int BtnId;

    private Button m_btnLevel;
    private Animator m_animUnlocked;

    private void Awake()
    {
        m_btnLevel = GetComponent<Button>();
        m_btnLevel.onClick.AddListener(OnClickButton);

        ResetStars();
    }

    internal void Init(GameLevel level)
    {
        // Fetched here rather than in Awake; it can be null, which the Play calls below check for.
        m_animUnlocked = Unlocked.GetComponent<Animator>();

        // Skips a five-character prefix, so an object named "Level12" yields "12".
        string name = this.name.Substring(5);
        int id = 1;
        // If parsing fails, BtnId keeps its previous value.
        if (int.TryParse(name, out id) == true)
        {
            BtnId = id;
        }

        ResetStars();

        if (level.State != eLevelState.LOCKED) //Opened or completed
        {
            m_btnLevel.interactable = true;

            if (level.State == eLevelState.OPENED)
            {
                Unlocked.SetActive(true);

                if (m_animUnlocked != null)
                {
                    m_animUnlocked.Play("LevelSelectSparkleIdle");
                }

                Locked.SetActive(false);
            }
            else //Completed
            {
                Unlocked.SetActive(true);
                if (m_animUnlocked != null)
                {
                    m_animUnlocked.Play("New State");
                }
                Locked.SetActive(false);

                // level.Stars must not exceed the length of Stars.
                for (int i = 0; i < level.Stars; i++)
                {
                    Stars[i].SetActive(true);
                }
            }

        }
        else
        {
            m_btnLevel.interactable = false;

            // An unlocked graphic that is still showing is returned to its default animation state
            // before it is hidden.
            if (Unlocked.activeSelf)
            {
                if (m_animUnlocked != null)
                {
                    m_animUnlocked.Play("New State");
                }
                Unlocked.SetActive(false);
            }

            Locked.SetActive(true);
        }
    }

    private void OnClickButton()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        Singleton<DataLoader>.Instance.MenuManager.LoadLevel(BtnId);
    }

    private void ResetStars()
    {
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].SetActive(false);
        }
    }
}
