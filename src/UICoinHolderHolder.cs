/*
 * Coin counter widget. Its button opens the shop popup, refreshes the coin display and pauses the
 * level timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICoinHolderHolder : MonoBehaviour
{
    Text m_txtCoins;
    Animator m_anim;
    Button m_btnCoins;

    private void Awake()
    {
        m_anim = GetComponent<Animator>();
        // Both lookups take the first matching component in this object's hierarchy, including
        // this object itself.
        m_btnCoins = GetComponentInChildren<Button>();
        m_btnCoins.onClick.AddListener(OnClickCoins);
        m_txtCoins = GetComponentInChildren<Text>();
    }

    void OnClickCoins()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        Singleton<DataLoader>.Instance.MenuManager.ShowPopUp(eMenu.Shop);
        Singleton<DataLoader>.Instance.MenuManager.RefreshCoins();
        Singleton<LevelTimer>.Instance.PauseGame();
    }

    internal void Play(string anim)
    {
        m_anim.Play(anim);
    }

    internal void SetText(string txt)
    {
        m_txtCoins.text = txt;
    }
}
