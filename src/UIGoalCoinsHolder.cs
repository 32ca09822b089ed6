/*
 * Shows the player's coin goal total. Tapping the coin button plays a click and opens the shop
 * popup through the menu manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGoalCoinsHolder : MonoBehaviour 
{
    public Text txtNumberOfCoinsGoal;
    public Button btnCoin;

    private MenuManager m_mngr;
    private Animator m_anim;

    private void Awake()
    {
        m_mngr = Singleton<DataLoader>.Instance.MenuManager;
        m_anim = GetComponent<Animator>();

        btnCoin.onClick.AddListener(OnClickCoin);
    }

    private void OnClickCoin()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        m_mngr.ShowPopUp(eMenu.Shop);
    }

    public void UpdateCoins(int coins)
    {
        txtNumberOfCoinsGoal.text = coins.ToString();
    }

    internal void Play(string anim)
    {
        m_anim.Play(anim);
    }

    internal void StartMoneyCounter(int coins)
    {
        // The counting coroutine runs on this component, so Unity stops it if this object is
        // deactivated or destroyed.
        StartCoroutine(m_mngr.MoneyCounter(coins, txtNumberOfCoinsGoal));
    }
}
