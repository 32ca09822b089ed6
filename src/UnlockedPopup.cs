/*
 * Popup announcing an item unlocked by the current level. Show looks up the level entry and the
 * player's selected world, then passes that world's localized title, message and sprite to
 * SetMessage, which also fires an item-unlocked analytics event. OK hands control to the manager,
 * which closes this popup and starts the goal popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockedPopup : Menu
{
	public Button btnOk;

	public Text txtTitle;
	public Text txtMessage;
	public Image imgItem;

	internal override void Init(MenuManager mngr)
	{
		MenuType = eMenu.UnlockedPopup;

		base.Init(mngr);
	}

    protected override void Awake()
    {
        base.Awake();
        btnOk.onClick.AddListener(OnClickOk);
    }

    internal override void Show()
    {
        base.Show();

        GlobalVariables _globalVariables = Singleton<GlobalVariables>.Instance;

        // CurrentLevel is 1-based, so level 1 reads entry 0; levelUnlockedItem is likewise a
        // 1-based index into the world's sprite array.
        LevelsParser.LevelStruct _levelData = LevelsParser.ListOfLevels[_globalVariables.CurrentLevel - 1];

        eWorldType _currentWorld = _globalVariables.WorldSelected.World;

        // A world other than the first three sets nothing, so the texts and sprite from any
        // earlier Show remain and no event fires.
        if (_currentWorld == eWorldType.WORLD_1)
        {
            SetMessage(Localizator.Get(_levelData.levelUnlockedTitleWorld1),Localizator.Get(_levelData.levelUnlockedMessageWorld1),Singleton<LevelGenerator>.Instance.UnlockedSpritesWorld1[_levelData.levelUnlockedItem - 1]);
        }
        else if (_currentWorld == eWorldType.WORLD_2)
        {
            SetMessage(Localizator.Get(_levelData.levelUnlockedTitleWorld2), Localizator.Get(_levelData.levelUnlockedMessageWorld2), Singleton<LevelGenerator>.Instance.UnlockedSpritesWorld2[_levelData.levelUnlockedItem - 1]);
        }
        else if (_currentWorld == eWorldType.WORLD_3)
        {
            SetMessage(Localizator.Get(_levelData.levelUnlockedTitleWorld3), Localizator.Get(_levelData.levelUnlockedMessageWorld3), Singleton<LevelGenerator>.Instance.UnlockedSpritesWorld3[_levelData.levelUnlockedItem - 1]);
        }
    }

    void OnClickOk()
    {
        Singleton<SoundManager>.Instance.Play_ButtonClick();
        m_mngr.CloseUnlockedPopUpAndStartGoalPopUp();
    }

    public void SetMessage(string title, string message, Sprite image)
	{
        txtTitle.text = title;
        txtMessage.text = message;
        imgItem.sprite = image;

        Singleton<AnalyticsManager>.Instance.EventFire(new ItemUnlockedEvent() { ItemDescription = title });
    }
}
