using System;
using System.IO;
using UnityEngine;
using Xunit;

// Saved values kept in PlayerPrefs across a restart, and secured strings that refuse hand edits.
public class PrefsTests
{
	static void StartWithFreshSaveFolder()
	{
		string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
		Player.Reset();
	}

	[Fact]
	public void SecuredStringsAndFlagsSurviveARestart()
	{
		StartWithFreshSaveFolder();
		Assert.False(SynetroPlayerPrefs.HasKey("AdProviderManagerFirstInstallTime"));
		SynetroPlayerPrefs.SetSecuredString("AdProviderManagerFirstInstallTime", "2015-06-01 12:00:00");
		SynetroPlayerPrefs.SetBool("AdProviderManagerIsFirstSession", false);
		SynetroPlayerPrefs.SetInt("StarterPackRunPrefs", 3);

		Player.Reset();

		Assert.True(SynetroPlayerPrefs.HasKey("AdProviderManagerFirstInstallTime"));
		Assert.Equal("2015-06-01 12:00:00", SynetroPlayerPrefs.GetSecuredString("AdProviderManagerFirstInstallTime", string.Empty));
		Assert.False(SynetroPlayerPrefs.GetBool("AdProviderManagerIsFirstSession", true));
		Assert.Equal(3, SynetroPlayerPrefs.GetInt("StarterPackRunPrefs", 0));
	}

	[Fact]
	public void AnEditedOrMovedSecuredStringReadsAsTheDefault()
	{
		StartWithFreshSaveFolder();
		SynetroPlayerPrefs.SetSecuredString("LeagueManagerLocalScores", "{\"1\":{\"score\":100}}");
		string stored = PlayerPrefs.GetString("LeagueManagerLocalScores");
		PlayerPrefs.SetString("LeagueManagerLocalScores", stored.Replace("100", "999"));
		PlayerPrefs.SetString("LeagueManagerLastLeagueResult", stored);

		Player.Reset();

		Assert.Equal(string.Empty, SynetroPlayerPrefs.GetSecuredString("LeagueManagerLocalScores", string.Empty));
		Assert.Equal(string.Empty, SynetroPlayerPrefs.GetSecuredString("LeagueManagerLastLeagueResult", string.Empty));
	}
}
