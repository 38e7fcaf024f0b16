/// <summary>
/// The game's client of the platform's game service: achievement progress and the service's own
/// achievements and leaderboards screens.
/// </summary>
public class GameServiceClient
{
	/// <summary>
	/// Reports an achievement's progress in percent; a mission without an achievement id has none.
	/// </summary>
	public void SubmitAchievement(string achievementId, float percent)
	{
		if (!string.IsNullOrEmpty(achievementId))
		{
			Servers.GameService.SetAchievementProgress(achievementId, percent);
		}
	}

	public void ShowAchievements()
	{
		Servers.GameService.Show("achievements");
	}

	public void ShowLeaderboards()
	{
		Servers.GameService.Show("leaderboards");
	}
}
