/*
 * Abstract video provider the manager checks, caches and plays per location.
 */
using System;
using System.Collections;

public abstract class AdProviderVideos
{
	public abstract bool IsAvailable(string gameLocation);

	public abstract IEnumerator Show(string gameLocation, Action<bool> didComplete);

	public abstract void StartCaching();
}
