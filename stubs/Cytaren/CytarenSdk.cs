// Stand-in for the Cytaren distribution SDK's interstitial ads: each one the game asks for is handed
// to the ad networks' stand-in, which shows it.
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
		Servers.AdService.Show(NETWORK, "interstitial");
	}
}
