/*
 * Converts a DateTime to whole seconds since 1970-01-01 UTC.
 */
using System;

/// <summary>
/// UNIX時間 (秒)
/// </summary>
public static class UnixTime
{
	static readonly DateTime EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	public static long ToUnixTime(DateTime time)
	{
		// The cast drops fractional seconds.
		return (long)(time.ToUniversalTime() - EPOCH).TotalSeconds;
	}
}
