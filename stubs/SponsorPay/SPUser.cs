// Replacement for Fyber's (SponsorPay) SPUser: the user data store that each platform implements
// through these three native calls.
namespace SponsorPay
{
	public abstract class SPUser
	{
		protected abstract string GetJsonMessage(string key);

		protected abstract void NativePut(string json);

		protected abstract void NativeReset();
	}
}
