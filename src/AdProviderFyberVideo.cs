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
		// Availability is cleared on every resume, so IsAvailable returns false and caches again.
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
	/// An unavailable ad starts caching here. That is the only caching this provider gets, because
	/// the manager skips StartCaching for Fyber videos.
	/// </summary>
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
		yield return null;
	}

	public override void StartCaching()
	{
		FiberCtrl.Pool.Run(this.CacheInternal(), false);
	}
}
