// Replacement for Fyber's (SponsorPay) SPUtils: the warning printed on a platform the SDK does
// not support.
using UnityEngine;

namespace SponsorPay
{
	public static class SPUtils
	{
		public static void printWarningMessage()
		{
			Debug.LogWarning("SponsorPay: this platform is not supported");
		}
	}
}
