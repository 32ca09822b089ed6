/// <summary>
/// A level's progress state. LOCKED comes first, so a new GameLevel starts locked.
/// </summary>
public enum eLevelState
{
	LOCKED,
	OPENED,
	PASSED
}
