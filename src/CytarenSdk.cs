/// <summary>
/// The Cytaren distribution SDK's interstitial ads: one is shown at the moments the game asks, but
/// never to a paying player.
/// </summary>
public class CytarenSdk
{
	private const string NETWORK = "cytaren";

	private static CytarenSdk instance;

	public static CytarenSdk Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new CytarenSdk();
			}
			return instance;
		}
	}

	public void ShowInterstitial()
	{
		UserSettingsManager settings = GameDirector.StaticUserSettings;
		if ((settings == null || !settings.PayingUser) && Servers.AdService.Request(NETWORK, "interstitial"))
		{
			Servers.AdService.Show(NETWORK, "interstitial");
		}
	}
}
