/*
 * Chooses, for each ad location, which registered interstitial or video provider to use, and
 * caches, checks or shows ads through them in the order of a per-location priority list. The
 * priority lists start from stored values. They are refreshed from the cloud client at
 * construction and on each foreground resume, falling back to subclass defaults when the cloud
 * gives nothing. Showing an ad pauses the game, waits for the provider, records request and
 * impression reports, and then resumes. Reports that cannot be sent go into a persisted queue,
 * which a single coroutine drains one report at a time and stops at the first failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public abstract class AdProviderManagerBase
{
	/// <summary>
	/// One analytics event; IsImpression separates a shown ad from a request, and Provider holds
	/// the provider as text rather than as the enum.
	/// </summary>
	private class ReportInfo
	{
		/// <summary>
		/// Short keys used when a report is serialized into the persisted queue; changing one stops
		/// reports already stored under the old key from mapping back to this property.
		/// </summary>
		[JsonSerializable("l")]
		public string AdLocation { get; set; }

		[JsonSerializable("t")]
		public string AdType { get; set; }

		[JsonSerializable("i")]
		public bool IsImpression { get; set; }

		[JsonSerializable("p")]
		public string Provider { get; set; }
	}

	/// <summary>
	/// Location name mapped to an ordered provider list, where the first entry is tried first;
	/// rebuilt by the priority refresh.
	/// </summary>
	private Dictionary<string, List<AdProvider>> interstitialLocationsPriority;
	/// <summary>
	/// Provider instances registered by subclasses; a provider named in a priority list but missing
	/// here is skipped.
	/// </summary>
	protected Dictionary<AdProvider, AdProviderInterstitials> interstitialProviders;
	/// <summary>
	/// True only between PauseGame and ResumeGame of a show in progress.
	/// </summary>
	private bool isShowingAd;
	/// <summary>
	/// Set while ProcessQueuedReportsCr drains the queue, so a second call returns at once; the
	/// running drain still picks up reports appended meanwhile, because it re-reads the queue after
	/// every success.
	/// </summary>
	private bool processQueuedReportsInProgress;
	/// <summary>
	/// Keeps a second ShowInterstitial from starting while one is running.
	/// </summary>
	private bool showInterstitialInProgress;
	private bool showVideoInProgress;
	/// <summary>
	/// Keeps overlapping UpdatePriorities coroutines from running at the same time.
	/// </summary>
	private bool updatePriorityInProgress;
	private Dictionary<string, List<AdProvider>> videoLocationsPriority;
	protected Dictionary<AdProvider, AdProviderVideos> videoProviders;

	/// <summary>
	/// Amount passed to ShowVideo's reward callback after a video at this location completes.
	/// </summary>
	protected abstract int GetRewardAmountForLocation(string location);

	protected abstract void PauseGame();

	protected abstract void ResumeGame();

	protected abstract AnalyticsBase Analytics { get; }

	protected abstract CloudClientBase CloudClient { get; }

	/// <summary>
	/// Used when nothing is stored, and when the cloud refresh returns an empty result.
	/// </summary>
	protected abstract Dictionary<string, List<AdProvider>> DefaultInterstitialLocationsPriority { get; }

	protected abstract Dictionary<string, List<AdProvider>> DefaultVideoLocationsPriority { get; }

	/// <summary>
	/// The subclass overrides of the abstract properties run here, before the subclass constructor
	/// body.
	/// </summary>
	public AdProviderManagerBase()
	{
		interstitialLocationsPriority = PersistedInterstitialLocationsPriority;
		videoLocationsPriority = PersistedVideoLocationsPriority;
		// Starts the cloud refresh; until it finishes, the stored or default lists assigned above
		// are used.
		FiberCtrl.Pool.Run(UpdatePriorities());
		interstitialProviders = new Dictionary<AdProvider, AdProviderInterstitials>();
		videoProviders = new Dictionary<AdProvider, AdProviderVideos>();
		// Every resume triggers another refresh; the in-progress flag drops overlapping ones.
		ActivityManager.onResumeEvent += ApplicationWillEnterForeground;
	}

	private void ApplicationWillEnterForeground()
	{
		FiberCtrl.Pool.Run(UpdatePriorities());
	}

	/// <summary>
	/// Asks every provider listed for the location to start caching, not just the first; an unknown
	/// location does nothing.
	/// </summary>
	public void CacheInterstitial(string location)
	{
		using (IEnumerator<AdProviderInterstitials> enumerator = EnumeratePrioritizedInterstialProviders(location).GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				AdProviderInterstitials current = enumerator.Current;
				current.StartCaching();
			}
		}
	}

	/// <summary>
	/// Video counterpart of CacheInterstitial.
	/// </summary>
	public void CacheVideo(string location)
	{
		using (IEnumerator<AdProviderVideos> enumerator = EnumeratePrioritizedVideoProviders(location).GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				AdProviderVideos current = enumerator.Current;
				current.StartCaching();
			}
		}
	}

	/// <summary>
	/// Lazily yields the registered providers in priority order, or nothing when the location has
	/// no list; the priority dictionary is read when enumeration starts, not when this is called.
	/// </summary>
	private IEnumerable<AdProviderInterstitials> EnumeratePrioritizedInterstialProviders(string location)
	{
		if (interstitialLocationsPriority.ContainsKey(location))
		{
			foreach (AdProvider providerEnum in interstitialLocationsPriority[location])
			{
				if (interstitialProviders.ContainsKey(providerEnum))
				{
					yield return interstitialProviders[providerEnum];
				}
			}
		}
	}

	private IEnumerable<AdProviderVideos> EnumeratePrioritizedVideoProviders(string location)
	{
		if (videoLocationsPriority.ContainsKey(location))
		{
			foreach (AdProvider providerEnum in videoLocationsPriority[location])
			{
				if (videoProviders.ContainsKey(providerEnum))
				{
					yield return videoProviders[providerEnum];
				}
			}
		}
	}

	/// <summary>
	/// Appends at the tail of the persisted queue; the write-back is needed because each read of
	/// the property returns a fresh list.
	/// </summary>
	private void FailedToSubmitReport(ReportInfo report)
	{
		List<ReportInfo> reportInfos = PersistedReportInfo;
		reportInfos.Add(report);
		PersistedReportInfo = reportInfos;
	}

	/// <summary>
	/// Reverse lookup by a linear scan of the registered map; returns Unknown for an instance that
	/// was never registered.
	/// </summary>
	private AdProvider GetAdProviderEnumFromInterstitialProvider(AdProviderInterstitials provider)
	{
		foreach (KeyValuePair<AdProvider, AdProviderInterstitials> kvp in interstitialProviders)
		{
			if (kvp.Value == provider)
			{
				return kvp.Key;
			}
		}
		return AdProvider.Unknown;
	}

	private AdProvider GetAdProviderEnumFromVideoProvider(AdProviderVideos provider)
	{
		foreach (KeyValuePair<AdProvider, AdProviderVideos> kvp in videoProviders)
		{
			if (kvp.Value == provider)
			{
				return kvp.Key;
			}
		}
		return AdProvider.Unknown;
	}

	/// <summary>
	/// Pops the head of the queue and stores the remainder before returning, so the popped report
	/// is no longer stored while it is being sent; returns null when the queue is empty.
	/// </summary>
	private ReportInfo GetNextReportToSubmit()
	{
		List<ReportInfo> reportInfos = PersistedReportInfo;
		if (reportInfos.Count == 0)
		{
			return null;
		}
		ReportInfo reportInfo = reportInfos[0];
		reportInfos.RemoveAt(0);
		PersistedReportInfo = reportInfos;
		return reportInfo;
	}

	/// <summary>
	/// Returns true as soon as any listed provider has an ad. When none has one and
	/// reportNotAvailable is set, one request report is queued per listed provider; for example,
	/// three registered providers give three reports.
	/// </summary>
	public bool IsInterstitialAvailable(string location, bool reportNotAvailable)
	{
		using (IEnumerator<AdProviderInterstitials> enumerator = EnumeratePrioritizedInterstialProviders(location).GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				AdProviderInterstitials current = enumerator.Current;
				if (current.IsAvailable(location))
				{
					return true;
				}
			}
		}
		if (reportNotAvailable)
		{
			using (IEnumerator<AdProviderInterstitials> enumerator = EnumeratePrioritizedInterstialProviders(location).GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					AdProviderInterstitials current = enumerator.Current;
					ReportRequest("interstitial", location, GetAdProviderEnumFromInterstitialProvider(current));
				}
				return false;
			}
		}
		return false;
	}

	/// <summary>
	/// Video counterpart of IsInterstitialAvailable, with the same per-provider request reporting.
	/// </summary>
	public bool IsVideoAvailable(string location, bool reportNotAvailable)
	{
		using (IEnumerator<AdProviderVideos> enumerator = EnumeratePrioritizedVideoProviders(location).GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				AdProviderVideos current = enumerator.Current;
				if (current.IsAvailable(location))
				{
					return true;
				}
			}
		}
		if (reportNotAvailable)
		{
			using (IEnumerator<AdProviderVideos> enumerator = EnumeratePrioritizedVideoProviders(location).GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					AdProviderVideos current = enumerator.Current;
					ReportRequest("video", location, GetAdProviderEnumFromVideoProvider(current));
				}
				return false;
			}
		}
		return false;
	}

	private void ProcessQueuedReports()
	{
		FiberCtrl.Pool.Run(ProcessQueuedReportsCr());
	}

	private IEnumerator ProcessQueuedReportsCr()
	{
		if (!processQueuedReportsInProgress)
		{
			processQueuedReportsInProgress = true;
			ReportInfo report = GetNextReportToSubmit();
			while (report != null)
			{
				// With no client, the report goes back into the queue and the loop ends; it is
				// retried on the next drain.
				if (CloudClient == null)
				{
					FailedToSubmitReport(report);
					report = null;
				}
				else
				{
					bool didSucceed = false;
					// didSucceed is read only after yielding on the fiber whose callback sets it.
					yield return FiberCtrl.Pool.Run(CloudClient.AdsMarkReport(report.AdLocation, report.AdType, report.IsImpression, report.Provider, delegate(bool success)
					{
						didSucceed = success;
					}));
					if (didSucceed)
					{
						report = GetNextReportToSubmit();
					}
					else
					{
						// The failed report goes to the tail, so queue order changes; the drain
						// stops here instead of retrying in a loop.
						FailedToSubmitReport(report);
						report = null;
					}
				}
			}
			processQueuedReportsInProgress = false;
		}
	}

	/// <summary>
	/// Queues an impression and starts a drain; ReportRequest below does the same with IsImpression
	/// false.
	/// </summary>
	private void ReportImpression(string adType, string adLocation, AdProvider provider)
	{
		List<ReportInfo> reportInfos = PersistedReportInfo;
		ReportInfo reportInfo = new ReportInfo();
		reportInfo.AdType = adType;
		reportInfo.AdLocation = adLocation;
		reportInfo.Provider = provider.ToString();
		reportInfo.IsImpression = true;
		reportInfos.Add(reportInfo);
		PersistedReportInfo = reportInfos;
		ProcessQueuedReports();
	}

	private void ReportRequest(string adType, string adLocation, AdProvider provider)
	{
		List<ReportInfo> reportInfos = PersistedReportInfo;
		ReportInfo reportInfo = new ReportInfo();
		reportInfo.AdType = adType;
		reportInfo.AdLocation = adLocation;
		reportInfo.Provider = provider.ToString();
		reportInfo.IsImpression = false;
		reportInfos.Add(reportInfo);
		PersistedReportInfo = reportInfos;
		ProcessQueuedReports();
	}

	/// <summary>
	/// Coroutine that shows the first available interstitial for the location. didShowCallback gets
	/// false when another show is running, when shouldShowCallback declines, or when no provider
	/// has an ad.
	/// </summary>
	public IEnumerator ShowInterstitial(string location, bool requireCached, Func<bool> shouldShowCallback, Action<bool> didShowCallback)
	{
		if (showInterstitialInProgress)
		{
			if (didShowCallback != null)
			{
				didShowCallback(false);
			}
			yield break;
		}
		// A null shouldShowCallback means show without asking.
		if (shouldShowCallback == null || shouldShowCallback())
		{
			showInterstitialInProgress = true;
			AdProviderInterstitials interstitial = null;
			using (IEnumerator<AdProviderInterstitials> enumerator = EnumeratePrioritizedInterstialProviders(location).GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					AdProviderInterstitials current = enumerator.Current;
					if (current.IsAvailable(location))
					{
						interstitial = current;
						break;
					}
				}
			}
			if (interstitial != null)
			{
				PauseGame();
				isShowingAd = true;
				bool adDismissed = false;
				// The dismissal delegate can fire after the Show coroutine has ended, so the loop
				// below polls each frame until it has fired.
				yield return FiberCtrl.Pool.Run(interstitial.Show(location, requireCached, delegate
				{
					adDismissed = true;
					return true;
				}));
				while (!adDismissed)
				{
					yield return null;
				}
				// After dismissal, a request report is queued, and then the impression is sent
				// directly.
				AdProvider providerEnum = GetAdProviderEnumFromInterstitialProvider(interstitial);
				ReportRequest("interstitial", location, providerEnum);
				bool didSucceed = false;
				// With no client, the caller is told false even though the ad was shown, and the
				// impression is queued for a later drain.
				if (CloudClient == null)
				{
					if (didShowCallback != null)
					{
						didShowCallback(false);
					}
					// An Unknown provider is recorded under a fixed fallback name instead of its
					// enum text.
					FailedToSubmitReport(new ReportInfo
					{
						AdLocation = location,
						AdType = "interstitial",
						IsImpression = true,
						Provider = ((providerEnum == AdProvider.Unknown) ? "tapjoy" : providerEnum.ToString())
					});
				}
				else
				{
					yield return FiberCtrl.Pool.Run(CloudClient.AdsMarkReport(location, "interstitial", true, (providerEnum == AdProvider.Unknown) ? "tapjoy" : providerEnum.ToString(), delegate(bool success)
					{
						didSucceed = success;
					}));
					if (!didSucceed)
					{
						FailedToSubmitReport(new ReportInfo
						{
							AdLocation = location,
							AdType = "interstitial",
							IsImpression = true,
							Provider = ((providerEnum == AdProvider.Unknown) ? "tapjoy" : providerEnum.ToString())
						});
					}
					if (didShowCallback != null)
					{
						// True only when the provider was found in the registered map; whether the
						// report succeeded does not change it.
						didShowCallback(providerEnum != AdProvider.Unknown);
					}
				}
			}
			else if (didShowCallback != null)
			{
				didShowCallback(false);
			}
			// Reached on both the shown and the none-available branches, clearing the flags so the
			// next call can proceed.
			isShowingAd = false;
			ResumeGame();
			showInterstitialInProgress = false;
		}
		else if (didShowCallback != null)
		{
			didShowCallback(false);
		}
	}

	/// <summary>
	/// Coroutine that shows the first available video for the location, and does nothing, not even
	/// a callback, when none is available. Unlike ShowInterstitial, it has no in-progress check and
	/// no shouldShow step.
	/// </summary>
	public IEnumerator ShowVideo(string location, Action<int> rewardAmount)
	{
		AdProviderVideos video = null;
		using (IEnumerator<AdProviderVideos> enumerator = EnumeratePrioritizedVideoProviders(location).GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				AdProviderVideos current = enumerator.Current;
				if (current.IsAvailable(location))
				{
					video = current;
					break;
				}
			}
		}
		if (video != null)
		{
			PauseGame();
			isShowingAd = true;
			bool videoCompleted = false;
			// Waits only for the Show coroutine; videoCompleted holds whatever the provider passed
			// to its completion delegate by then.
			yield return FiberCtrl.Pool.Run(video.Show(location, delegate(bool didComplete)
			{
				videoCompleted = didComplete;
			}));
			AdProvider providerEnum = GetAdProviderEnumFromVideoProvider(video);
			ReportRequest("video", location, providerEnum);
			bool didSucceed = false;
			if (CloudClient != null)
			{
				yield return FiberCtrl.Pool.Run(CloudClient.AdsMarkReport(location, "video", true, (providerEnum == AdProvider.Unknown) ? "tapjoy" : providerEnum.ToString(), delegate(bool success)
				{
					didSucceed = success;
				}));
			}
			// didSucceed stays false when there is no client, so the impression is queued in that
			// case too.
			if (!didSucceed)
			{
				FailedToSubmitReport(new ReportInfo
				{
					AdLocation = location,
					AdType = "video",
					IsImpression = true,
					Provider = ((providerEnum == AdProvider.Unknown) ? "tapjoy" : providerEnum.ToString())
				});
			}
			// The reward is paid only for a completed video; rewardAmount is invoked without a
			// null check.
			if (videoCompleted)
			{
				rewardAmount(GetRewardAmountForLocation(location));
			}
			isShowingAd = false;
			ResumeGame();
		}
	}

	/// <summary>
	/// Fetches location priorities from the cloud client. No client, or an empty result, switches
	/// to the subclass defaults and leaves the stored values untouched; a non-empty result is
	/// converted and stored.
	/// </summary>
	private IEnumerator UpdatePriorities()
	{
		if (!updatePriorityInProgress )
		{
			updatePriorityInProgress = true;
			Dictionary<string, Dictionary<string, List<string>>> priorities = new Dictionary<string, Dictionary<string, List<string>>>();
			CloudClientBase cloudClient = CloudClient;
			if (cloudClient != null)
			{
				yield return FiberCtrl.Pool.Run(cloudClient.AdsGetProviderLocationPriority((Dictionary<string, Dictionary<string, List<string>>> result) => priorities = result));
			}
			if (priorities.Count == 0)
			{
				interstitialLocationsPriority = DefaultInterstitialLocationsPriority;
				videoLocationsPriority = DefaultVideoLocationsPriority;
			}
			else
			{
				UpdatePriorities(priorities);
			}
			updatePriorityInProgress = false;
		}
	}

	/// <summary>
	/// Expects the top-level keys "interstitial" and "video", each mapping a location to ordered
	/// provider names. A missing top-level key yields an empty map, which is stored and leaves that
	/// ad type with no providers for any location.
	/// </summary>
	private void UpdatePriorities(Dictionary<string, Dictionary<string, List<string>>> priorities)
	{
		interstitialLocationsPriority = new Dictionary<string, List<AdProvider>>();
		if (priorities.ContainsKey("interstitial"))
		{
			foreach (KeyValuePair<string, List<string>> kvp in priorities["interstitial"])
			{
				interstitialLocationsPriority[kvp.Key] = new List<AdProvider>();
				foreach (string s in kvp.Value)
				{
					// Matches enum member names case-sensitively, so a defined name followed by an
					// undefined one keeps only the first.
					if (Enum.IsDefined(typeof(AdProvider), s))
					{
						interstitialLocationsPriority[kvp.Key].Add((AdProvider)Enum.Parse(typeof(AdProvider), s));
					}
				}
			}
		}
		PersistedInterstitialLocationsPriority = interstitialLocationsPriority;
		videoLocationsPriority = new Dictionary<string, List<AdProvider>>();
		if (priorities.ContainsKey("video"))
		{
			foreach (KeyValuePair<string, List<string>> kvp in priorities["video"])
			{
				videoLocationsPriority[kvp.Key] = new List<AdProvider>();
				foreach (string s in kvp.Value)
				{
					if (Enum.IsDefined(typeof(AdProvider), s))
					{
						videoLocationsPriority[kvp.Key].Add((AdProvider)Enum.Parse(typeof(AdProvider), s));
					}
				}
			}
		}
		PersistedVideoLocationsPriority = videoLocationsPriority;
	}

	/// <summary>
	/// Reflects the isShowingAd flag set around ShowInterstitial and ShowVideo.
	/// </summary>
	public bool IsShowingAd
	{
		get
		{
			return isShowingAd;
		}
	}

	/// <summary>
	/// Stored as a JSON object of location to provider-name arrays. An empty stored string means
	/// defaults; setting null writes an empty string, so the next read returns the defaults again.
	/// </summary>
	private Dictionary<string, List<AdProvider>> PersistedInterstitialLocationsPriority
	{
		get
		{
			string securedString = SynetroPlayerPrefs.GetSecuredString("AdProviderManagerInterstitialLocationsPriority", string.Empty);
			if (securedString.Length <= 0)
			{
				return DefaultInterstitialLocationsPriority;
			}
			Dictionary<string, List<AdProvider>> dictionary = new Dictionary<string, List<AdProvider>>();
			foreach (DictionaryEntry entry in securedString.hashtableFromJson())
			{
				dictionary.Add((string)entry.Key, new List<AdProvider>());
				foreach (string providerName in (ArrayList)entry.Value)
				{
					// Names no longer in AdProvider are dropped, which silently shortens a stored
					// list.
					if (Enum.IsDefined(typeof(AdProvider), providerName))
					{
						dictionary[(string)entry.Key].Add((AdProvider)Enum.Parse(typeof(AdProvider), providerName));
					}
				}
			}
			return dictionary;
		}
		set
		{
			if (value != null)
			{
				Hashtable hashtable = new Hashtable();
				foreach (KeyValuePair<string, List<AdProvider>> kvp in value)
				{
					ArrayList arrayList = new ArrayList();
					using (List<AdProvider>.Enumerator enumerator = kvp.Value.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							string providerName = enumerator.Current.ToString();
							arrayList.Add(providerName);
						}
					}
					hashtable.Add(kvp.Key, arrayList);
				}
				SynetroPlayerPrefs.SetSecuredString("AdProviderManagerInterstitialLocationsPriority", hashtable.toJson());
			}
			else
			{
				SynetroPlayerPrefs.SetSecuredString("AdProviderManagerInterstitialLocationsPriority", string.Empty);
			}
		}
	}

	/// <summary>
	/// The report queue as a JSON array; each read builds a new list, so changes persist only when
	/// written back through the setter.
	/// </summary>
	private List<ReportInfo> PersistedReportInfo
	{
		get
		{
			string securedString = SynetroPlayerPrefs.GetSecuredString("AdProviderManagerReportInfo", string.Empty);
			if (securedString.Length > 0)
			{
				return JsonSerializer.ArrayListToGenericList<ReportInfo>(securedString.arrayListFromJson());
			}
			return new List<ReportInfo>();
		}
		set
		{
			if (value != null)
			{
				SynetroPlayerPrefs.SetSecuredString("AdProviderManagerReportInfo", JsonSerializer.GenericListToArrayList<ReportInfo>(value).toJson());
			}
			else
			{
				SynetroPlayerPrefs.SetSecuredString("AdProviderManagerReportInfo", string.Empty);
			}
		}
	}

	/// <summary>
	/// Video counterpart of the interstitial priority property, under its own storage key.
	/// </summary>
	private Dictionary<string, List<AdProvider>> PersistedVideoLocationsPriority
	{
		get
		{
			string securedString = SynetroPlayerPrefs.GetSecuredString("AdProviderManagerVideoLocationsPriority", string.Empty);
			if (securedString.Length <= 0)
			{
				return DefaultVideoLocationsPriority;
			}
			Dictionary<string, List<AdProvider>> dictionary = new Dictionary<string, List<AdProvider>>();
			foreach (DictionaryEntry entry in securedString.hashtableFromJson())
			{
				dictionary.Add((string)entry.Key, new List<AdProvider>());
				foreach (string providerName in (ArrayList)entry.Value)
				{
					if (Enum.IsDefined(typeof(AdProvider), providerName))
					{
						dictionary[(string)entry.Key].Add((AdProvider)Enum.Parse(typeof(AdProvider), providerName));
					}
				}
			}
			return dictionary;
		}
		set
		{
			if (value != null)
			{
				Hashtable hashtable = new Hashtable();
				foreach (KeyValuePair<string, List<AdProvider>> kvp in value)
				{
					ArrayList arrayList = new ArrayList();
					using (List<AdProvider>.Enumerator enumerator = kvp.Value.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							string providerName = enumerator.Current.ToString();
							arrayList.Add(providerName);
						}
					}
					hashtable.Add(kvp.Key, arrayList);
				}
				SynetroPlayerPrefs.SetSecuredString("AdProviderManagerVideoLocationsPriority", hashtable.toJson());
			}
			else
			{
				SynetroPlayerPrefs.SetSecuredString("AdProviderManagerVideoLocationsPriority", string.Empty);
			}
		}
	}
}
