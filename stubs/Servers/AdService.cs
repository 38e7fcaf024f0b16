// Stand-in for the ad networks' servers (Fyber, Amazon, Cytaren): every request has an ad ready
// and every ad shown is watched to the end at once. It counts and logs the ads shown per network
// and type. It also plays Amazon's Android ads plugin, which answers its manager object by message.
using System.Collections.Generic;
using UnityEngine;

namespace Servers
{
	public static class AdService
	{
		private static Dictionary<string, int> shown = new Dictionary<string, int>();

		static AdService()
		{
			AndroidJavaObject.Plugins["dk.synetro.AmazonAds.AmazonAdsManager"] = Amazon;
		}

		/// <summary>Amazon's plugin: a load answers whether an ad is ready, a show is dismissed once watched.</summary>
		private static void Amazon(string method, object[] args)
		{
			GameObject manager = GameObject.Find("AmazonAdsManager");
			if (method == "loadInterstitial" && manager != null)
			{
				manager.SendMessage(Request("Amazon", "interstitial") ? "InterstitialLoaded" : "InterstitialFailedToLoad", string.Empty);
			}
			else if (method == "showInterstitial" && manager != null)
			{
				Show("Amazon", "interstitial");
				manager.SendMessage("InterstitialDismissed", string.Empty);
			}
		}

		/// <summary>Asks the network for an ad of the type; one is always there.</summary>
		public static bool Request(string network, string adType)
		{
			return true;
		}

		/// <summary>Plays the ad; it is watched to the end. Returns whether it completed.</summary>
		public static bool Show(string network, string adType)
		{
			string key = network + "/" + adType;
			int count;
			shown.TryGetValue(key, out count);
			shown[key] = count + 1;
			Debug.Log("[Ads] " + network + " " + adType + " shown");
			return true;
		}

		public static int ShownCount(string network, string adType)
		{
			int count;
			shown.TryGetValue(network + "/" + adType, out count);
			return count;
		}
	}
}
