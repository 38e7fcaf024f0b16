/// <summary>
/// Counts a login once a day, for the daily login bonus. The last day counted is kept in the prefs.
/// </summary>
public class DailyLoginManager
{
	private const string PREFS_LAST_LOGIN_DAY = "DailyLoginManagerLastLoginDay";

	/// <summary>
	/// True for the first login of a day.
	/// </summary>
	public bool MarkLogin()
	{
		int today = DateHelper.GetDayID();
		if (SynetroPlayerPrefs.GetInt(PREFS_LAST_LOGIN_DAY, -1) == today)
		{
			return false;
		}
		SynetroPlayerPrefs.SetInt(PREFS_LAST_LOGIN_DAY, today);
		return true;
	}
}
