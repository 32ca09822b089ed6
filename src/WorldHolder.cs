/*
 * One world card on the world-select screen. Init picks the world by the object's name and shows
 * that world's earned stars and localized title. For worlds two and three it also hides the lock
 * once the player's total stars reach the configured threshold.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldHolder : MonoBehaviour 
{
    public Text txtWorld;
    public Text txtStarsCurrent;
    public GameObject Locked;

    private Animator m_animLocked = null;

	void Awake ()
    {
        // Locked may be unassigned, in which case the animator stays null and PlayAnimLocked does
        // nothing.
        if (Locked != null)
        {
            m_animLocked = Locked.GetComponent<Animator>();
        }
	}

    public void Init()
    {
        GlobalVariables globalVars = Singleton<GlobalVariables>.Instance;

        // Names other than World1, World2 or World3 leave the texts unchanged.
        if (name.Equals("World1"))
        {
            int stars = globalVars.GetWorldStars(eWorldType.WORLD_1);
            txtStarsCurrent.text = stars.ToString();
            txtWorld.text = string.Format(Localizator.Get("world_name"), 1);
        }
        else if (name.Equals("World2"))
        {
            int stars = globalVars.GetWorldStars(eWorldType.WORLD_2);
            txtStarsCurrent.text = stars.ToString();
            // Example: with a threshold of 30, a total of 30 stars unlocks the world and 29 keeps
            // it locked. The lock is only ever hidden here, never shown again.
            if (globalVars.CurrentAllStars >= Singleton<DataLoader>.Instance.GameSettings.MAX_STARS_TO_OPEN_WORLD_2)
            {
                Locked.SetActive(false);
            }

            txtWorld.text = string.Format(Localizator.Get("world_name"), 2);
        }
        else if (name.Equals("World3"))
        {
            int stars = globalVars.GetWorldStars(eWorldType.WORLD_3);
            txtStarsCurrent.text = stars.ToString();
            if (globalVars.CurrentAllStars >= Singleton<DataLoader>.Instance.GameSettings.MAX_STARS_TO_OPEN_WORLD_3)
            {
                Locked.SetActive(false);
            }

            txtWorld.text = string.Format(Localizator.Get("world_name"), 3);
        }
    }

    public void PlayAnimLocked(string anim)
    {
        if (m_animLocked != null)
        {
            m_animLocked.Play(anim);
        }
    }
}
