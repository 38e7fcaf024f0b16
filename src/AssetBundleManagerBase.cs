/*
 * Keeps a persisted catalogue of downloadable asset bundles and loads a managed subset of them,
 * handing each to a subclass. The constructor discards the persisted catalogue when the app's
 * bundle version has changed, then starts loading managed bundles from whatever catalogue remains.
 * LoadAvailableAssetBundlesCr fetches a newer catalogue from the cloud client, persists it, raises
 * AvailableAssetBundlesUpdated and reloads managed bundles whose URL changed. Loading goes through
 * the Unity cache, already-cached bundles first, and waits whenever the subclass's PauseLoading
 * returns true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class AssetBundleManagerBase
{
	public class AssetBundleInfo
	{
		[JsonSerializable("Filename")]
		public string Filename { get; set; }

		[JsonSerializable("UpdatedAt")]
		public string UpdatedAt { get; set; }

		[JsonSerializable("URL")]
		public string URL { get; set; }
	}

	private Dictionary<string, AssetBundleInfo> availableAssetBundles;

	private const string PREFS_AVAILABLE_ASSET_BUNDLES = "AssetBundleConfigurationManagerAvailableAssetBundles";

	private const string PREFS_AVAILABLE_ASSET_BUNDLES_VERSION = "AssetBundleConfigurationManagerAvailableAssetBundlesVersion";

	private const string PREFS_LAST_SEEN_BUNDLE_VERSION = "AssetBundleConfigurationManagerLastSeenBundleVersion";

	private CloudClientBase cloudClient;

	/// <summary>
	/// Bundle name to the URL it was last loaded from, used to skip bundles whose URL is unchanged.
	/// </summary>
	private Dictionary<string, string> loadedManagedAssetBundles = new Dictionary<string, string>();

	private List<string> managedAssetBundles = new List<string>();

	private bool loadAvailableAssetBundlesInProgress;

	public AssetBundleManagerBase(CloudClientBase cloudClient, List<string> managedAssetBundles)
	{
		this.cloudClient = cloudClient;
		this.managedAssetBundles = managedAssetBundles;
		// BundleVersion must parse as an integer or construction throws. On a change, the next
		// GetAssetBundles call is made with version 0.
		if (PersistedLastSeenBundleVersion != int.Parse(SystemInfoHelper.BundleVersion))
		{
			PersistedAvailableAssetBundlesVersion = 0;
			PersistedAvailableAssetBundles = null;
		}
		PersistedLastSeenBundleVersion = int.Parse(SystemInfoHelper.BundleVersion);
		availableAssetBundles = PersistedAvailableAssetBundles;
		FiberCtrl.Pool.Run(LoadManagedAssetBundles());
	}

	private static Dictionary<string, AssetBundleInfo> PersistedAvailableAssetBundles
	{
		get
		{
			string securedString = SynetroPlayerPrefs.GetSecuredString(PREFS_AVAILABLE_ASSET_BUNDLES, string.Empty);
			Dictionary<string, AssetBundleInfo> dictionary = new Dictionary<string, AssetBundleInfo>();
			// An absent key yields an empty dictionary rather than null.
			if (securedString.Length > 0)
			{
				foreach (DictionaryEntry item in MyMiniJsonExtensions.hashtableFromJson(securedString))
				{
					dictionary.Add((string)item.Key, JsonSerializer.HashtableToObject<AssetBundleInfo>((Hashtable)item.Value));
				}
			}
			return dictionary;
		}
		set
		{
			// Null deletes the stored catalogue instead of writing an empty one.
			if (value != null)
			{
				Hashtable hashtable = new Hashtable();
				foreach (KeyValuePair<string, AssetBundleInfo> item in value)
				{
					hashtable.Add(item.Key, JsonSerializer.ObjectToHashtable(item.Value));
				}
				SynetroPlayerPrefs.SetSecuredString(PREFS_AVAILABLE_ASSET_BUNDLES, MyMiniJsonExtensions.toJson(hashtable));
			}
			else
			{
				SynetroPlayerPrefs.DeleteKey(PREFS_AVAILABLE_ASSET_BUNDLES);
			}
		}
	}

	private static int PersistedAvailableAssetBundlesVersion
	{
		get
		{
			return SynetroPlayerPrefs.GetInt(PREFS_AVAILABLE_ASSET_BUNDLES_VERSION, 0);
		}
		set
		{
			SynetroPlayerPrefs.SetInt(PREFS_AVAILABLE_ASSET_BUNDLES_VERSION, value);
		}
	}

	private static int PersistedLastSeenBundleVersion
	{
		get
		{
			return SynetroPlayerPrefs.GetInt(PREFS_LAST_SEEN_BUNDLE_VERSION, 0);
		}
		set
		{
			SynetroPlayerPrefs.SetInt(PREFS_LAST_SEEN_BUNDLE_VERSION, value);
		}
	}

	public Dictionary<string, AssetBundleInfo> AvailableAssetBundles
	{
		get
		{
			return availableAssetBundles;
		}
	}

	public event Action<Dictionary<string, AssetBundleInfo>> AvailableAssetBundlesUpdated;

	private IEnumerator LoadAssetBundles(List<string> assetBundlesToLoad)
	{
		foreach (string assetBundleToLoad in assetBundlesToLoad)
		{
			yield return WaitWhilePauseLoading();
			if (availableAssetBundles.ContainsKey(assetBundleToLoad))
			{
				string url = availableAssetBundles[assetBundleToLoad].URL;
				// Uses a fixed cache version 0, matching the IsVersionCached check in
				// LoadManagedAssetBundles, so the cache entry depends on the URL.
				using (WWW www = WWW.LoadFromCacheOrDownload(url, 0))
				{
					yield return www;
					yield return WaitWhilePauseLoading();
					if (string.IsNullOrEmpty(www.error) && www.assetBundle != null)
					{
						// The URL is recorded only on success, so a failed bundle is retried by
						// the next LoadManagedAssetBundles.
						loadedManagedAssetBundles[assetBundleToLoad] = url;
						ManagedAssetBundleLoaded(assetBundleToLoad, availableAssetBundles[assetBundleToLoad], www.assetBundle);
						// Unloads after the subclass callback while keeping loaded objects. The
						// subclass must load what it needs during ManagedAssetBundleLoaded.
						www.assetBundle.Unload(false);
					}
				}
			}
		}
	}

	protected abstract void ManagedAssetBundleLoaded(string assetBundleName, AssetBundleInfo assetBundleInfo, AssetBundle assetBundle);

	public IEnumerator LoadAvailableAssetBundlesCr()
	{
		// Only one fetch runs at a time; a second caller just waits for the first to finish.
		if (!loadAvailableAssetBundlesInProgress)
		{
			loadAvailableAssetBundlesInProgress = true;
			yield return LoadAvailableAssetBundlesInternalCr();
			loadAvailableAssetBundlesInProgress = false;
		}
		while (loadAvailableAssetBundlesInProgress)
		{
			yield return null;
		}
	}

	private IEnumerator LoadAvailableAssetBundlesInternalCr()
	{
		// Waits until the cloud client has a device before requesting the catalogue.
		while (cloudClient.CachedDevice == null)
		{
			yield return null;
		}
		yield return cloudClient.GetAssetBundles(PersistedAvailableAssetBundlesVersion, delegate(object error, int latestVersion, Dictionary<string, AssetBundleInfo> latestAvailableAssetBundles)
		{
			// When no catalogue comes back, the stored version and catalogue stay as they are.
			if (latestAvailableAssetBundles != null)
			{
				PersistedAvailableAssetBundlesVersion = latestVersion;
				PersistedAvailableAssetBundles = latestAvailableAssetBundles;
				availableAssetBundles = latestAvailableAssetBundles;
				OnAvailableAssetBundlesUpdated();
				// Started as a separate fiber and not awaited by this coroutine.
				FiberCtrl.Pool.Run(LoadManagedAssetBundles());
			}
		});
	}

	public IEnumerator LoadManagedAssetBundles()
	{
		List<string> cachedAssetBundles = new List<string>();
		List<string> assetBundlesToLoad = new List<string>();
		foreach (string managedAssetBundle in managedAssetBundles)
		{
			// Picks managed bundles that are in the catalogue and were not loaded yet or were
			// loaded from another URL. Names missing from the catalogue are skipped.
			if (availableAssetBundles.ContainsKey(managedAssetBundle) && (!loadedManagedAssetBundles.ContainsKey(managedAssetBundle) || loadedManagedAssetBundles[managedAssetBundle] != availableAssetBundles[managedAssetBundle].URL))
			{
				if (Caching.IsVersionCached(availableAssetBundles[managedAssetBundle].URL, 0))
				{
					cachedAssetBundles.Add(managedAssetBundle);
				}
				else
				{
					assetBundlesToLoad.Add(managedAssetBundle);
				}
			}
		}
		// Cached bundles load first, ahead of slower downloads.
		yield return LoadAssetBundles(cachedAssetBundles);
		yield return LoadAssetBundles(assetBundlesToLoad);
	}

	private void OnAvailableAssetBundlesUpdated()
	{
		if (this.AvailableAssetBundlesUpdated != null)
		{
			this.AvailableAssetBundlesUpdated(availableAssetBundles);
		}
	}

	protected void ResetManagedLoadedAssetBundles()
	{
		// Makes the next LoadManagedAssetBundles reload every managed bundle.
		loadedManagedAssetBundles.Clear();
	}

	private IEnumerator WaitWhilePauseLoading()
	{
		while (PauseLoading())
		{
			yield return null;
		}
	}

	protected abstract bool PauseLoading();
}
