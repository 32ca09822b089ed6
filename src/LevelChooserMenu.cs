/*
 * Shows the level list for the selected world. On each Show it refreshes the coin and star totals,
 * sets the world title, binds every level button found under Content to the matching level data,
 * scrolls to the row of the last opened level, and shows a native ad that Hide removes again.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelChooserMenu : Menu
{
    public RectTransform Content;

    public Text txtCoinlLevelsChooser;
    public Text txtStarsCurrentLevelChooser;
    public Text LevelChooseText;

    public Button btnBack;
    public Button btnCoin;

    public AdsFacebookNative AdsFacebookNativeLevelSelect;

    private DataLoader m_dataLoader;
    private GlobalVariables m_globalVars;
    private UILevelButton[] m_levelButtons;

    internal override void Init (MenuManager mngr)
    {
        MenuType = eMenu.LevelChooser;
        base.Init(mngr);
    }

    protected override void Awake()
    {
        base.Awake();

        m_dataLoader = Singleton<DataLoader>.Instance;
        m_globalVars = Singleton<GlobalVariables>.Instance;

        btnBack.onClick.AddListener(OnClickBack);
        btnCoin.onClick.AddListener(OnClickCoin);

        m_levelButtons = Content.GetComponentsInChildren<UILevelButton>();
    }

    private void OnClickLevelButton(Button button)
    {
        // Button names are expected to be a five-character prefix followed by the level number, so
        // "Level7" gives 7. A name that doesn't parse does nothing, not even the click sound.
        string idAsString = button.name.Substring(5);
        int idAsInt = 1;

        if (int.TryParse(idAsString, out idAsInt))
        {
            Singleton<SoundManager>.Instance.Play_ButtonClick();
            m_mngr.LoadLevel(idAsInt);
        }
    }

    private void OnClickCoin()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        m_mngr.ShowPopUp(eMenu.Shop);
    }

    private void OnClickBack()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();

        m_mngr.CloseMenu(eMenu.LevelChooser);
        m_mngr.SetArrivingStateOfWorldChooser();
    }

    internal override void Show ()
    {
        base.Show ();
       
        PrepareLevel();

        txtStarsCurrentLevelChooser.text = m_globalVars.CurrentAllStars.ToString();

        AdsFacebookNativeLevelSelect.Show();
    }
    internal override void Hide(bool isPopup)
    {
        AdsFacebookNativeLevelSelect.Hide();
        base.Hide(isPopup);
    }
    internal override void RefreshCoins()
    {
        // Returns silently if the text is unassigned or the loader has not been cached yet, since
        // Awake is where the loader is set.
        if (txtCoinlLevelsChooser == null)
            return;

        if (m_dataLoader == null)
            return;

        txtCoinlLevelsChooser.text = m_dataLoader.UserProgress.Coins.ToString();
    }
    private void PrepareLevel()
    {
        txtCoinlLevelsChooser.text = m_dataLoader.UserProgress.Coins.ToString();

        // Only the three known worlds set a title, and any other value leaves the previous text in
        // place.
        switch (m_globalVars.WorldSelected.World)
        {
            case eWorldType.WORLD_3:
                LevelChooseText.text = string.Format(Localizator.Get("world_name"), 3);
                break;
            case eWorldType.WORLD_1:
                LevelChooseText.text = string.Format(Localizator.Get("world_name"), 1);
                break;
            case eWorldType.WORLD_2:
                LevelChooseText.text = string.Format(Localizator.Get("world_name"), 2);
                break;
        }

        PrepareLevelButtons();
    }

    private void PrepareLevelButtons()
    {
        int maximumIndex = 0;


        // Button i takes the world's level i, so the world must list at least as many levels as
        // there are buttons. Each later opened level overwrites maximumIndex, so it ends as the
        // last opened index.
        for (int i = 0; i < m_levelButtons.Length; i++) {

            var lvl = m_globalVars.WorldSelected.Levels[i];

            m_levelButtons[i].Init(lvl);

            if (lvl.State == eLevelState.OPENED)
            {
                maximumIndex = i;
            }
        }

        // Buttons sit in rows of five. For example, maximumIndex 23 gives row 4, then 4/10 = 0.4,
        // and a scroll position of 1 - 0.4 + 0.02 = 0.62, where 1 is the top. With no opened level
        // the list stays at row 0.
        var y = maximumIndex / 5;

        var sr = Content.GetComponentInParent<ScrollRect>();
        var normalized = (y / 10.0f);

        sr.verticalNormalizedPosition = (1.0f - normalized) + 0.02f;
    }
}
