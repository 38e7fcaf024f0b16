/// <summary>
/// Invite request data; both constructors give the base class the fixed "invite" type.
/// </summary>
public class FacebookInviteRequestData : FacebookRequestData {

	public const string REQUEST_TYPE = "invite";
	
	public FacebookInviteRequestData() : base(REQUEST_TYPE) {}
	public FacebookInviteRequestData(string cloudId, string facebookId) : base(REQUEST_TYPE, cloudId, facebookId) {}
}
