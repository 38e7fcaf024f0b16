using System;

/// <summary>
/// The languages the game offers, the one it starts in (also the fallback for missing strings)
/// and the Resources folder that holds one strings file per language.
/// </summary>
[Serializable]
public class LocalizationSettings
{
	public LanguageCode defaultLanguage = LanguageCode.EN;
	public LanguageCode[] languages = (LanguageCode[])Enum.GetValues(typeof(LanguageCode));
	public string resourcesFolder = "Languages";
}
