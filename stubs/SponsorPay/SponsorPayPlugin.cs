// Replacement for Fyber's (SponsorPay) SponsorPayPlugin: starts the SDK and requests and shows
// interstitials and rewarded videos (BrandEngage), answering through its events. The ads come
// from the ad service stand-in, so answers arrive at once.
using System;
using Servers;

namespace SponsorPay
{
	public class SponsorPayPlugin
	{
		private string appId;

		public event Action<bool> OnInterstitialRequestResponseReceived;

		public event Action<string> OnInterstitialStatusCloseReceived;

		public event Action<bool> OnBrandEngageRequestResponseReceived;

		public event Action<string> OnBrandEngageResultReceived;

		public string start(string appId, string userId, string securityToken)
		{
			this.appId = appId;
			return appId;
		}

		public void requestInterstitialAds()
		{
			bool available = appId != null && AdService.Request("Fyber", "interstitial");
			if (OnInterstitialRequestResponseReceived != null)
			{
				OnInterstitialRequestResponseReceived(available);
			}
		}

		public void showInterstitialAd()
		{
			AdService.Show("Fyber", "interstitial");
			if (OnInterstitialStatusCloseReceived != null)
			{
				OnInterstitialStatusCloseReceived("CLOSED");
			}
		}

		public void requestBrandEngageOffers()
		{
			bool available = appId != null && AdService.Request("Fyber", "video");
			if (OnBrandEngageRequestResponseReceived != null)
			{
				OnBrandEngageRequestResponseReceived(available);
			}
		}

		public void startBrandEngage()
		{
			bool completed = AdService.Show("Fyber", "video");
			if (OnBrandEngageResultReceived != null)
			{
				OnBrandEngageResultReceived(completed ? "CLOSE_FINISHED" : "CLOSE_ABORTED");
			}
		}
	}
}
