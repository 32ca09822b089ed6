/*
 * Base for every screen. Init stores the manager and deactivates every menu except Main and
 * MainGame. Show activates a menu and opens it through the IsOpen Animator flag, and Hide closes
 * it again.
 */
using UnityEngine;
using System.Collections;

public class Menu : MonoBehaviour
{
	internal eMenu MenuType;
	
	protected MenuManager m_mngr;
	protected Animator m_animator;
	
	/// <summary>
	/// Stored in GlobalVariables, so one count is shared by all menus, and each Show of any menu
	/// adds one.
	/// </summary>
	internal int NumberOfStarts
	{ 
		get
		{
			return Singleton<GlobalVariables>.Instance.MainMenuNumbersOfStarts;
		}
		
		private set
		{
			Singleton<GlobalVariables>.Instance.MainMenuNumbersOfStarts = value;
		}
	}
	
	#region MONOBEHAVIOURS
	protected virtual void Awake ()
	{
		m_animator = GetComponent<Animator>();
		
		(GetComponent<RectTransform>()).offsetMin = new Vector2(0, 0);
		(GetComponent<RectTransform>()).offsetMax = new Vector2(0, 0);
	}

	protected virtual void Start ()
	{
	
	}
	#endregion

	internal virtual void Init(MenuManager mngr)
	{
		m_mngr = mngr;
		
		if(MenuType != eMenu.Main && MenuType != eMenu.MainGame)
		{
			gameObject.SetActive(false);
		}
	}

	internal virtual void Show()
	{
		NumberOfStarts += 1;
		
        gameObject.SetActive(true);
		
		m_animator.SetBool("IsOpen", true);
		
		AdsManager ads = Singleton<AdsManager>.Instance;

		if (ads != null)
        {
            ads.ShowBanner(MenuType);
        }
	}
	
	internal virtual void Hide(bool isPopup)
	{
		StartCoroutine(StartHide(isPopup));
	}

    private IEnumerator StartHide(bool isPopup)
	{
		m_animator.SetBool("IsOpen", false);

	    // Popups wait 1.2 seconds so the close animation can play before they are deactivated;
	    // other menus are deactivated at once.
	    if (isPopup)
	    {
		    yield return new WaitForSeconds(1.2f);
	    }

	    gameObject.SetActive(false);
	}
	
	internal virtual void RefreshCoins()
	{
	
	}

    internal virtual void ResetObject()
    {
        gameObject.SetActive(false);
    }
	
	internal virtual void UpdateCoins(int coins)
	{
	
	}
}
