/// <summary>
/// A Facebook profile picture as the Graph API gives it.
/// </summary>
public class Picture
{
	[JsonSerializable("url")]
	public string Url { get; set; }
}
