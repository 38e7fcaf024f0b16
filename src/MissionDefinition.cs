/*
 * Holds the serialized data of one mission or achievement and builds its localized title and
 * description. Both text methods first try objective-specific text for themes and characters. They
 * then fall back to a localization key built from the ID, whose prefix depends on whether
 * additionalIDs has entries. IsLevelUpMission groups the objectives that MissionItem shows with
 * level-up or buy controls instead of a skip button.
 */
using UnityEngine;
using System;


[Serializable]
public class MissionDefinition
{
    public GameEventType Objective;
    public int Goal;
    public int Order;
    public string ID;

    public string Title;
    public string Description;
    public int Reward;

    public bool acrossSessions;

    public string[] additionalIDs;

    /// <summary>
    /// Null means a Mission accepts events with any data. Otherwise Data names the theme,
    /// character, powerup or board category that the objective refers to.
    /// </summary>
    public string Data = null;

    public string FormattedDescription(Game game)
    {
        if (Objective == GameEventType.SpinTheWheel)
        {
            ThemeTypes themeType;
            
            // When Data is not a known theme ID, the raw Data string is inserted in place of a
            // theme name.
            if (ThemeLocalizations.TryGetThemeFromID(Data, out themeType))
            {
                return string.Format(Language.Get("SPIN_THE_WHEEL_MISSION"), ThemeLocalizations.GetName(themeType));
            }
            else
            {
                return string.Format(Language.Get("SPIN_THE_WHEEL_MISSION"), Data);
            }
        }
        else if (Objective == GameEventType.BuyTheme)
        {
            ThemeTypes themeType;

            if (ThemeLocalizations.TryGetThemeFromID(Data, out themeType))
            {
                return string.Format(Language.Get("BUYTHEME_MISSION"), ThemeLocalizations.GetName(themeType));
            }
        }
        else if (Objective == GameEventType.BuyCharacter)
        {
            // Only IDs starting with BuyCharacter use the character's name. Other BuyCharacter
            // missions, and unknown theme or character IDs, fall through to the localized key
            // below.
            if (ID.StartsWith("BuyCharacter"))
            {
                CharacterType characterType;
                if (CharacterTypeHelper.TryGetFromID(Data, out characterType))
                {
                    CharacterDefinition characterDefinition = game.Director.characterDatabase.GetCharacterFromType(characterType);
                    return string.Format(Language.Get("BUYTHEME_MISSION"), characterDefinition.Name);
                }
            }
        }

        
        // For ID Run1 the key is MISSION_Run1_DESCR, or ACHIEVEMENT_Run1_DESCR when additionalIDs
        // has at least one entry.
        string description = Language.Get((additionalIDs != null && additionalIDs.Length > 0) ? "ACHIEVEMENT_"+ID+"_DESCR" : "MISSION_"+ID+"_DESCR");


        if (description.Contains("{0}"))
        {
            // DieAt text gets both ends of the range that Mission accepts, Goal and Goal+100.
            if (Objective == GameEventType.DieAt)
            {
                return string.Format(description, Language.FormatNumber(Goal), Language.FormatNumber(Goal + 100));
            }

            return string.Format(description, Language.FormatNumber(Goal));
        }
        return description;
    }

    /// <summary>
    /// Mirrors FormattedDescription but uses the _TITLE key. BuyTheme and BuyCharacter return the
    /// bare theme or character name when it is found.
    /// </summary>
    public string FormattedTitle(Game game)
    {
        switch (Objective)
        {
            case GameEventType.BuyTheme:
            {
                ThemeTypes themeType;
                
                if (ThemeLocalizations.TryGetThemeFromID(Data, out themeType))
                    return ThemeLocalizations.GetName(themeType);
                break;
            }
                
            case GameEventType.BuyCharacter:
            {
                if (ID.StartsWith("BuyCharacter"))
                {
                    CharacterType characterType;
                    if (CharacterTypeHelper.TryGetFromID(Data, out characterType))
                    {
                        CharacterDefinition characterDefinition = game.Director.characterDatabase.GetCharacterFromType(characterType);
                        return characterDefinition.Name;
                    }
                }
                break;
            }
                
        }



        string title = Language.Get((additionalIDs != null && additionalIDs.Length > 0) ? "ACHIEVEMENT_"+ID+"_TITLE" : "MISSION_"+ID+"_TITLE");
        
        if (title.Contains("{0}"))
        {
            if (Objective == GameEventType.DieAt)
            {
                return string.Format(title, Language.FormatNumber(Goal), Language.FormatNumber(Goal + 100));
            }


            return string.Format(title, Language.FormatNumber(Goal));
        }
        return title;
    }

    /// <summary>
    /// True for the objectives that MissionItem renders with level-up, buy or shop controls instead
    /// of a skip button.
    /// </summary>
    public bool IsLevelUpMission
    {
        get {
            return Objective == GameEventType.LevelUpBoard ||
                   Objective == GameEventType.LevelUpPowerup ||
                   Objective == GameEventType.LevelUpCharacter ||
                   Objective == GameEventType.BuySuperBox ||
                   Objective == GameEventType.BuyTheme ||
                   Objective == GameEventType.BuyCharacter ||
                   Objective == GameEventType.LevelUpSpecificPowerup ||
                   Objective == GameEventType.SpinTheWheel;
        }
    }

    /// <summary>
    /// Reads the third additional ID, so additionalIDs must hold at least three entries or this
    /// throws.
    /// </summary>
    public string PlatformAchievementId
    {
        get {
            return additionalIDs[2];
        }
    }
}
