/*
 * Implements the user store for a platform with no native support: each operation prints a
 * warning, and reads return a failure JSON carrying the key.
 */
namespace SponsorPay
{
	public class UnsupportedPlatformSPUser : SPUser
	{
		public UnsupportedPlatformSPUser ()
		{
		}

		protected override string GetJsonMessage (string key)
		{
			SPUtils.printWarningMessage ();
			return "{\"success\":false,\"error\":\"Unsupported platform\",\"key\":\""+key+"\"}";
		}
		
		protected override void NativePut(string json)
		{
			SPUtils.printWarningMessage ();
		}
		
		protected override void NativeReset()
		{
			SPUtils.printWarningMessage ();
		}
	}
}
