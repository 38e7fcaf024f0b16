using System;
using System.IO;
using Servers;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class AdsTests
{
	static GameDirector LoadDirector()
	{
		TestSetup.ResetPlayer();
		GameDirector director = ((GameObject)Object.Instantiate(Resources.Load("Game"))).GetComponent<GameDirector>();
		Player.Run(0.5f);
		return director;
	}

	// J41: a rewarded video is waited for behind the input blocker, shown with the game paused,
	// rewarded, and the game resumes.
	[Fact]
	public void FreeCoinsVideoPausesTheGameAndRewardsWhenWatched()
	{
		GameDirector director = LoadDirector();
		int shown = AdService.ShownCount("Fyber", "video");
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
	}

	// J41: an interstitial below the required rank is refused; a forced one is shown.
	[Fact]
	public void InterstitialNeedsTheRankUnlessForced()
	{
		GameDirector director = LoadDirector();
		int shown = AdService.ShownCount("Fyber", "interstitial");
		bool refused = true;

		FiberCtrl.Pool.Run(director.AdProviderManager.ShowInterstitial(AdProviderManager.SCENE_TRANSITIONS_LOCATION, 1, 5, true, delegate(bool didShow)
		{
			refused = !didShow;
		}));
		Player.Run(0.5f);
		Assert.True(refused);
		Assert.Equal(shown, AdService.ShownCount("Fyber", "interstitial"));

		FiberCtrl.Pool.Run(director.AdProviderManager.ShowSceneTransitionsInterstitial(1, delegate(bool didShow)
		{
		}, true));
		Player.Run(0.5f);
		Assert.Equal(shown + 1, AdService.ShownCount("Fyber", "interstitial"));
	}

	// J50: the ad tester's button plays the video of its location.
	[Fact]
	public void AdTesterButtonShowsTheVideo()
	{
		LoadDirector();
		int shown = AdService.ShownCount("Fyber", "video");
		AdTester tester = new GameObject("AdTester").AddComponent<AdTester>();

		tester.BoostClicked(null);
		Player.Run(1f);

		Assert.Equal(shown + 1, AdService.ShownCount("Fyber", "video"));
	}

	// J46: a script exception is written to a log, flagged for the next session, and sent.
	[Fact]
	public void ScriptExceptionIsLoggedAndSent()
	{
		string dir = TestSetup.ResetPlayer();
		CrashReportServer.Start();
		int sent = CrashReportServer.Reports.Count;
		HockeySDKCommon.init();

		Debug.LogException(new Exception("board snapped"));
		Assert.Single(Directory.GetFiles(Path.Combine(dir, "logs"), "*.log"));
		Player.Run(0.5f);

		Assert.Equal(sent + 1, CrashReportServer.Reports.Count);
		Assert.Contains("board snapped", CrashReportServer.Reports[sent]);
		Assert.Empty(Directory.GetFiles(Path.Combine(dir, "logs"), "*.log"));
		Assert.True(HockeySDKCommon.didCrashInLastSession());
		Assert.False(HockeySDKCommon.didCrashInLastSession());
	}
}
