// Replacement for Fyber's (SponsorPay) SponsorPayPluginMonoBehaviour: holds the one plugin
// instance, made on first use.
using SponsorPay;

public class SponsorPayPluginMonoBehaviour : UnityEngine.MonoBehaviour
{
	private static SponsorPayPlugin pluginInstance;

	public static SponsorPayPlugin PluginInstance
	{
		get
		{
			if (pluginInstance == null)
			{
				pluginInstance = new SponsorPayPlugin();
			}
			return pluginInstance;
		}
	}
}
