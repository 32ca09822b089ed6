/// <summary>
/// Rich-text color names for log lines; the member name is written into the color tag.
/// </summary>
public enum Colors
{
	cyan
}
