/*
 * Wraps Fyber rewarded videos, the plugin's BrandEngage offers, with the same caching pattern as
 * the Fyber interstitial provider. Show caches on demand and reports false through didComplete
 * when no offer is available. Otherwise it starts the video, waits for any result status and
 * reports whether it finished.
 */
using System;
using System.Collections;

public class AdProviderFyberVideo : AdProviderVideos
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

	public AdProviderFyberVideo(string appId, string securityToken)
	{
		FyberUtils.InitializeIfNotInitialized(appId, securityToken);
		ActivityManager.onResumeEvent += new Action(this.ApplicationWillEnterForeground);
	}

	/// <summary>
	/// Marks the video unavailable on every app resume, so the next check requests again.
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
		this.plugin.OnBrandEngageRequestResponseReceived += responseHandler;
		this.plugin.requestBrandEngageOffers();
		while (!answered)
		{
			yield return null;
		}
		this.plugin.OnBrandEngageRequestResponseReceived -= responseHandler;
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

	public override IEnumerator Show(string gameLocation, Action<bool> didComplete)
	{
		yield return this.CacheInternal();
		// Covers the case where CacheInternal returned at once because another request was already
		// running.
		while (this.isCaching)
		{
			yield return null;
		}
		if (!this.isAdAvailable)
		{
			didComplete(false);
			yield break;
		}
		string result = null;
		Action<string> resultHandler = delegate(string status)
		{
			result = status;
		};
		this.plugin.OnBrandEngageResultReceived += resultHandler;
		// A shown video is used up; the next one has to be cached again.
		this.isAdAvailable = false;
		this.plugin.startBrandEngage();
		// Any non-null status ends the wait, including statuses other than a finished one.
		while (result == null)
		{
			yield return null;
		}
		this.plugin.OnBrandEngageResultReceived -= resultHandler;
		// Only a video watched to the end counts as completed.
		didComplete(result == "CLOSE_FINISHED");
	}

	public override void StartCaching()
	{
		FiberCtrl.Pool.Run(this.CacheInternal(), false);
	}
}
