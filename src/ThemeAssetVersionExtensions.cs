using System.Collections.Generic;

public static class ThemeAssetVersionExtensions
{
	/// <summary>
	/// Returns the version of the first entry matching the theme, or 1 when none matches.
	/// </summary>
	public static int GetThemeAssetVersion(this List<ThemeAssetVersion> list, ThemeTypes theme)
	{
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].Theme == theme)
			{
				return list[i].Version;
			}
		}
		return 1;
	}
}
