using System;
using UnityEngine;
using Prime31;


public class AmazonAdsManager : MonoBehaviour
{
	static AmazonAdsManager()
	{
		// Registers with Prime31 so the native plugin can deliver its messages to the methods
		// below.
		AbstractManager.initialize( typeof(AmazonAdsManager) );
	}


	#region Events

	// fired when an interstital is dismissed
	public static event Action onInterstitialDismissed;

	// fired when an interstital fails to load. The error contains the error message.
	public static event Action<string> onInterstitialFailedToLoad;
	
	// fired when an interstital is loaded
	public static event Action onInterstitialLoaded;


	/// <summary>
	/// Called by method name from the native side, so renaming breaks delivery. The string argument
	/// is ignored.
	/// </summary>
	public void InterstitialDismissed( string empty )
	{
		// The event is null when it has no subscribers.
		if( onInterstitialDismissed != null )
			onInterstitialDismissed();
	}


	public void InterstitialFailedToLoad( string error )
	{
		if( onInterstitialFailedToLoad != null )
			onInterstitialFailedToLoad( error );
	}


	public void InterstitialLoaded( string empty )
	{
		if( onInterstitialLoaded != null )
			onInterstitialLoaded();
	}

	#endregion
}
