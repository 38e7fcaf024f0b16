/// <summary>
/// The ad networks the manager can rank. The names are the ones the backend sends in its
/// priority lists and the ones saved with reports, so they are compared case-sensitively.
/// </summary>
public enum AdProvider
{
	Unknown,
	AmazonAds,
	Fyber
}
