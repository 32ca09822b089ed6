/// <summary>
/// Buttons whose clicks are reported to analytics by name.
/// </summary>
public enum eButtonType
{
	PlayMain,
	InGameStopTime,
	InGameAddTime,
	FacebookLike
}
