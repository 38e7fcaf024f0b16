/// <summary>
/// Holds one invitable friend read from JSON, with its id, name and picture.
/// </summary>
public class FacebookInvitableFriend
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

	/// <summary>
	/// Marked Embedded, unlike the plain id and name fields.
	/// </summary>
	[JsonSerializable("picture", JsonOption.Embedded)]
	public Picture Picture
	{
		get;
		set;
	}

    public override string ToString()
    {
        return string.Format("[FacebookInvitableFriend: name={0}, id={1}]", Name, Id);
    }
}
