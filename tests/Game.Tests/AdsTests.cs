using System;
using System.IO;
using Servers;
using UnityEngine;
using Xunit;

public class AdsTests
{
	static GameDirector BootGame()
	{
		TestSetup.ResetPlayer();
		Boot.Start();
		// A new start of the app makes the Amazon plugin's manager again, which a reset player lost.
		Prime31.AbstractManager.initialize(typeof(AmazonAdsManager));
		Boot.Command("wait 8", new StringWriter());
		return GameDirector.Instance;
	}

	// The ad reports the game's server has of this type and location, impressions or requests.
	static int Reports(string type, string location, bool impression)
	{
		return GameServer.AdReports.FindAll(r => (string)r["type"] == type && (string)r["location"] == location && impression.Equals(r["impression"])).Count;
	}

	// J41: a rewarded video is waited for behind the input blocker, shown with the game paused,
	// rewarded, and the game resumes; the server hears of one request and one impression.
	[Fact]
	public void FreeCoinsVideoPausesTheGameAndRewardsWhenWatched()
	{
		GameDirector director = BootGame();
		int shown = AdService.ShownCount("Fyber", "video");
		int requests = Reports("video", AdProviderManager.FREE_COINS_LOCATION, false);
		int impressions = Reports("video", AdProviderManager.FREE_COINS_LOCATION, true);
		int reward = 0;
		bool pausedDuringAd = false;

		FiberCtrl.Pool.Run(director.AdProviderManager.ShowVideo(AdProviderManager.FREE_COINS_LOCATION, delegate(int amount)
		{
			reward = amount;
			pausedDuringAd = Time.timeScale == 0f && director.AdProviderManager.IsShowingAd;
		}, 5f));
		Player.Run(1f);

		Assert.Equal(1, reward);
		Assert.True(pausedDuringAd);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(director.AdProviderManager.IsShowingAd);
		Assert.Equal(shown + 1, AdService.ShownCount("Fyber", "video"));
		Assert.Equal(requests + 1, Reports("video", AdProviderManager.FREE_COINS_LOCATION, false));
		Assert.Equal(impressions + 1, Reports("video", AdProviderManager.FREE_COINS_LOCATION, true));
	}

	// J41: back in the menu after a run, an interstitial is shown (from Amazon, first in the
	// ranking) only once the player's best character has the rank the configuration asks for; a
	// forced one is shown below it, and reported as one request and one impression.
	[Fact]
	public void InterstitialNeedsTheRankUnlessForced()
	{
		int shown = AdService.ShownCount("Amazon", "interstitial");
		Game game = TestSetup.BootToMainMenu();
		GameDirector director = game.Director;
		director.ConfigurationManager.UpdateConfiguration("{\"minSecondsBeforeFirstAd\":0}");
		DirectorTests.PlayARun(game);
		Assert.Equal(shown, AdService.ShownCount("Amazon", "interstitial"));

		director.UserSettings.Characters.Current.Medals = director.rankDatabase.GetMedalsToReachRank(director.ConfigurationManager.Config.RankRequiredForInterstitials - 1);
		DirectorTests.PlayARun(game);
		Assert.Equal(shown + 1, AdService.ShownCount("Amazon", "interstitial"));
		int requests = Reports("interstitial", AdProviderManager.SCENE_TRANSITIONS_LOCATION, false);
		int impressions = Reports("interstitial", AdProviderManager.SCENE_TRANSITIONS_LOCATION, true);

		FiberCtrl.Pool.Run(director.AdProviderManager.ShowSceneTransitionsInterstitial(0, delegate(bool didShow)
		{
		}, true));
		Player.Run(0.5f);
		Assert.Equal(shown + 2, AdService.ShownCount("Amazon", "interstitial"));
		Assert.Equal(requests + 1, Reports("interstitial", AdProviderManager.SCENE_TRANSITIONS_LOCATION, false));
		Assert.Equal(impressions + 1, Reports("interstitial", AdProviderManager.SCENE_TRANSITIONS_LOCATION, true));
	}

	// J24, J50: the ad tester, opened from the settings (through the handler of its button, which
	// the release build hides), plays the video of its button's location.
	[Fact]
	public void AdTesterButtonShowsTheVideo()
	{
		Game game = TestSetup.BootToMainMenu();
		int shown = AdService.ShownCount("Fyber", "video");
		TestSetup.Tap("SettingsButton");
		Player.Run(0.5f);
		game.GameMenu.GetView<SettingsView>().SendMessage("AdTesterClicked", new UIEvent());
		Player.Run(1f);

		TestSetup.Tap("Boost");
		Player.Run(1f);

		Assert.Equal(shown + 1, AdService.ShownCount("Fyber", "video"));
	}

	// J46: the game's start hooks the crash handler: a script exception is written to a log (in a
	// folder made then, when a start offline made none), flagged for the next session and sent to
	// the crash server, and the game quits.
	[Fact]
	public void ScriptExceptionIsLoggedAndSent()
	{
		string dir = TestSetup.ResetPlayer();
		Boot.Start();
		Boot.Command("wait 8", new StringWriter());
		int sent = CrashReportServer.Reports.Count;
		Directory.Delete(Path.Combine(dir, "logs"), true);

		Debug.LogException(new Exception("board snapped"));
		Assert.Single(Directory.GetFiles(Path.Combine(dir, "logs"), "*.log"));
		Player.Run(0.5f);

		Assert.Equal(sent + 1, CrashReportServer.Reports.Count);
		Assert.Contains("board snapped", CrashReportServer.Reports[sent]);
		Assert.Empty(Directory.GetFiles(Path.Combine(dir, "logs"), "*.log"));
		Assert.True(Boot.QuitRequested);
		Assert.True(HockeySDKCommon.didCrashInLastSession());
		Assert.False(HockeySDKCommon.didCrashInLastSession());
	}
}
