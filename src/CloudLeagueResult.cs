/// <summary>
/// Where the player ended in one ended league: Place is one-based, 0 for no placement.
/// </summary>
public class CloudLeagueResult
{
	[JsonSerializable( "leaderboard" )]
	public int Leaderboard { get; set; }

	[JsonSerializable( "leagueId" )]
	public int LeagueId { get; set; }

	[JsonSerializable( "place" )]
	public int Place { get; set; }

	[JsonSerializable( "score" )]
	public int Score { get; set; }

	/// <summary>
	/// Read from the league id by the same ranges as a league's state.
	/// </summary>
	public LeagueManager.LeagueType LeagueType
	{
		get
		{
			LeagueManager.LeagueState state = new LeagueManager.LeagueState();
			state.LeagueId = LeagueId;
			return state.LeagueType;
		}
	}
}
