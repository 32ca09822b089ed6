/// <summary>
/// Every screen and popup MenuManager opens; each Menu sets its own in Init.
/// </summary>
public enum eMenu
{
	Main,
	MainGame,
	WorldChooser,
	LevelChooser,
	Shop,
	SettingsPopup,
	MessagePopup,
	MessagePopupTwoButtons,
	DialogPopup,
	DoubleCoinsPopup,
	RatePopup,
	FacebookPopup,
	VkontaktePopup,
	VkontakteFriendsPopup,
	LoadingMenu,
	GoalPopup,
	UnlockedPopup,
	PausePopup,
	LevelCompletePopup,
	Win,
	Lose,
	TimeAttackEnd,
	ChefChampionship
}
