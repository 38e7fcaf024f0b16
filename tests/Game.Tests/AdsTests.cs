using System;
using System.Collections;
using System.Collections.Generic;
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

	// J41: a rewarded video is waited for behind the input blocker, shown with the game paused,
	// rewarded, and the game resumes.
	[Fact]
	public void FreeCoinsVideoPausesTheGameAndRewardsWhenWatched()
	{
		GameDirector director = BootGame();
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

	// J41: an interstitial below the required rank is refused; a forced one is shown, from Amazon,
	// first in the ranking.
	[Fact]
	public void InterstitialNeedsTheRankUnlessForced()
	{
		GameDirector director = BootGame();
		int shown = AdService.ShownCount("Amazon", "interstitial");
		bool refused = true;

		FiberCtrl.Pool.Run(director.AdProviderManager.ShowInterstitial(AdProviderManager.SCENE_TRANSITIONS_LOCATION, 1, 5, true, delegate(bool didShow)
		{
			refused = !didShow;
		}));
		Player.Run(0.5f);
		Assert.True(refused);
		Assert.Equal(shown, AdService.ShownCount("Amazon", "interstitial"));

		FiberCtrl.Pool.Run(director.AdProviderManager.ShowSceneTransitionsInterstitial(1, delegate(bool didShow)
		{
		}, true));
		Player.Run(0.5f);
		Assert.Equal(shown + 1, AdService.ShownCount("Amazon", "interstitial"));
	}

	// J50: the ad tester's button plays the video of its location.
	[Fact]
	public void AdTesterButtonShowsTheVideo()
	{
		BootGame();
		int shown = AdService.ShownCount("Fyber", "video");
		AdTester tester = new GameObject("AdTester").AddComponent<AdTester>();

		tester.BoostClicked(null);
		Player.Run(1f);

		Assert.Equal(shown + 1, AdService.ShownCount("Fyber", "video"));
	}

	// J46: the game's start hooks the crash handler: a script exception is written to a log,
	// flagged for the next session and sent to the crash server, and the game quits.
	[Fact]
	public void ScriptExceptionIsLoggedAndSent()
	{
		string dir = TestSetup.ResetPlayer();
		Boot.Start();
		Boot.Command("wait 8", new StringWriter());
		int sent = CrashReportServer.Reports.Count;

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

	// A game part that keeps one managed bundle: it takes the text out of each bundle it gets.
	class GreetingBundles : AssetBundleManagerBase
	{
		public List<string> Loaded = new List<string>();

		public GreetingBundles(CloudClientBase cloudClient) : base(cloudClient, new List<string> { "extras" })
		{
		}

		protected override void ManagedAssetBundleLoaded(string assetBundleName, AssetBundleInfo assetBundleInfo, AssetBundle assetBundle)
		{
			Loaded.Add(assetBundleName + ":" + ((TextAsset)assetBundle.Load("greeting")).text);
		}

		protected override bool PauseLoading()
		{
			return false;
		}
	}

	static Hashtable BundleEntry(string folder, string name)
	{
		Hashtable entry = new Hashtable();
		entry["Filename"] = name;
		entry["UpdatedAt"] = "2015-01-01";
		entry["URL"] = "file://" + Path.Combine(folder, name);
		return entry;
	}

	// J47: the server's newer bundle list is fetched and kept, and the managed bundle in it loads.
	[Fact]
	public void PublishedBundlesAreListedAndTheManagedOneLoads()
	{
		GameDirector director = BootGame();
		string folder = Path.Combine(Path.GetTempPath(), "bundles-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(folder, "extras"));
		File.WriteAllText(Path.Combine(folder, "extras", "greeting.txt"), "hello");
		Hashtable bundles = new Hashtable();
		bundles["extras"] = BundleEntry(folder, "extras");
		bundles["other"] = BundleEntry(folder, "other");
		GameServer.PublishAssetBundles(bundles);
		GreetingBundles manager = new GreetingBundles(director.CloudClient);

		FiberCtrl.Pool.Run(manager.LoadAvailableAssetBundlesCr());
		Player.Run(0.5f);

		Assert.Equal(2, manager.AvailableAssetBundles.Count);
		Assert.Equal(new[] { "extras:hello" }, manager.Loaded);
	}
}
