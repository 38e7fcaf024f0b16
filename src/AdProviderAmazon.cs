/*
 * Wraps Amazon interstitial ads in coroutines run on FiberCtrl.Pool. CacheInternal subscribes to
 * the load events, requests an ad and yields each frame until either event answers, then
 * unsubscribes. isCaching and isCached carry that state to the other methods. ShowInternal waits
 * for or starts a cache, shows the ad, waits for dismissal and then starts caching the next one.
 */
using System;
using System.Collections;
using UnityEngine;

public class AdProviderAmazon : AdProviderInterstitials
{
	private bool isCached;

	private bool isCaching;

	public AdProviderAmazon(string amazonId)
	{
		AmazonAdsBinding.Initialize(amazonId, false);
	}

	private void Cache()
	{
		FiberCtrl.Pool.Run(this.CacheInternal(), false);
	}

	private IEnumerator CacheInternal()
	{
		this.isCaching = true;
		bool answered = false;
		Action loadedHandler = delegate
		{
			this.isCached = true;
			answered = true;
		};
		Action<string> failedHandler = delegate(string error)
		{
			answered = true;
		};
		AmazonAdsManager.onInterstitialLoaded += loadedHandler;
		AmazonAdsManager.onInterstitialFailedToLoad += failedHandler;
		AmazonAdsBinding.LoadInterstitial();
		while (!answered)
		{
			yield return null;
		}
		AmazonAdsManager.onInterstitialLoaded -= loadedHandler;
		AmazonAdsManager.onInterstitialFailedToLoad -= failedHandler;
		this.isCaching = false;
	}

	/// <summary>
	/// Reports only a finished cache; otherwise it starts a new cache and returns false.
	/// </summary>
	public override bool IsAvailable(string gameLocation)
	{
		if (this.isCached)
		{
			return true;
		}
		this.Cache();
		return false;
	}

	public override IEnumerator Show(string gameLocation, bool requireCached, Func<bool> shouldShowCallback)
	{
		// When a cached ad is required but missing, only caching starts and nothing is shown.
		if (requireCached && !this.isCached)
		{
			this.Cache();
		}
		else
		{
			yield return this.ShowInternal(shouldShowCallback);
		}
	}

	private IEnumerator ShowInternal(Func<bool> shouldShowCallback)
	{
		if (!this.isCaching)
		{
			if (!this.isCached)
			{
				yield return this.CacheInternal();
			}
		}
		else
		{
			while (this.isCaching)
			{
				yield return null;
			}
		}
		// shouldShowCallback is asked after the wait, so the caller can still cancel; a failed
		// load also ends here.
		if (!this.isCached || !shouldShowCallback())
		{
			yield break;
		}
		bool completed = false;
		Action dismissHandler = delegate
		{
			completed = true;
		};
		AmazonAdsManager.onInterstitialDismissed += dismissHandler;
		// A shown ad is used up; the next one has to be cached again.
		this.isCached = false;
		AmazonAdsBinding.ShowInterstitial();
		while (!completed)
		{
			yield return null;
		}
		AmazonAdsManager.onInterstitialDismissed -= dismissHandler;
		this.Cache();
	}

	public override void StartCaching()
	{
		if (this.isCached || this.isCaching)
		{
			return;
		}
		this.Cache();
	}
}
