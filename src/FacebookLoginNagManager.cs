/*
 * Decides, once per run, whether to ask the player to log in to Facebook. It keeps a run count, an
 * ask count and the last ask time in player prefs, so the limits hold across sessions. MarkRun is
 * the only entry point and updates all three values itself.
 */
using System;
using UnityEngine;

public class FacebookLoginNagManager
{
	private const string PREFS_LAST_ASK_TIME = "FacebookLoginNagManagerLastAskTime";
	private const string PREFS_PERSISTED_ASK_COUNT = "FacebookLoginNagManagerAskCount";
	private const string PREFS_PERSISTED_RUNS_COUNT = "FacebookLoginNagManagerRunsCount";
	
	private static int PersistedAskCount
	{
		get
		{
			return SynetroPlayerPrefs.GetInt(PREFS_PERSISTED_ASK_COUNT, 0);
		}
		set
		{
			SynetroPlayerPrefs.SetInt(PREFS_PERSISTED_ASK_COUNT, value);
		}
	}
	
	private static DateTime PersistedLastAskTime
	{
		get
		{
			// With nothing stored, the default is a zero DateTime, so the first interval check
			// passes.
			return DateTime.FromBinary(Convert.ToInt64(SynetroPlayerPrefs.GetString(PREFS_LAST_ASK_TIME, new DateTime().ToBinary().ToString())));
		}
		set
		{
			SynetroPlayerPrefs.SetString(PREFS_LAST_ASK_TIME, value.ToBinary().ToString());
		}
	}
	
	private static int PersistedRunsCount
	{
		get
		{
			return SynetroPlayerPrefs.GetInt(PREFS_PERSISTED_RUNS_COUNT, 0);
		}
		set
		{
			SynetroPlayerPrefs.SetInt(PREFS_PERSISTED_RUNS_COUNT, value);
		}
	}

    public FacebookLoginNagManager()
    {
    }
	
	public bool MarkRun(int askEveryNthRun, int minIntervalSeconds, int maxAskCount)
	{
		// A negative askEveryNthRun turns asking off and leaves the counts untouched. Example:
		// with 3, runs one and two return false and run three can ask.
		if(askEveryNthRun >= 0)
		{
			PersistedRunsCount++;
			
			if(
				(PersistedAskCount < maxAskCount)
				&& PersistedRunsCount >= askEveryNthRun
				&& DateTime.UtcNow - PersistedLastAskTime > TimeSpan.FromSeconds(minIntervalSeconds))
			{
				// After an ask, the next one again needs askEveryNthRun runs.
				PersistedRunsCount = 0;
				PersistedLastAskTime = DateTime.UtcNow;
				PersistedAskCount++;
				return true;
			}
		}
		
		return false;
	}
}
