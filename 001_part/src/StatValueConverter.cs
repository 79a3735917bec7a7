using System.Runtime.CompilerServices;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

/// <summary>
/// Converts between stat values (0 to 100), their tiers (StatTiers, 0 to 4) and the tier words that
/// task requirements use, e.g. "smart,High". Each tier covers 20 points, as in StatsPopDownControl:
/// 45 is tier 2, "Medium"; 100 is tier 4.
/// </summary>
[System.Serializable]
public class StatValueConverter
{
	private string[] descriptions = { "Very Low", "Low", "Medium", "High", "Very High" };
	private int tierRange = 20;

	/// <summary>
	/// The lowest value of the described tier, e.g. "High" gives 60; a requirement is met by a stat
	/// at or above it. A word that names no tier gives 0.
	/// </summary>
	public virtual int GetValueFromDescription(string description)
	{
		for (int i = 0; i < descriptions.Length; i++)
			if (descriptions[i] == description)
				return i * tierRange;
		return 0;
	}

	public virtual int GetTierFromValue(float value)
	{
		for (int i = 0; i < descriptions.Length; i++)
			if (value < tierRange * (i + 1))
				return i;
		return descriptions.Length - 1;
	}

	public virtual string GetDescription(int tier)
	{
		return descriptions[tier];
	}
}
