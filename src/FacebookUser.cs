/// <summary>
/// Holds a Facebook user's profile fields mapped from JSON keys, including whether the app is
/// installed.
/// </summary>
public class FacebookUser
{
	[JsonSerializable("email")]
	public string Email
	{
		get;
		set;
	}
	
	[JsonSerializable("first_name")]
	public string FirstName
	{
		get;
		set;
	}
	
	[JsonSerializable("gender")]
	public string Gender
	{
		get;
		set;
	}
	
	[JsonSerializable("id")]
	public string Id
	{
		get;
		set;
	}
	
	[JsonSerializable("installed")]
	public bool Installed
	{
		get;
		set;
	}
	
	[JsonSerializable("last_name")]
	public string LastName
	{
		get;
		set;
	}
	
	[JsonSerializable("name")]
	public string Name
	{
		get;
		set;
	}
	
	[JsonSerializable("username")]
	public string Username
	{
		get;
		set;
	}
	
	/// <summary>
	/// Lists every mapped field except email, in a fixed bracketed form.
	/// </summary>
	public override string ToString()
	{
		return string.Format("[FacebookUser: name={0}, first_name={1}, last_name={2}, username={3}, gender={4}, id={5}, installed={6}]", Name, FirstName, LastName, Username, Gender, Id, Installed);
	}
}
