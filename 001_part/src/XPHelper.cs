using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// The player's experience. XP is kept in the pet's xp stat (the total) and xp_part stat (the XP
/// within the current level). Every level takes 100 XP: level 1 runs from 0 to 99, level 2 from
/// 100 to 199. The XP bar (StatusBarChangerFancy) shows the share of the current level reached.
/// </summary>
[System.Serializable]
public class XPHelper : MonoBehaviour
{
	[System.NonSerialized]
	public static XPHelper instance;

	// First-time rewards, each given once (AddXPFirstTimeOnly).
	public int xp_knockLeftOrRight = 10;
	public int xp_eatOrDrink = 10;
	public int xp_stageObjectChange = 10;
	public int xp_readingBook = 10;
	public int xp_exercise = 10;

	private int xpPerLevel = 100;
	private float currentXP;
	// The level the bar shows; it lags behind while the bar is locked.
	private int displayedLevel = 1;
	private bool lockGUI;

	public virtual void Awake()
	{
		instance = this;
	}

	public virtual void AddXP(int amount)
	{
		currentXP += amount;
		garsadex.inst.Set(stats.xp, currentXP);
		garsadex.inst.Set(stats.xp_part, currentXP % xpPerLevel);
		UpdateGUI();
	}

	/// <summary>
	/// Gives the XP only the first time for this key. The key is kept in PlayerPrefs, so it holds
	/// across runs until a data reset.
	/// </summary>
	public virtual void AddXPFirstTimeOnly(string key, int amount)
	{
		if (PlayerPrefs.GetInt(key, 0) == 1)
			return;
		PlayerPrefs.SetInt(key, 1);
		AddXP(amount);
	}

	/// <summary>
	/// Takes the saved XP and shows its level and bar at once, without the level-up sequence.
	/// </summary>
	public virtual void SetCurrentXP(float xp)
	{
		currentXP = xp;
		displayedLevel = GetCurrentLevel();
		if (StatusBarChangerFancy.inst)
		{
			StatusBarChangerFancy.inst.SetDisplayedLevels(displayedLevel + "", (displayedLevel + 1) + "");
			StatusBarChangerFancy.inst.UpdateBar(currentXP % xpPerLevel * 100 / xpPerLevel);
		}
	}

	public virtual int GetCurrentLevel()
	{
		return (int)(currentXP / xpPerLevel) + 1;
	}

	public virtual float GetCurrentXP()
	{
		return currentXP;
	}

	// While locked (the bear is away at a job) XP still counts; the bar catches up on UnlockGUI.
	public virtual void LockGUI()
	{
		lockGUI = true;
	}

	public virtual void UnlockGUI()
	{
		lockGUI = false;
		UpdateGUI();
	}

	// A level gained plays the bar's level-up sequence, after which the bar shows the new level's
	// share. Scenes without the bar keep the XP only.
	private void UpdateGUI()
	{
		if (lockGUI || !StatusBarChangerFancy.inst)
			return;
		int level = GetCurrentLevel();
		if (level > displayedLevel)
		{
			StatusBarChangerFancy.inst.SetLevels(level + "", (level + 1) + "");
			StatusBarChangerFancy.inst.UpdateBar(100);
		}
		displayedLevel = level;
		StatusBarChangerFancy.inst.UpdateBar(currentXP % xpPerLevel * 100 / xpPerLevel);
	}
}
