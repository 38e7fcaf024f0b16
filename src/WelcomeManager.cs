/// <summary>
/// Persisted flags recording whether each welcome screen was already shown.
/// </summary>
public class WelcomeManager
{
	[JsonSerializable( "welcomeShown" )]
	public bool WelcomeShown { get; set; }

	[JsonSerializable( "boardsWelcomeShown" )]
	public bool BoardsWelcomeShown { get; set; }
}
