/*
 * Base for interstitial providers: availability check, coroutine that shows an ad, and cache
 * start.
 */
using System;
using System.Collections;

public abstract class AdProviderInterstitials
{
	public abstract bool IsAvailable(string gameLocation);

	public abstract IEnumerator Show(string gameLocation, bool requireCached, Func<bool> shouldShowCallback);

	public abstract void StartCaching();
}
