using SponsorPay;

/// <summary>
/// Starts the Fyber (SponsorPay) SDK once for both Fyber providers.
/// </summary>
public static class FyberUtils
{
	private static bool initialized;

	public static void InitializeIfNotInitialized(string appId, string securityToken)
	{
		if (initialized)
		{
			return;
		}
		initialized = true;
		SponsorPayPluginMonoBehaviour.PluginInstance.start(appId, null, securityToken);
	}
}
