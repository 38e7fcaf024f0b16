using UnityEngine;


public class AmazonAdsBinding
{
	#if UNITY_ANDROID && (!UNITY_3_5 && !UNITY_4_7_1)

	private static AndroidJavaObject _plugin;

	#endif


	static AmazonAdsBinding()
	{
		#if UNITY_ANDROID && (!UNITY_3_5 && !UNITY_4_7_1)
		if( Application.platform == RuntimePlatform.Android )
			_plugin = AndroidPluginManager.GetPlugin( "dk.synetro.AmazonAds.AmazonAdsManager" );
		#endif
	}


	public static void Initialize( string appKey, bool enableTesting )
	{
		#if UNITY_ANDROID && (!UNITY_3_5 && !UNITY_4_7_1)
		if( Application.platform == RuntimePlatform.Android )
			_plugin.Call( "initialize", appKey, enableTesting );
		#endif
	}


	/// <summary>
	/// loads an interstitial ad
	/// </summary>
	public static void LoadInterstitial()
	{
		#if UNITY_ANDROID && (!UNITY_3_5 && !UNITY_4_7_1)
		if( Application.platform == RuntimePlatform.Android )
			_plugin.Call( "loadInterstitial" );
		#endif
	}


	/// <summary>
	/// shows a preloaded interstitial ad
	/// </summary>
	public static void ShowInterstitial()
	{
		#if UNITY_ANDROID && (!UNITY_3_5 && !UNITY_4_7_1)
		if( Application.platform == RuntimePlatform.Android )
			_plugin.Call( "showInterstitial" );
		#endif
	}

}
