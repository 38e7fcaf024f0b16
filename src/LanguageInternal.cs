/*
 * The constructor selects the default language; the Instance getter builds it on first use from
 * default LocalizationSettings. Select fills two maps from text set name to key/value map: one for
 * the current language and one for the default. When both are the same language, or the current
 * language's file is missing, the two maps are the same dictionary. Get searches the current sets
 * first, then the default sets, and returns "[KEY]" when neither has the key. SwitchLanguage runs
 * Select again and then raises languageUpdated.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The current language behind the static Language facade. A language's strings are read from the
/// text file Resources/Languages/CODE.txt: one "KEY=Value" a line, "\n" for a line break, and a
/// "[Name]" line before each further text set (lines above the first one go to "Default").
/// A language without a file, and any key its file lacks, falls back to the default language.
/// </summary>
public class LanguageInternal
{
	/// <summary>
	/// The set that lines before the first "[Name]" header go into.
	/// </summary>
	public const string DefaultTextSet = "Default";

	static LanguageInternal instance;

	public LocalizationSettings settings;
	public event Action languageUpdated;

	LanguageCode currentLanguage;
	CultureInfo cultureInfo;
	/// <summary>
	/// The current language's sets, or the same object as defaultTextSets when they coincide.
	/// </summary>
	Dictionary<string, Dictionary<string, string>> textSets;
	Dictionary<string, Dictionary<string, string>> defaultTextSets;

	public static LanguageInternal Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new LanguageInternal(new LocalizationSettings());
			}
			return instance;
		}
	}

	public CultureInfo CultureInfo
	{
		get { return cultureInfo; }
	}

	public char ThousandSeperator
	{
		// The first character of the culture's group separator: ',' for en, and also for the
		// invariant fallback.
		get { return cultureInfo.NumberFormat.NumberGroupSeparator[0]; }
	}

	LanguageInternal(LocalizationSettings settings)
	{
		this.settings = settings;
		Select(settings.defaultLanguage);
	}

	public LanguageCode CurrentLanguage()
	{
		return currentLanguage;
	}

	public string FormatNumber(int number)
	{
		// "N0" groups thousands and drops decimals: 1234567 prints as "1,234,567" in en and
		// "1.234.567" in de.
		return number.ToString("N0", cultureInfo);
	}

	public string FormatNumber(long number)
	{
		return number.ToString("N0", cultureInfo);
	}

	public string Get(string key)
	{
		string value;
		// Each of the current language's sets is tried, and the first one in dictionary order that
		// has the key wins, so a key repeated across sets resolves to one of them; the default
		// language is searched the same way.
		if (TryGet(textSets, key, out value) || TryGet(defaultTextSets, key, out value))
		{
			return value;
		}
		return "[" + key + "]";
	}

	public string Get(string key, string textSet)
	{
		Dictionary<string, string> set;
		string value;
		// Only the named set is searched, first in the current language and then in the default
		// language.
		if ((textSets.TryGetValue(textSet, out set) && set.TryGetValue(key, out value)) ||
			(defaultTextSets.TryGetValue(textSet, out set) && set.TryGetValue(key, out value)))
		{
			return value;
		}
		return "[" + key + "]";
	}

	public UnityEngine.Object GetAsset(string name)
	{
		return GetAsset(name, typeof(UnityEngine.Object));
	}

	/// <summary>
	/// Loads Resources/Languages/CODE/name of the current language, else of the default language.
	/// </summary>
	public UnityEngine.Object GetAsset(string name, Type type)
	{
		UnityEngine.Object asset = Resources.Load(settings.resourcesFolder + "/" + currentLanguage.ToString() + "/" + name, type);
		// The default language is only tried when it differs from the current one, which avoids a
		// second identical load.
		if (asset == null && currentLanguage != settings.defaultLanguage)
		{
			asset = Resources.Load(settings.resourcesFolder + "/" + settings.defaultLanguage.ToString() + "/" + name, type);
		}
		return asset;
	}

	public IEnumerable<string> GetKeysInSheet(string textSet)
	{
		Dictionary<string, string> set;
		if (textSets.TryGetValue(textSet, out set))
		{
			return set.Keys;
		}
		// An unknown set yields an empty sequence; only the current language's sets are consulted.
		return new string[0];
	}

	public string[] GetLanguages()
	{
		// The language codes come back as enum names, such as "EN".
		string[] languages = new string[settings.languages.Length];
		for (int i = 0; i < languages.Length; i++)
		{
			languages[i] = settings.languages[i].ToString();
		}
		return languages;
	}

	/// <summary>
	/// Only a language listed in the settings is switched to; false leaves the current one.
	/// </summary>
	public bool SwitchLanguage(LanguageCode code)
	{
		// An unlisted code returns false without reloading anything or raising languageUpdated.
		if (Array.IndexOf(settings.languages, code) < 0)
		{
			return false;
		}
		Select(code);
		if (languageUpdated != null)
		{
			languageUpdated();
		}
		return true;
	}

	public bool SwitchLanguage(string langCode)
	{
		LanguageCode code;
		// Parsing ignores case, so "de" becomes DE; numeric text is also accepted by TryParse, so
		// IsDefined rejects numbers such as "999" that name no member.
		if (!Enum.TryParse<LanguageCode>(langCode, true, out code) || !Enum.IsDefined(typeof(LanguageCode), code))
		{
			return false;
		}
		return SwitchLanguage(code);
	}

	public static LanguageCode LanguageNameToCode(SystemLanguage language)
	{
		// Matching is done on the enum's name text; any name not listed, including English, maps
		// to EN.
		switch (language.ToString())
		{
		case "Afrikaans": return LanguageCode.AF;
		case "Arabic": return LanguageCode.AR;
		case "Basque": return LanguageCode.EU;
		case "Belarusian": return LanguageCode.BE;
		case "Bulgarian": return LanguageCode.BG;
		case "Catalan": return LanguageCode.CA;
		case "Chinese": return LanguageCode.ZH;
		case "Czech": return LanguageCode.CS;
		case "Danish": return LanguageCode.DA;
		case "Dutch": return LanguageCode.NL;
		case "Estonian": return LanguageCode.ET;
		case "Faroese": return LanguageCode.FO;
		case "Finnish": return LanguageCode.FI;
		case "French": return LanguageCode.FR;
		case "German": return LanguageCode.DE;
		case "Greek": return LanguageCode.EL;
		case "Hebrew": return LanguageCode.HE;
		case "Hugarian":
		case "Hungarian": return LanguageCode.HU;
		case "Icelandic": return LanguageCode.IS;
		case "Indonesian": return LanguageCode.ID;
		case "Italian": return LanguageCode.IT;
		case "Japanese": return LanguageCode.JA;
		case "Korean": return LanguageCode.KO;
		case "Latvian": return LanguageCode.LV;
		case "Lithuanian": return LanguageCode.LT;
		case "Norwegian": return LanguageCode.NO;
		case "Polish": return LanguageCode.PL;
		case "Portuguese": return LanguageCode.PT;
		case "Romanian": return LanguageCode.RO;
		case "Russian": return LanguageCode.RU;
		case "SerboCroatian": return LanguageCode.SH;
		case "Slovak": return LanguageCode.SK;
		case "Slovenian": return LanguageCode.SL;
		case "Spanish": return LanguageCode.ES;
		case "Swedish": return LanguageCode.SV;
		case "Thai": return LanguageCode.TH;
		case "Turkish": return LanguageCode.TR;
		case "Ukrainian": return LanguageCode.UK;
		case "Vietnamese": return LanguageCode.VI;
		default: return LanguageCode.EN;
		}
	}

	void Select(LanguageCode code)
	{
		// The default file is reloaded on every switch; if it is missing, empty sets make every
		// lookup return "[KEY]".
		defaultTextSets = LoadTextSets(settings.defaultLanguage);
		if (defaultTextSets == null)
		{
			defaultTextSets = new Dictionary<string, Dictionary<string, string>>();
		}
		// A separate file is loaded only for a non-default language.
		textSets = code != settings.defaultLanguage ? LoadTextSets(code) : null;
		if (textSets == null)
		{
			textSets = defaultTextSets;
		}
		currentLanguage = code;
		try
		{
			// The culture name is the lowercased code (DE gives "de"); codes .NET does not know
			// fall back to the invariant culture.
			cultureInfo = CultureInfo.GetCultureInfo(code.ToString().ToLowerInvariant());
		}
		catch (CultureNotFoundException)
		{
			cultureInfo = CultureInfo.InvariantCulture;
		}
	}

	Dictionary<string, Dictionary<string, string>> LoadTextSets(LanguageCode code)
	{
		// The path has no extension, as Resources.Load expects; "Languages/DE" finds the DE.txt
		// asset.
		TextAsset asset = Resources.Load(settings.resourcesFolder + "/" + code.ToString(), typeof(TextAsset)) as TextAsset;
		if (asset == null)
		{
			return null;
		}
		Dictionary<string, Dictionary<string, string>> sets = new Dictionary<string, Dictionary<string, string>>();
		Dictionary<string, string> set = new Dictionary<string, string>();
		// The Default set exists before parsing so that header-less lines have somewhere to go.
		sets.Add(DefaultTextSet, set);
		foreach (string rawLine in asset.text.Split('\n'))
		{
			// Trimming '\r' lets files with Windows line endings parse the same way.
			string line = rawLine.TrimEnd('\r');
			if (line.StartsWith("[") && line.EndsWith("]"))
			{
				// "[Menu]" opens a set named Menu; repeating a header reopens the existing set,
				// and later lines are added to it.
				string name = line.Substring(1, line.Length - 2);
				if (!sets.TryGetValue(name, out set))
				{
					set = new Dictionary<string, string>();
					sets.Add(name, set);
				}
			}
			else
			{
				int separator = line.IndexOf('=');
				// Lines with no '=' or starting with '=' are ignored; the value is everything
				// after the first '=', so "A=b=c" stores "b=c" under A, and a repeated key keeps
				// its last value.
				if (separator > 0)
				{
					set[line.Substring(0, separator)] = line.Substring(separator + 1).Replace("\\n", "\n");
				}
			}
		}
		return sets;
	}

	static bool TryGet(Dictionary<string, Dictionary<string, string>> sets, string key, out string value)
	{
		// Sets are tried in dictionary enumeration order; the first one holding the key wins.
		foreach (Dictionary<string, string> set in sets.Values)
		{
			if (set.TryGetValue(key, out value))
			{
				return true;
			}
		}
		value = null;
		return false;
	}
}
