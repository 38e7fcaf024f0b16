using System.Collections;

/// <summary>
/// Registers this device for push notifications once the main menu shows, and gives the server
/// the push token with the device's push setting.
/// </summary>
public class OneSignalManager
{
	private const string APP_ID = "local-onesignal-app";

	private CloudClient cloudClient;
	private bool registered;

	public OneSignalManager(CloudClient cloudClient)
	{
		this.cloudClient = cloudClient;
	}

	/// <summary>
	/// Registers once a run, as soon as the server knows the device.
	/// </summary>
	public void RegisterForPush()
	{
		if (!registered && cloudClient.HasValidDevice)
		{
			registered = true;
			cloudClient.CachedDevice.PushToken = Servers.PushService.Register(APP_ID, cloudClient.CachedDevice.DeviceId);
			FiberCtrl.Pool.Run(cloudClient.UpdateRegistrationCr());
		}
	}
}
