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
		// The video provider makes the same call with the same credentials.
		FyberUtils.InitializeIfNotInitialized(appId, securityToken);
		// Availability is cleared on every resume, so the next IsAvailable returns false and
		// starts caching again.
		ActivityManager.onResumeEvent += new Action(this.ApplicationWillEnterForeground);
	}

	private void ApplicationWillEnterForeground()
	{
		this.isAdAvailable = false;
	}

	private IEnumerator CacheInternal()
	{
		yield return null;
	}

	/// <summary>
	/// Returns false while it starts caching. It is true only once isAdAvailable has been set.
	/// </summary>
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
		yield return null;
	}

	private IEnumerator ShowInternal(Func<bool> shouldShowCallback)
	{
		yield return null;
	}

	public override void StartCaching()
	{
		FiberCtrl.Pool.Run(this.CacheInternal(), false);
	}
}
