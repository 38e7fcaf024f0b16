/*
 * Converts a DateTime to whole Unix seconds, first shifting local or unspecified times to UTC.
 */
using System;

public static class DateTimeExtensions
{
	private static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// Seconds since 1970 UTC.
	/// </summary>
	public static long ToUtcEpoch(this DateTime time)
	{
		return (long)(time.ToUniversalTime() - epoch).TotalSeconds;
	}
}
