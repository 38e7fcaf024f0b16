/// <summary>
/// The player's lifetime records, shown in the settings.
/// </summary>
public class StatsManager
{
	[JsonSerializable("bestScore")]
	public int BestScore { get; set; }
}
