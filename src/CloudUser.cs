/// <summary>
/// A user of the game's server. FacebookId is empty for a user who never logged in with Facebook.
/// </summary>
public class CloudUser
{
	[JsonSerializable( "_id" )]
	public string CloudId { get; set; }

	[JsonSerializable( "facebookId" )]
	public string FacebookId { get; set; }

	[JsonSerializable( "displayName" )]
	public string DisplayName { get; set; }

	/// <summary>
	/// The first word of the display name, cut to maxLength characters.
	/// </summary>
	public string GetFirstName( int maxLength )
	{
		if ( string.IsNullOrEmpty( DisplayName ) )
		{
			return string.Empty;
		}

		string firstName = DisplayName.Trim().Split( ' ' )[0];
		return firstName.Length > maxLength ? firstName.Substring( 0, maxLength ) : firstName;
	}
}
