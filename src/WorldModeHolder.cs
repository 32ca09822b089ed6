/*
 * Game-mode selector. Each deselected mode button switches the selection: it swaps which child is
 * shown under the deselect and select holders and stores the new mode in the global variables.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldModeHolder : MonoBehaviour 
{
    public Button btnChefDeselected;
    public Button btnCareerDeselected;
    public Button btnTimeAttackDeselected;

    public Transform DeselectHolder;
    public Transform SelectHolder;

    private MenuManager m_mngr;
    private GlobalVariables m_globalVars;

    private void Awake()
    {
        m_mngr = Singleton<DataLoader>.Instance.MenuManager;
        m_globalVars = Singleton<GlobalVariables>.Instance;

        btnChefDeselected.onClick.AddListener(OnClickChef);
        btnCareerDeselected.onClick.AddListener(OnClickCareer);
        btnTimeAttackDeselected.onClick.AddListener(OnClickTimeAttack);
    }

    private void OnClickChef()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        SelectGameMode(GlobalVariables.GamePlayMode.ChefChampionship);
    }

    private void OnClickTimeAttack()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();

        SelectGameMode(GlobalVariables.GamePlayMode.TimeAttack);
    }

    private void OnClickCareer()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        SelectGameMode(GlobalVariables.GamePlayMode.Career);
    }

    private void SelectGameMode(GlobalVariables.GamePlayMode mode)
    {
        // Children are picked by the enum's numeric value, so both holders must list one child per
        // mode in the same order as GamePlayMode.
        DeselectHolder.GetChild((int)m_globalVars.GameplayMode).gameObject.SetActive(true);
        // Showing the old mode before hiding the new one means that reselecting the current mode
        // still ends with its deselected child hidden and its selected child shown.
        DeselectHolder.GetChild((int)mode).gameObject.SetActive(false);

        SelectHolder.GetChild((int)m_globalVars.GameplayMode).gameObject.SetActive(false);
        SelectHolder.GetChild((int)mode).gameObject.SetActive(true);

        m_globalVars.GameplayMode = mode;
    }
}
