/// <summary>
/// Where leaving the gameplay scene goes: the next level, the same level again, or the main scene.
/// </summary>
public enum eButtonIntent
{
	Next,
	Restart,
	Home
}
