/*
 * Holds one Facebook app request read from JSON: its id, message, creation time, free-form data
 * table, and embedded sender and receiver users.
 */
using System.Collections;

public class FacebookRequest
{
	
	[JsonSerializable("created_time")]
	public long CreatedTime
	{
		get;
		set;
	}
	
	[JsonSerializable("data")]
	public Hashtable Data
	{
		get;
		set;
	}
	
	[JsonSerializable("from", JsonOption.Embedded)]
	public FacebookRequestUser From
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
	
	/// <summary>
	/// Has no JsonSerializable attribute, unlike every other property here, so it is not named in
	/// the JSON mapping.
	/// </summary>
	public bool IsConsumed
	{
		get;
		set;
	}
	
	[JsonSerializable("message")]
	public string Message
	{
		get;
		set;
	}
	
	[JsonSerializable("to", JsonOption.Embedded)]
	public FacebookRequestUser To
	{
		get;
		set;
	}

	public class FacebookRequestUser
	{
		[JsonSerializable("id")]
		public string Id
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
	}
}
