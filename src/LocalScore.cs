/// <summary>
/// The device's best score on one leaderboard, and whether the game's server has it yet.
/// </summary>
public class LocalScore
{
	[JsonSerializable( "leaderboard" )]
	public int Leaderboard { get; set; }

	[JsonSerializable( "score" )]
	public int Score { get; set; }

	[JsonSerializable( "videoId" )]
	public int VideoId { get; set; }

	[JsonSerializable( "submitted" )]
	public bool SubmittedToCloud { get; set; }
}
