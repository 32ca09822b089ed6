/// <summary>
/// Wraps a string in a rich-text color tag, e.g. "text".Colored(Colors.cyan) gives
/// "&lt;color=cyan&gt;text&lt;/color&gt;".
/// </summary>
public static class ColoredExtension
{
	public static string Colored(this string text, Colors color)
	{
		return string.Format("<color={0}>{1}</color>", color, text);
	}
}
