/// <summary>
/// This device as the game's server knows it: its id and whether it gets push notifications.
/// </summary>
public class CloudDevice
{
	[JsonSerializable( "_id" )]
	public string DeviceId { get; set; }

	[JsonSerializable( "pushEnabled" )]
	public bool PushEnabled { get; set; }

	[JsonSerializable( "pushToken" )]
	public string PushToken { get; set; }
}
