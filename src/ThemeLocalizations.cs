/*
 * Maps themes to display names and loading texts, and parses a theme from its enum name.
 */
using System;
using UnityEngine;

public static class ThemeLocalizations
{
	/// <summary>
	/// Unlisted themes get an empty string, which ThemeUnlockedView shows as the name.
	/// </summary>
	public static string GetName(ThemeTypes theme)
	{
		switch (theme)
		{
		case ThemeTypes.NewYork:
			return "New York";
		case ThemeTypes.Rio:
			return "Rio de Janeiro";
		case ThemeTypes.SF:
			return "San Francisco";
		case ThemeTypes.HA:
			return "Transylvania";
		case ThemeTypes.XM:
			return "North Pole";
		case ThemeTypes.SHA:
			return "Shanghai";
		case ThemeTypes.PAR:
			return "Paris";
		case ThemeTypes.SYD:
			return "Sydney";
		case ThemeTypes.VEGAS:
			return "Las Vegas";
		case ThemeTypes.CAIRO:
			return "Cairo";
		case ThemeTypes.MONTREAL:
			return "Montreal";
		case ThemeTypes.HAWAII:
			return "Hawaii";
		case ThemeTypes.TOKYO:
			return "Tokyo";
		case ThemeTypes.OKTOBER:
			return "Berlin";
		case ThemeTypes.HAUNTED:
			return "Halloween";
		case ThemeTypes.CHRISTMAS:
			return "Christmas";
		case ThemeTypes.ROME:
			return "Rome";
			default:
				return string.Empty;
		}
	}

	public static string LoadingText(ThemeTypes theme)
	{
		// Only NewYork and Rio get a city-specific text; every other theme gets the plain text.
		if (theme == ThemeTypes.NewYork)
		{
			return "Loading New York";
		}
		if (theme != ThemeTypes.Rio)
		{
			return "Loading";
		}
		return "Loading Rio de Janeiro";
	}

	/// <summary>
	/// On failure theme stays NewYork. A name's position in the array, which is ordered by value,
	/// is cast back, so a match is right only while values run 0, 1, 2 without gaps.
	/// </summary>
	public static bool TryGetThemeFromID(string id, out ThemeTypes theme)
	{
		theme = ThemeTypes.NewYork;
		string[] names = Enum.GetNames(typeof(ThemeTypes));
		for (int i = 0; i < names.Length; i++)
		{
			if (names[i] == id)
			{
				theme = (ThemeTypes)i;
				return true;
			}
		}
		return false;
	}
}
