/*
 * Chooses, creates and runs the game's interstitial and video ad providers on top of
 * AdProviderManagerBase. It gates interstitials by player rank, first session and time since first
 * install. The constructor stores the install time once, registers a creator for each provider the
 * device and user qualify for, and then builds those providers and starts caching. The Show
 * methods check the gates and record when an interstitial was shown. Persisted values live in
 * SynetroPlayerPrefs under fixed keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdProviderManager : AdProviderManagerBase
{
	private Game game;

	/// <summary>
	/// orgGamePaused and orgTimeScale hold the state PauseGame saved; ResumeGame restores it.
	/// </summary>
	private bool orgGamePaused;

	private float orgTimeScale = 1f;

	/// <summary>
	/// Factories keyed by provider, filled by InitAdProviderCreators; a provider without a factory
	/// is never created.
	/// </summary>
	private Dictionary<AdProvider, Func<AdProviderInterstitials>> interstitialCreators = new Dictionary<AdProvider, Func<AdProviderInterstitials>>();

	private Dictionary<AdProvider, Func<AdProviderVideos>> videoCreators = new Dictionary<AdProvider, Func<AdProviderVideos>>();

	/// <summary>
	/// Location names used as keys in the priority tables and passed through the Show methods.
	/// </summary>
	public static string FREE_COINS_LOCATION = "coins";

	public static string FREE_BOOST_LOCATION = "boost";

	public static string FREE_CONTINUE_LOCATION = "continue";

	public static string SCENE_TRANSITIONS_LOCATION = "sceneTransitions";

	public static string START_SESSION_LOCATION = "startSession";

	public bool AreAdsEnabled
	{
		get
		{
			DateTime utcNow = DateTime.UtcNow;
			// Example: with MinSecondsBeforeFirstAd at 600 and an install at 12:00:00, ads start
			// after 12:10:00. A clock set earlier than the stored install time also enables them,
			// as does a missing install time, which reads as DateTime.MinValue.
			return (utcNow - this.PersistedFirstInstallTime).TotalSeconds > this.Config.MinSecondsBeforeFirstAd || utcNow < this.PersistedFirstInstallTime;
		}
	}

	protected override AnalyticsBase Analytics
	{
		get
		{
			return this.game.Director.Analytics;
		}
	}

	protected override CloudClientBase CloudClient
	{
		get
		{
			return this.game.Director.CloudClient;
		}
	}

	private Configuration Config
	{
		get
		{
			return this.game.Director.ConfigurationManager.Config;
		}
	}

	protected override Dictionary<string, List<AdProvider>> DefaultInterstitialLocationsPriority
	{
		get
		{
			// Each location gets its own copy of the shared order, AmazonAds first then Fyber, so
			// changing one list leaves the others unchanged.
			List<AdProvider> list = new List<AdProvider>
			{
				AdProvider.AmazonAds,
				AdProvider.Fyber
			};
			return new Dictionary<string, List<AdProvider>>
			{
				{
					AdProviderManager.START_SESSION_LOCATION,
					new List<AdProvider>(list)
				},
				{
					AdProviderManager.SCENE_TRANSITIONS_LOCATION,
					new List<AdProvider>(list)
				}
			};
		}
	}

	protected override Dictionary<string, List<AdProvider>> DefaultVideoLocationsPriority
	{
		get
		{
			// Video locations use the same order and per-location copies as the interstitial
			// table.
			List<AdProvider> list = new List<AdProvider>
			{
				AdProvider.AmazonAds,
				AdProvider.Fyber
			};
			return new Dictionary<string, List<AdProvider>>
			{
				{
					AdProviderManager.FREE_BOOST_LOCATION,
					new List<AdProvider>(list)
				},
				{
					AdProviderManager.FREE_COINS_LOCATION,
					new List<AdProvider>(list)
				},
				{
					AdProviderManager.FREE_CONTINUE_LOCATION,
					new List<AdProvider>(list)
				}
			};
		}
	}

	private IEnumerable<AdProvider> EnumerateEnabledInterstitialProviders
	{
		get
		{
			return this.EnumerateProvidersList(AdProviderManager.PersistedEnabledInterstitalProviders);
		}
	}

	private IEnumerable<AdProvider> EnumerateEnabledVideoProviders
	{
		get
		{
			return this.EnumerateProvidersList(AdProviderManager.PersistedEnabledVideoProviders);
		}
	}

	private int PersistedClosedCount
	{
		get
		{
			return SynetroPlayerPrefs.GetInt("AdProviderManagerCurrencyViewClosedCount", 0);
		}
		set
		{
			SynetroPlayerPrefs.SetInt("AdProviderManagerCurrencyViewClosedCount", value);
		}
	}

	private int PersistedDistanceRecordFail
	{
		get
		{
			return SynetroPlayerPrefs.GetInt("AdProviderManagerBestDistance", 0);
		}
		set
		{
			SynetroPlayerPrefs.SetInt("AdProviderManagerBestDistance", value);
		}
	}

	/// <summary>
	/// Stored as a JSON array of strings in secured prefs. An empty string reads as an empty list,
	/// and setting null writes the empty string.
	/// </summary>
	private static List<string> PersistedEnabledInterstitalProviders
	{
		get
		{
			string securedString = SynetroPlayerPrefs.GetSecuredString("AdProviderManagerEnabledInterstitialProviders", string.Empty);
			if (securedString.Length > 0)
			{
				return JsonSerializer.ArrayListToGenericList<string>(MyMiniJsonExtensions.arrayListFromJson(securedString));
			}
			return new List<string>();
		}
		set
		{
			if (value != null)
			{
				SynetroPlayerPrefs.SetSecuredString("AdProviderManagerEnabledInterstitialProviders", MyMiniJsonExtensions.toJson(JsonSerializer.GenericListToArrayList<string>(value)));
			}
			else
			{
				SynetroPlayerPrefs.SetSecuredString("AdProviderManagerEnabledInterstitialProviders", string.Empty);
			}
		}
	}

	private static List<string> PersistedEnabledVideoProviders
	{
		get
		{
			string securedString = SynetroPlayerPrefs.GetSecuredString("AdProviderManagerEnabledVideoProviders", string.Empty);
			if (securedString.Length > 0)
			{
				return JsonSerializer.ArrayListToGenericList<string>(MyMiniJsonExtensions.arrayListFromJson(securedString));
			}
			return new List<string>();
		}
		set
		{
			if (value != null)
			{
				SynetroPlayerPrefs.SetSecuredString("AdProviderManagerEnabledVideoProviders", MyMiniJsonExtensions.toJson(JsonSerializer.GenericListToArrayList<string>(value)));
			}
			else
			{
				SynetroPlayerPrefs.SetSecuredString("AdProviderManagerEnabledVideoProviders", string.Empty);
			}
		}
	}

	public DateTime PersistedFirstInstallTime
	{
		get
		{
			// Times are stored as UTC text with second precision in the fixed format below; an
			// absent key reads as DateTime.MinValue.
			string securedString = SynetroPlayerPrefs.GetSecuredString("AdProviderManagerFirstInstallTime", string.Empty);
			if (securedString.Length > 0)
			{
				return DateTime.ParseExact(securedString, "yyyy-MM-dd HH:mm:ss", null);
			}
			return DateTime.MinValue;
		}
		set
		{
			// Write-once: only the first value ever assigned is kept, which is how the
			// constructor's assignment records the first install.
			if (!SynetroPlayerPrefs.HasKey("AdProviderManagerFirstInstallTime"))
			{
				SynetroPlayerPrefs.SetSecuredString("AdProviderManagerFirstInstallTime", value.ToString("yyyy-MM-dd HH:mm:ss"));
			}
		}
	}

	private bool PersistedIsFirstSession
	{
		get
		{
			// Defaults to true until ShowStartSessionInterstitial first clears it.
			return SynetroPlayerPrefs.GetBool("AdProviderManagerIsFirstSession", true);
		}
		set
		{
			SynetroPlayerPrefs.SetBool("AdProviderManagerIsFirstSession", value);
		}
	}

	public DateTime PersistedLastInterstitialShown
	{
		get
		{
			string securedString = SynetroPlayerPrefs.GetSecuredString("AdProviderManagerLastAdShown", string.Empty);
			if (securedString.Length > 0)
			{
				return DateTime.ParseExact(securedString, "yyyy-MM-dd HH:mm:ss", null);
			}
			return DateTime.MinValue;
		}
		set
		{
			SynetroPlayerPrefs.SetSecuredString("AdProviderManagerLastAdShown", value.ToString("yyyy-MM-dd HH:mm:ss"));
		}
	}

	private UserSettingsManager Settings
	{
		get
		{
			return this.game.Director.UserSettings;
		}
	}

	public AdProviderManager(Game game)
	{
		this.game = game;
		this.PersistedFirstInstallTime = DateTime.UtcNow;
		ActivityManager.onResumeEvent += new Action(this.ApplicationWillEnterForeground);
		// Creators have to be registered first, since EnsureEnabledProvidersInitialized only
		// builds providers that have one.
		this.InitAdProviderCreators();
		FiberCtrl.Pool.Run(this.UpdateEnabledProviders(), false);
		this.EnsureEnabledProvidersInitialized();
	}

	private void ApplicationWillEnterForeground()
	{
		FiberCtrl.Pool.Run(this.UpdateEnabledProviders(), false);
	}

	private void EnsureEnabledProvidersInitialized()
	{
		// Paying users get no interstitial providers; video providers are built for everyone.
		if (!this.Settings.PayingUser)
		{
			using (IEnumerator<AdProvider> enumerator = this.EnumerateEnabledInterstitialProviders.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					AdProvider current = enumerator.Current;
					// Skips providers already built or lacking a creator, so repeated calls add
					// nothing twice.
					if (!this.interstitialProviders.ContainsKey(current) && this.interstitialCreators.ContainsKey(current))
					{
						AdProviderInterstitials adProviderInterstitials = this.interstitialCreators[current]();
						adProviderInterstitials.StartCaching();
						this.interstitialProviders.Add(current, adProviderInterstitials);
					}
				}
			}
		}
		using (IEnumerator<AdProvider> enumerator = this.EnumerateEnabledVideoProviders.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				AdProvider current = enumerator.Current;
				if (!this.videoProviders.ContainsKey(current) && this.videoCreators.ContainsKey(current))
				{
					AdProviderVideos adProviderVideos = this.videoCreators[current]();
					// The Fyber video is not pre-cached here; its IsAvailable and Show request an
					// offer on demand.
					if (current != AdProvider.Fyber)
					{
						adProviderVideos.StartCaching();
					}
					this.videoProviders.Add(current, adProviderVideos);
				}
			}
		}
	}

	/// <summary>
	/// Yields every AdProvider enum value in declaration order.
	/// </summary>
	private IEnumerable<AdProvider> EnumerateProvidersList(List<string> providers)
	{
		foreach (object p in Enum.GetValues(typeof(AdProvider)))
		{
			yield return (AdProvider)p;
		}
	}

	/// <summary>
	/// Returns 1 for each of the three video locations and 0 for any other location.
	/// </summary>
	protected override int GetRewardAmountForLocation(string location)
	{
		int rewardAmount = 0;
		if (location == AdProviderManager.FREE_COINS_LOCATION)
		{
			return 1;
		}
		if (location == AdProviderManager.FREE_BOOST_LOCATION)
		{
			return 1;
		}
		if (location == AdProviderManager.FREE_CONTINUE_LOCATION)
		{
			rewardAmount = 1;
		}
		return rewardAmount;
	}

	private void InitAdProviderCreators()
	{
		// Fyber creators need both an app id and a security token; the video creator is added for
		// paying users too.
		if (!string.IsNullOrEmpty(Constants.FYBER_APP_ID) && !string.IsNullOrEmpty(Constants.FYBER_SECURITY_TOKEN))
		{
			this.videoCreators.Add(AdProvider.Fyber, () => new AdProviderFyberVideo(Constants.FYBER_APP_ID, Constants.FYBER_SECURITY_TOKEN));
		}
		if (!this.Settings.PayingUser)
		{
			if (!string.IsNullOrEmpty(Constants.FYBER_APP_ID) && !string.IsNullOrEmpty(Constants.FYBER_SECURITY_TOKEN))
			{
				this.interstitialCreators.Add(AdProvider.Fyber, () => new AdProviderFyberInterstitial(Constants.FYBER_APP_ID, Constants.FYBER_SECURITY_TOKEN));
			}
			// Amazon interstitials are offered only on devices not flagged as low performance.
			if (!SystemInfoHelper.IsLowPerformanceDevice())
			{
				this.interstitialCreators.Add(AdProvider.AmazonAds, () => new AdProviderAmazon(Constants.AMAZON_APP_KEY));
			}
		}
	}

	/// <summary>
	/// Saves the current time scale and pause flag before freezing time and music. ResumeGame puts
	/// back what the latest PauseGame saved, so the two calls go in pairs.
	/// </summary>
	protected override void PauseGame()
	{
		this.orgTimeScale = Time.timeScale;
		this.orgGamePaused = this.game.Paused;
		this.game.Paused = true;
		Time.timeScale = 0f;
		this.game.MusicPlayer.Pause();
	}

	protected override void ResumeGame()
	{
		this.game.Paused = this.orgGamePaused;
		Time.timeScale = this.orgTimeScale;
		this.game.MusicPlayer.Resume();
	}

	public IEnumerator ShowInterstitial(string location, int rank, int requiredRank, bool requireCached, Action<bool> didShowCallback, bool forceShow = false)
	{
		// A forced show skips the rank and first-install gates.
		if (!forceShow && (rank < requiredRank || !this.AreAdsEnabled))
		{
			didShowCallback(false);
			yield break;
		}
		// The wrapper stamps PersistedLastInterstitialShown only when the base reports a shown ad,
		// then passes the result on.
		yield return base.ShowInterstitial(location, requireCached, null, delegate(bool didShow)
		{
			if (didShow)
			{
				this.PersistedLastInterstitialShown = DateTime.UtcNow;
			}
			didShowCallback(didShow);
		});
	}

	public IEnumerator ShowSceneTransitionsInterstitial(int rank, Action<bool> didShowCallback, bool forceShow = false)
	{
		// Scene transitions pass requireCached true; the start-session call passes false.
		return this.ShowInterstitial(AdProviderManager.SCENE_TRANSITIONS_LOCATION, rank, this.Config.RankRequiredForInterstitials, true, didShowCallback, forceShow);
	}

	public IEnumerator ShowStartSessionInterstitial(int rank, Action<bool> didShowCallback, bool forceShow = false)
	{
		// The player's first session starts without an ad.
		bool isFirstSession = this.PersistedIsFirstSession;
		// Cleared before the check, so the first call uses up the flag even when forceShow shows
		// an ad.
		this.PersistedIsFirstSession = false;
		if (isFirstSession && !forceShow)
		{
			didShowCallback(false);
			yield break;
		}
		yield return this.ShowInterstitial(AdProviderManager.START_SESSION_LOCATION, rank, this.Config.RankRequiredForInterstitials, false, didShowCallback, forceShow);
	}

	public IEnumerator ShowVideo(string location, Action<int> rewardAmount, float allowedWaitingTime)
	{
		// Waits up to allowedWaitingTime for a video to be ready, with the player's input blocked.
		if (!this.IsVideoAvailable(location, false))
		{
			IAdProviderInputBlocker inputBlocker = new AdProviderInputBlocker(this.game);
			yield return inputBlocker.Show();
			float waited = 0f;
			// Example: an allowedWaitingTime of 3 at 60 frames per second polls for about 180
			// frames. The blocker is hidden whether or not a video arrived, and the base ShowVideo
			// runs either way.
			while (waited < allowedWaitingTime && !this.IsVideoAvailable(location, false))
			{
				waited += Time.deltaTime;
				yield return null;
			}
			yield return inputBlocker.Hide();
		}
		yield return base.ShowVideo(location, rewardAmount);
	}

	private IEnumerator UpdateEnabledProviders()
	{
		yield return null;
	}
}
