/*
 * Holds the player's persisted travel state: current and default theme, owned themes stored by
 * enum name, and a progress counter that starts at 1. Rank values come from the MissionManager
 * given to SetMissions, which must be set before they are read.
 */
using System;
using System.Collections.Generic;

public class TravelManager 
{
    #region Events
    public event Action<TravelManager> OnProgress;
    #endregion

    #region Persisted
    [JsonSerializable("currentTheme")]
    public ThemeTypes CurrentTheme{get;set;}

    [JsonSerializable("persistedDefTheme")]
    public ThemeTypes PersistedDefaultTheme{get;set;}

    [JsonSerializable("themesOwned", JsonOption.Container, typeof(String))]
    public List<string> ThemesOwned{get;set;}

    [JsonSerializable("progress")]
    public int Progress{get; private set;}
    #endregion

    public int RankProgress {
        get {
            return missions.MissionProgress;
        }
    }

    public int RankSteps
    {
        get
        {
            return 3;
        }
    }

    private MissionManager missions;

    public bool IsRankComplete
    {
        get {
            return RankProgress >= RankSteps;
        }
    }

    public TravelManager()
    {
        ThemesOwned = new List<string>();
        Progress = 1;
    }

    public void SetMissions(MissionManager missions)
    {
        this.missions = missions;
    }

    public bool BuyTheme(ThemeTypes theme)
    {
        string stringType = theme.ToString();
        // Returns false for a theme already owned and leaves the list unchanged.
        if (!ThemesOwned.Contains(stringType))
        {
            ThemesOwned.Add(stringType);
            return true;
        }
        
        return false;
    }

    public bool IsThemeOwned(ThemeTypes theme)
    {
        string stringType = theme.ToString();
        return ThemesOwned.Contains(stringType);
    }

    public void InvokeProgress(int maxProgress)
    {
        // Increments, then clamps. With Progress 5 and maxProgress 5 it goes to 6 and back to 5,
        // and OnProgress still fires.
        Progress ++;
        TryClampProgress(maxProgress);

        if (OnProgress != null)
        {
            OnProgress(this);
        }
    }

    public void TryClampProgress(int maxProgress)
    {
        // Only lowers Progress; values at or below the maximum are left alone.
        if (Progress > maxProgress)
        {
            Progress = maxProgress;
        }
    }
}
