/// <summary>
/// The data an app request carries: what kind of request it is and who sent it, by cloud and
/// Facebook id.
/// </summary>
public class FacebookRequestData
{
	[JsonSerializable("type")]
	public string RequestType { get; set; }

	[JsonSerializable("cloudId")]
	public string CloudId { get; set; }

	[JsonSerializable("facebookId")]
	public string FacebookId { get; set; }

	public FacebookRequestData(string requestType)
	{
		RequestType = requestType;
	}

	public FacebookRequestData(string requestType, string cloudId, string facebookId) : this(requestType)
	{
		CloudId = cloudId;
		FacebookId = facebookId;
	}
}
