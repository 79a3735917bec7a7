using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Wall-clock time as whole seconds since 1970-01-01 UTC, the form in which every date of the game
/// is stored and compared.
/// </summary>
[System.Serializable]
public static class UnixTime
{
	public static int GetUnixTime()
	{
		return (int)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
	}

	/// <summary>
	/// Minutes and two-digit seconds, e.g. 125 gives "2:05"; hours stay in the minutes, so 3700
	/// gives "61:40".
	/// </summary>
	public static string ConvertSecondsToMinutesString(int seconds)
	{
		return (seconds / 60) + ":" + (seconds % 60).ToString("00");
	}
}
