using System;

/// <summary>
/// Pairs a theme with an asset version, read from JSON keys.
/// </summary>
public class ThemeAssetVersion
{
	[JsonSerializable("theme")]
	public ThemeTypes Theme
	{
		get;
		private set;
	}

	[JsonSerializable("version")]
	public int Version
	{
		get;
		private set;
	}
}
