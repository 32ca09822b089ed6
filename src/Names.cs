/// <summary>
/// Shared string constants: Resources asset paths, the storage key for user progress and scene
/// names, all internal to the assembly.
/// </summary>
public class NAMES
{
	internal const string PREFAB_GARLEVAN_DATA = "garlevandata";
	internal const string PREFAB_GAME_SETTINGS = "gamesettings";
	internal const string PREFAB_GAME_VERSION = "version";
	internal const string PREFAB_APP_STORE = "store";

	/// <summary>
	/// DataLoader uses this same key for both loading and saving, so changing it orphans existing
	/// saves.
	/// </summary>
	internal const string KEY_USER_PROGRESS = "user_progress";

	internal const string SCENE_SPLASH	= "Splash";
	internal const string SCENE_GAME_PLAY	= "GamePlay";
	internal const string SCENE_MAIN_SCENE	= "MainScene";
	internal const string SCENE_LOADING_GAME_PLAY	= "LoadingGamePlayScene";
}
