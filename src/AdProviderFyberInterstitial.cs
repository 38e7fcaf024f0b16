/*
 * Wraps Fyber interstitials from the shared SponsorPay plugin instance in coroutines.
 * CacheInternal requests ads and stores the plugin's yes/no answer in isAdAvailable. It returns at
 * once when a request is running or an ad is ready, so concurrent callers share one request. Show
 * follows the same rules as the Amazon provider, but nothing is re-requested after the ad closes;
 * the next IsAvailable or Show starts that.
 */
using System;
using System.Collections;
using UnityEngine;

public class AdProviderFyberInterstitial : AdProviderInterstitials
{
	private bool isAdAvailable;

	private bool isCaching;

	private SponsorPay.SponsorPayPlugin plugin
	{
		get
		{
			return SponsorPayPluginMonoBehaviour.PluginInstance;
		}
	}

	public AdProviderFyberInterstitial(string appId, string securityToken)
	{
		FyberUtils.InitializeIfNotInitialized(appId, securityToken);
		ActivityManager.onResumeEvent += new Action(this.ApplicationWillEnterForeground);
	}

	/// <summary>
	/// Marks the ad unavailable whenever the app resumes, so the next check requests a new one.
	/// </summary>
	private void ApplicationWillEnterForeground()
	{
		this.isAdAvailable = false;
	}

	private IEnumerator CacheInternal()
	{
		if (this.isCaching || this.isAdAvailable)
		{
			yield break;
		}
		this.isCaching = true;
		bool answered = false;
		Action<bool> responseHandler = delegate(bool adsAvailable)
		{
			this.isAdAvailable = adsAvailable;
			answered = true;
		};
		this.plugin.OnInterstitialRequestResponseReceived += responseHandler;
		this.plugin.requestInterstitialAds();
		while (!answered)
		{
			yield return null;
		}
		this.plugin.OnInterstitialRequestResponseReceived -= responseHandler;
		this.isCaching = false;
	}

	public override bool IsAvailable(string gameLocation)
	{
		if (!this.isAdAvailable)
		{
			this.StartCaching();
		}
		return this.isAdAvailable;
	}

	private bool IsCached()
	{
		return this.isAdAvailable;
	}

	public override IEnumerator Show(string gameLocation, bool requireCached, Func<bool> shouldShowCallback)
	{
		if (requireCached && !this.IsCached())
		{
			this.StartCaching();
		}
		else
		{
			yield return this.ShowInternal(shouldShowCallback);
		}
	}

	private IEnumerator ShowInternal(Func<bool> shouldShowCallback)
	{
		// If another request is running, CacheInternal returns at once and this loop waits for its
		// answer.
		yield return this.CacheInternal();
		while (this.isCaching)
		{
			yield return null;
		}
		if (!this.IsCached() || !shouldShowCallback())
		{
			yield break;
		}
		bool closed = false;
		Action<string> closeHandler = delegate(string closeReason)
		{
			closed = true;
		};
		this.plugin.OnInterstitialStatusCloseReceived += closeHandler;
		// A shown ad is used up; the next one has to be cached again.
		this.isAdAvailable = false;
		this.plugin.showInterstitialAd();
		while (!closed)
		{
			yield return null;
		}
		this.plugin.OnInterstitialStatusCloseReceived -= closeHandler;
	}

	public override void StartCaching()
	{
		FiberCtrl.Pool.Run(this.CacheInternal(), false);
	}
}
