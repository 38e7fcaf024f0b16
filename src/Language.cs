using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;


/// <summary>
/// A static Language object for localization.
/// </summary>
public static class Language
{
    /// <summary>
    /// Returns the current language on the language object.
    /// </summary>
    /// <returns>The current language</returns>
    public static LanguageCode CurrentLanguage()
    {
        // Every member here forwards to LanguageInternal.Instance, so each call reflects whatever
        // language the most recent SwitchLanguage selected.
        return LanguageInternal.Instance.CurrentLanguage();
    }

    /// <summary>
    /// Gets the culture information for the currently active language.
    /// </summary>
    /// <value>The culture info for the currently active language.</value>
    public static CultureInfo CultureInfo
    {
        // The culture is read on each access rather than cached, so formatting done after a
        // language switch uses the new culture.
        get { return LanguageInternal.Instance.CultureInfo; }
    }

    /// <summary>
    /// Formats an integer number according to the currently active language.
    /// </summary>
    /// <returns>The formated number.</returns>
    public static string FormatNumber(int number)
    {
        return LanguageInternal.Instance.FormatNumber(number);
    }

    /// <summary>
    /// Formats an integer number according to the currently active language.
    /// </summary>
    /// <returns>The formated number.</returns>
    public static string FormatNumber(long number)
    {
        // The long overload lets values beyond int range be formatted without a narrowing cast
        // that would change the number.
        return LanguageInternal.Instance.FormatNumber(number);
    }

    /// <summary>
    /// Gets the value for the specified key in the specified text set.  Although text sets
    /// are optional, they are recommended to optimize the look-up times and breakout the loading into
    /// phases. This will ensure faster load times with large games and allows you to resolve
    /// duplicate keys by letting you place them in separate text sets.
    /// </summary>
    /// <returns>The value for the key or the key surrounded by brackets if not found.</returns>
    /// <param name="key">The key to get the value for.</param>
    /// <param name="textSet">The text set to get the value from.</param>
    public static string Get(string key, string textSet)
    {
        return LanguageInternal.Instance.Get(key, textSet);
    }

    /// <summary>
    /// Gets the value for the specific key.
    /// </summary>
    /// <returns>The value for the key or the key surrounded by brackets if not found.</returns>
    /// <param name="key">The key to get the value for.</param>
    public static string Get(string key)
    {
        return LanguageInternal.Instance.Get(key);
    }


    /// <summary>
    /// Gets an asset by name.  Equivalent to Resources.Load().
    /// </summary>
    public static UnityEngine.Object GetAsset(string name)
    {
        return LanguageInternal.Instance.GetAsset(name);
    }

    /// <summary>
    /// Gets an asset by name.  Equivalent to Resources.Load().
    /// </summary>
    public static UnityEngine.Object GetAsset(string name, Type type)
    {
        return LanguageInternal.Instance.GetAsset(name, type);
    }

    /// <summary>
    /// Gets the keys currently in the specified language sheet.
    /// </summary>
    /// <returns>The keys currently in the specified language sheet.</returns>
    /// <param name="textSet">Text set.</param>
    public static IEnumerable<string> GetKeysInSheet(string textSet)
    {
        // Keys come from one text set, so a key that exists only in another set does not appear
        // here.
        return LanguageInternal.Instance.GetKeysInSheet(textSet);
    }

    /// <summary>
    /// Gets the list of supported languages.
    /// </summary>
    /// <returns>The languages.</returns>
    public static string[] GetLanguages()
    {
        return LanguageInternal.Instance.GetLanguages();
    }

    /// <summary>
    /// Converts a SystemLanguage (UnityEngine) full name into its corresponding LanguageCode
    /// (P31 Localization) shortened version.
    /// </summary>
    /// <param name="fullLanguageName">Language name as returned by Unity APIs (SystemLanguage enum value)</param>
    /// <returns>A shortened string version of the language code</returns>
    public static string LanguageNameStringToCode(string fullLanguageName)
    {
        // See: https://docs.unity3d.com/ScriptReference/SystemLanguage.html
        // Convert name returned from platform into an enum
        SystemLanguage sysLang = (SystemLanguage)System.Enum.Parse(typeof(SystemLanguage), fullLanguageName);

        // Convert enum value to native system code
        return LanguageInternal.LanguageNameToCode(sysLang).ToString();
    }

    /// <summary>
    /// Changes the current language to the language specified using the LanguageCode enum.
    /// Typically used in preferences or settings panels.
    /// </summary>
    /// <param name="code">Language code of the language to switch to (from LanguageCode enum)</param>
    public static bool SwitchLanguage(LanguageCode code)
    {
        return LanguageInternal.Instance.SwitchLanguage(code);
    }

    /// <summary>
    /// Changes the current language to the language specified by the standardized language code.
    /// Typically used in preferences or settings panels.
    /// </summary>
    /// <param name="langCode">Language code of the language to switch to (from LanguageCode enum)</param>
    public static bool SwitchLanguage(string langCode)
    {
        // Takes the string form of a code, such as the value returned by LanguageNameStringToCode.
        return LanguageInternal.Instance.SwitchLanguage(langCode);
    }

    /// <summary>
    /// Gets the settings for the current Language.  Can also manually be set to 
    /// a specific settings object to take control of settings modifications (languages,
    /// text sets, etc.) in the Editor at runtime.
    /// </summary>
    public static LocalizationSettings Settings { get { return LanguageInternal.Instance.settings; } }

    /// <summary>
    /// Gets the thousand seperator for the current language.
    /// </summary>
    public static char ThousandSeperator { get { return LanguageInternal.Instance.ThousandSeperator; } }

    /// <summary>
    /// Event that is fired whenever the language is changed.
    /// </summary>
    public static event Action LanguageUpdated
    {
        // Handlers attach to the delegate on the current Instance, so if Instance is ever
        // replaced, earlier subscriptions stay on the old object.
        add { LanguageInternal.Instance.languageUpdated += value; }
        // Removal must reach the same Instance that the add used, or the handler is not found and
        // stays subscribed.
        remove { LanguageInternal.Instance.languageUpdated -= value; }
    }
}
