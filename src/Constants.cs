/// <summary>
/// The game's service ids and keys. These are local placeholders: the services behind them are
/// the stand-ins on this machine.
/// </summary>
public static class Constants
{
	public const string FYBER_APP_ID = "local-fyber-app";
	public const string FYBER_SECURITY_TOKEN = "local-fyber-token";
	public const string AMAZON_APP_KEY = "local-amazon-app";
	public const string FACEBOOK_INVITE_OBJECT_ID = "local-invite-object";
	public const string ITUNES_ID = "local-app";
	public const string HOCKEYAPP_APP_ID = "local-hockey-app";
}
