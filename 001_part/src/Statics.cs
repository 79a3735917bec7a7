using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Game-wide settings. Times are in seconds.
/// </summary>
[System.Serializable]
public static class Statics
{
	// A book can be read again one day after it was last read.
	public const int readRefreshTime = 86400;
	// Delay before the next phone message after a job or a task that ran out of time.
	public const int newMessageWait = 15;
	// Delay before the very first message, once the introduction tip has been shown.
	public const int firstMessageWait = 20;
	// A bonus task (award ceremony, fan convention) opened by a finished task becomes available
	// this long after it.
	public const int bonusTaskWaitTime = 3600;
	// A finished task starts paying royalties this long after its completion.
	public const int royaltiesDelay = 300;
	// Fame gained for a share; fame lost (negative) when a task fails, is rejected or runs out of
	// time. Fame runs from 0 to 100.
	public const float sharingCelebPoints = 2f;
	public const float taskFailCelebLoss = -2f;
	public const string currentVersion = "1.0";
	// The one SQLite file in the data folder that holds every table: each dbinterface's
	// DatabaseName, opened, hashed (dbSecurity) and deleted on reset (SettingsControl) by this name.
	public const string dbName = "garsadex.db";
	public const string facebookAppID = "YOUR_FACEBOOK_APP_ID";
	public const string twitterKey = "YOUR_TWITTER_KEY";
	public const string twitterSecret = "YOUR_TWITTER_SECRET";
	// Local name of a downloaded shop file: the prefix then the purchasable id, e.g. "purchasable_42".
	public const string purchasableFileNamePrefix = "purchasable_";
}
