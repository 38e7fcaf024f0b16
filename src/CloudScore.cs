/// <summary>
/// One user's score on a leaderboard of the game's server.
/// </summary>
public class CloudScore
{
	[JsonSerializable( "userId" )]
	public string UserId { get; set; }

	[JsonSerializable( "score" )]
	public int Score { get; set; }

	[JsonSerializable( "leaderboard" )]
	public int Leaderboard { get; set; }
}
