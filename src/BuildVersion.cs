using System;

/// <summary>
/// The build's version, read from the version resource.
/// </summary>
[Serializable]
public class BuildVersion
{
	public int Major;
	public int Minor;
	public int Build;

	/// <summary>
	/// "Major.Minor.Build", e.g. "1.4.2".
	/// </summary>
	public override string ToString()
	{
		return string.Format("{0}.{1}.{2}", Major, Minor, Build);
	}
}
