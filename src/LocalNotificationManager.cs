using System.Collections;

/// <summary>
/// Schedules the device's local notifications by name, a later one replacing an earlier one of the
/// same name. While notifications are off, none is scheduled and the waiting ones are cancelled.
/// </summary>
public static class LocalNotificationManager
{
	private const string PREFS_ENABLED = "LocalNotificationManagerEnabled";

	public class Notification
	{
		/// <summary>
		/// When it shows, in seconds since 1970 UTC.
		/// </summary>
		public long WhenEpochSeconds { get; set; }

		public string AlertBody { get; set; }

		public string AlertAction { get; set; }

		public int BadgeCount { get; set; }
	}

	public static bool Enabled
	{
		get { return SynetroPlayerPrefs.GetBool(PREFS_ENABLED, true); }
		set
		{
			SynetroPlayerPrefs.SetBool(PREFS_ENABLED, value);
			if (!value)
			{
				Servers.PushService.CancelAll();
			}
		}
	}

	public static void Schedule(string name, Notification notification)
	{
		if (Enabled)
		{
			Hashtable table = new Hashtable();
			table["when"] = notification.WhenEpochSeconds;
			table["body"] = notification.AlertBody;
			table["action"] = notification.AlertAction;
			table["badge"] = notification.BadgeCount;
			Servers.PushService.Schedule(name, table);
		}
	}
}
