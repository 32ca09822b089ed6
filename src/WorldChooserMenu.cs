/*
 * World selection screen: the arrow buttons animate a carousel of worlds and step
 * WorldSelectedIndex, and the play buttons go to gameplay or the level chooser depending on the
 * gameplay mode. Tapping play on a locked world plays LockedWorldClick on that world's holder
 * instead. Awake caches the data loader and global variables and wires the buttons. Init collects
 * the WorldHolder children once and initialises them on every call, and Show fills the coin and
 * star counters.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class WorldChooserMenu: Menu
{
    public Button btnBack;
    public Button btnCoin;
    public Text txtCoinWorldChooser;
    public Button btnPlay;
    public Button btnArrowLeft;
    public Button btnArrowRight;
    public Button btnSectionPlay;
    public Button btnSectionLeft;
    public Button btnSectionRight;
    public Text txtStarsCurrentWorldChooser;
    public Animator WorldsHolderAnim;
    public AdsFacebookNative AdsFacebookNativeWorldChose;
    public Animator WorldChooseHolderAnim;

    /// <summary>
    /// Filled lazily in Init from the carousel animator's children, including inactive ones.
    /// </summary>
    private WorldHolder[] m_worldHolders;
    private GlobalVariables m_globalVars;
    private DataLoader m_dataLoader;

    protected override void Awake()
    {
        base.Awake();

        m_dataLoader = Singleton<DataLoader>.Instance;
        m_globalVars = Singleton<GlobalVariables>.Instance;

        btnBack.onClick.AddListener(OnClickBack);
        btnCoin.onClick.AddListener(OnClickCoin);
        btnPlay.onClick.AddListener(OnClickPlay);
        btnArrowLeft.onClick.AddListener(OnClickArrowLeft);
        btnArrowRight.onClick.AddListener(OnClickArrowRight);
        btnSectionPlay.onClick.AddListener(OnClickSectionPlay);
        // The section buttons share the main handlers, so both arrow pairs and both play buttons
        // behave the same way.
        btnSectionLeft.onClick.AddListener(OnClickArrowLeft);
        btnSectionRight.onClick.AddListener(OnClickArrowRight);
    }

    internal override void Init(MenuManager mngr)
    {
        MenuType = eMenu.WorldChooser;
        base.Init(mngr);

        // The holders are collected once, but each holder's Init runs on every Init call.
        if (m_worldHolders == null)
        {
            m_worldHolders = WorldsHolderAnim.gameObject.GetComponentsInChildren<WorldHolder>(true);
        }

        for (int i = 0; i < m_worldHolders.Length; i++)
        {
            m_worldHolders[i].Init();
        }
    }

    internal override void Show()
    {
        base.Show();
        // Coins come from the saved user progress and the star total from the global variables,
        // and both are refreshed on every show.
        txtCoinWorldChooser.text = m_dataLoader.UserProgress.Coins.ToString();
        txtStarsCurrentWorldChooser.text = m_globalVars.CurrentAllStars.ToString();
        AdsFacebookNativeWorldChose.Show();
    }

    internal override void Hide(bool isPopup)
    {
        // The native ad is hidden before base.Hide, the reverse of Show.
        AdsFacebookNativeWorldChose.Hide();
        base.Hide(isPopup);
    }

    private void OnClickSectionPlay()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        StartModeOrLevelSelector();
    }

    /// <summary>
    /// The right arrow calls MoveLeftWorld, which raises WorldSelectedIndex; the left arrow calls
    /// MoveRightWorld, which lowers it.
    /// </summary>
    private void OnClickArrowRight()
    {
        Singleton<SoundManager>.Instance.Play_WorldChosse();
        MoveLeftWorld();
    }

    private void OnClickArrowLeft()
    {
        Singleton<SoundManager>.Instance.Play_WorldChosse();
        MoveRightWorld();
    }

    private void OnClickPlay()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        StartModeOrLevelSelector();
    }

    private void OnClickCoin()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        // The shop is opened through ShowPopUp, while Career play opens the level chooser through
        // ShowMenu.
        m_mngr.ShowPopUp(eMenu.Shop);
       
    }

    private void OnClickBack()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        // Back closes this menu through the manager and then sets the chooser holder animator to
        // its Empty clip.
        m_mngr.CloseMenu(eMenu.WorldChooser);
        PlayAnim("Empty");
    }

    internal void MoveLeftWorld()
    {
        // The clip is chosen from the world selected before the index changes: on WORLD_1 this
        // plays WorldsMove1 and then raises the index by one. Any other world only logs a message,
        // but the index still changes.
        switch (m_globalVars.WorldSelected.World)
        {
            case eWorldType.WORLD_3:
                WorldsHolderAnim.Play("WorldsMove3");
                break;
            case eWorldType.WORLD_1:
                WorldsHolderAnim.Play("WorldsMove1");
                break;
            case eWorldType.WORLD_2:
                WorldsHolderAnim.Play("WorldsMove2");
                break;
            default:
                Debug.Log("greska u GlobalVariables.numberOfWorld " + m_globalVars.WorldSelectedIndex);
                break;
        }
        // This method applies no bound or wrap-around to the index.
        m_globalVars.WorldSelectedIndex++;
    }

    internal void MoveRightWorld()
    {
        // The reverse clips mirror MoveLeftWorld: on WORLD_1 this plays WorldsMove3Reverse and
        // then lowers the index by one; an unknown world only logs a message.
        switch (m_globalVars.WorldSelected.World)
        {
            case eWorldType.WORLD_3:
                WorldsHolderAnim.Play("WorldsMove2Reverse");
                break;
            case eWorldType.WORLD_1:
                WorldsHolderAnim.Play("WorldsMove3Reverse");
                break;
            case eWorldType.WORLD_2:
                WorldsHolderAnim.Play("WorldsMove1Reverse");
                break;
            default:
                Debug.Log("greska u GlobalVariables.numberOfWorld " + m_globalVars.WorldSelectedIndex);
                break;
        }
        m_globalVars.WorldSelectedIndex--;
    }

    /// <summary>
    /// Championship and TimeAttack load the GamePlay scene straight away and, for an open world,
    /// stop the menu music; Career opens the level chooser. World 1 is never checked for being open.
    /// </summary>
    internal void StartModeOrLevelSelector()
    {
        // A gameplay mode or world that none of these cases matches leaves the method doing
        // nothing.
        switch (m_globalVars.GameplayMode)
        {
            case GlobalVariables.GamePlayMode.ChefChampionship:
                Debug.Log("Pusti SAMPIONAT mode");
                // The music stops only when the selected world is open, so tapping a locked world
                // keeps the menu music playing.
                if (m_globalVars.WorldIsOpen(m_globalVars.WorldSelected.World))
                    Singleton<SoundManager>.Instance.Stop_MenuMusic();
                switch (m_globalVars.WorldSelected.World)
                {
                    case eWorldType.WORLD_3:
                        if (m_globalVars.WorldIsOpen(eWorldType.WORLD_3))
                        {
                            // Gameplay starts by storing the GamePlay scene name in SceneToLoad
                            // and then showing the loading popup; the same pair is used for each
                            // open world in both direct-play modes.
                            m_globalVars.SceneToLoad = "GamePlay";
                            m_mngr.ShowPopUp(eMenu.LoadingMenu);
                        }
                        else
                        {
                            // Holders are matched by GameObject name, so a scene object not named
                            // World3 gets no locked animation; FirstOrDefault returns null when
                            // nothing matches, hence the check.
                            WorldHolder wh3 = m_worldHolders.Where(x => x.name.Equals("World3")).FirstOrDefault();
                            if (wh3 != null)
                                wh3.PlayAnimLocked("LockedWorldClick");
                        }
                        break;
                    case eWorldType.WORLD_1:
                        m_globalVars.SceneToLoad = "GamePlay";
                        m_mngr.ShowPopUp(eMenu.LoadingMenu);
                        break;
                    case eWorldType.WORLD_2:
                        if (m_globalVars.WorldIsOpen(eWorldType.WORLD_2))
                        {
                            m_globalVars.SceneToLoad = "GamePlay";
                            m_mngr.ShowPopUp(eMenu.LoadingMenu);
                        }
                        else
                        {
                            // World 2's lock check and holder lookup mirror World 3's.
                            WorldHolder wh2 = m_worldHolders.Where(x => x.name.Equals("World2")).FirstOrDefault();
                            if (wh2 != null)
                                wh2.PlayAnimLocked("LockedWorldClick");
                        }
                        break;
                }
                break;
            case GlobalVariables.GamePlayMode.Career:
                //filter worlds and find the open one
                switch (m_globalVars.WorldSelected.World)
                {
                    // Career opens the level chooser as a menu and leaves both the music and
                    // SceneToLoad untouched.
                    case eWorldType.WORLD_3:
                        if (m_globalVars.WorldIsOpen(eWorldType.WORLD_3))
                        {
                            m_mngr.ShowMenu(eMenu.LevelChooser);
                        }
                        else
                        {
                            WorldHolder wh3 = m_worldHolders.Where(x => x.name.Equals("World3")).FirstOrDefault();
                            if (wh3 != null)
                                wh3.PlayAnimLocked("LockedWorldClick");
                        }
                        break;
                    case eWorldType.WORLD_1:
                        m_mngr.ShowMenu(eMenu.LevelChooser);
                        break;
                    case eWorldType.WORLD_2:
                        if (m_globalVars.WorldIsOpen(eWorldType.WORLD_2))
                        {
                            m_mngr.ShowMenu(eMenu.LevelChooser);
                        }
                        else
                        {
                            WorldHolder wh2 = m_worldHolders.Where(x => x.name.Equals("World2")).FirstOrDefault();
                            if (wh2 != null)
                                wh2.PlayAnimLocked("LockedWorldClick");
                        }
                        break;
                }
                break;
            // Time Attack repeats the Championship branch step for step, including the music stop;
            // only the debug message differs.
            case GlobalVariables.GamePlayMode.TimeAttack:
                Debug.Log("Pusti TIME-ATTACK mode");
                if (m_globalVars.WorldIsOpen(m_globalVars.WorldSelected.World))
                    Singleton<SoundManager>.Instance.Stop_MenuMusic();
                switch (m_globalVars.WorldSelected.World)
                {
                    case eWorldType.WORLD_3:
                        if (m_globalVars.WorldIsOpen(eWorldType.WORLD_3))
                        {
                            m_globalVars.SceneToLoad = "GamePlay";
                            m_mngr.ShowPopUp(eMenu.LoadingMenu);
                        }
                        else
                        {
                            WorldHolder wh3 = m_worldHolders.Where(x => x.name.Equals("World3")).FirstOrDefault();
                            if (wh3 != null)
                                wh3.PlayAnimLocked("LockedWorldClick");
                        }
                        break;
                    case eWorldType.WORLD_1:
                        m_globalVars.SceneToLoad = "GamePlay";
                        m_mngr.ShowPopUp(eMenu.LoadingMenu);
                        break;
                    case eWorldType.WORLD_2:
                        if (m_globalVars.WorldIsOpen(eWorldType.WORLD_2))
                        {
                            m_globalVars.SceneToLoad = "GamePlay";
                            m_mngr.ShowPopUp(eMenu.LoadingMenu);
                        }
                        else
                        {
                            WorldHolder wh2 = m_worldHolders.Where(x => x.name.Equals("World2")).FirstOrDefault();
                            if (wh2 != null)
                                wh2.PlayAnimLocked("LockedWorldClick");
                        }
                        break;
                }
                break;
        }
    }

    internal void PlayAnim(string clip)
    {
        // Plays the named clip on the chooser holder animator, which is separate from the carousel
        // animator the arrows use.
        WorldChooseHolderAnim.Play(clip);
    }

    internal override void RefreshCoins()
    {
        // Both guards cover a call made before Awake sets m_dataLoader or with the text reference
        // unassigned; in either case the method does nothing.
        if (txtCoinWorldChooser == null)
            return;
        if (m_dataLoader == null)
            return;
        txtCoinWorldChooser.text = m_dataLoader.UserProgress.Coins.ToString();
    }
}
