using System;

/// <summary>
/// Day and hour numbers in local time, counted from 1 January 2000, for daily limits and expiry
/// days. An hour ID is its day ID times 24 plus the hour of that day, so hour IDs subtract to
/// elapsed hours and GetHourID() / 24 is GetDayID().
/// </summary>
public static class DateHelper
{
	private static readonly DateTime epoch = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Local);

	public static int GetDayID()
	{
		return GetDayID(DateTime.Now);
	}

	public static int GetHourID()
	{
		DateTime now = DateTime.Now;
		return GetDayID(now) * 24 + now.Hour;
	}

	/// <summary>
	/// The local midnight that starts the given day, so the day has come once DateTime.Now reaches
	/// it.
	/// </summary>
	public static DateTime GetLocalTimeFromDayID(int dayID)
	{
		return epoch.AddDays(dayID);
	}

	private static int GetDayID(DateTime localTime)
	{
		return (int)(localTime.Date - epoch).TotalDays;
	}
}
