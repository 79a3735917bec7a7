/*
 * Turns seven need levels, each on a 0 to 100 scale, into one weighted happiness fraction between
 * 0 and 1. When that fraction crosses the 0.2 task minimum, it switches the Controller into or out
 * of depressed mode. Init must run first to set the weights and the weighted totals. Each
 * UpdateValues call then recomputes the fraction and compares it with the previous one to detect a
 * crossing. The constructor also publishes the object as the static instance.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class CharacterVars
{
	public float sleep;
	public float hunger;
	public float hygiene;
	public float ent;
	public float fit;
	public float smart;
	public float social;
}

[Serializable]
public class HappinessClass
{
	/// <summary>
	/// Per-need weights. Init turns each one into a maximum contribution of 100 times the weight,
	/// kept in varTotal.
	/// </summary>
	public CharacterVars varWeight;
	public CharacterVars varTemp;
	public CharacterVars varTotal;
	/// <summary>
	/// The sum of varTotal. It stays zero until Init runs.
	/// </summary>
	private float totalHappiness;
	public float currentHappiness;
	[NonSerialized]
	public static HappinessClass instance;
	private float happinessOffset;
	private float lastCheckedHappiness;
	private float minTaskHappiness;
	private bool checkMinHappiness;
	private bool inDepressedMode;

	public HappinessClass()
	{
		varWeight = new CharacterVars();
		varTemp = new CharacterVars();
		varTotal = new CharacterVars();
		currentHappiness = 100;
		minTaskHappiness = 0.2f;
		instance = this;
		varWeight.sleep = 1;
		varWeight.hunger = 1;
		varWeight.hygiene = 1;
		varWeight.ent = 1;
		varWeight.fit = 1;
		varWeight.smart = 1;
		varWeight.social = 1;
	}

	public virtual void Init(float sleepW, float hungerW, float hygieneW, float entertainmentW, float fitnessW, float smartW, float socialW)
	{
		varWeight.sleep = sleepW;
		varWeight.hunger = hungerW;
		varWeight.hygiene = hygieneW;
		varWeight.ent = entertainmentW;
		varWeight.fit = fitnessW;
		varWeight.smart = smartW;
		varWeight.social = socialW;
		varTotal.sleep = 100 * varWeight.sleep;
		varTotal.hunger = 100 * varWeight.hunger;
		varTotal.hygiene = 100 * varWeight.hygiene;
		varTotal.ent = 100 * varWeight.ent;
		varTotal.fit = 100 * varWeight.fit;
		varTotal.smart = 100 * varWeight.smart;
		varTotal.social = 100 * varWeight.social;
		totalHappiness = varTotal.sleep + varTotal.hunger + varTotal.hygiene + varTotal.ent + varTotal.fit + varTotal.smart + varTotal.social;
		Debug.Log(RuntimeServices.op_Addition(">>>>>> HappinessClass initialized. totalHappiness set to: ", totalHappiness));
	}

	public virtual void UpdateValues(float sleep, float hunger, float hygiene, float entertainment, float fitness, float smart, float social)
	{
		varTemp.sleep = sleep / 100 * varTotal.sleep;
		varTemp.hunger = hunger / 100 * varTotal.hunger;
		varTemp.hygiene = hygiene / 100 * varTotal.hygiene;
		varTemp.ent = entertainment / 100 * varTotal.ent;
		varTemp.fit = fitness / 100 * varTotal.fit;
		varTemp.smart = smart / 100 * varTotal.smart;
		varTemp.social = social / 100 * varTotal.social;
		float weightedSum = varTemp.sleep + varTemp.hunger + varTemp.hygiene + varTemp.ent + varTemp.fit + varTemp.smart + varTemp.social;
		// Example: with all weights at 1, totalHappiness is 700. With every need at 50, the
		// weighted sum is 350, so happiness is 0.5 minus happinessOffset, clamped to 0 to 1.
		currentHappiness = weightedSum / totalHappiness - happinessOffset;
		currentHappiness = Mathf.Clamp(currentHappiness, 0, 1);
		// Depressed mode starts only on a downward crossing: the value fell since the last call,
		// was at or above 0.2, and is now below it. Going from 0.25 to 0.15 triggers it.
		if (checkMinHappiness && !(currentHappiness >= lastCheckedHappiness) && !(lastCheckedHappiness < minTaskHappiness) && !(currentHappiness >= minTaskHappiness))
		{
			TipsHandler.inst.DisplayTip(TipTypes.minHappiness);
			Controller.instance.SwitchToDepressedMode();
			inDepressedMode = true;
		}
		// Depressed mode ends only on an upward crossing from below 0.2 to above it. A value of
		// exactly 0.2 neither enters nor leaves.
		if (inDepressedMode && !(lastCheckedHappiness >= minTaskHappiness) && !(currentHappiness <= minTaskHappiness))
		{
			inDepressedMode = false;
			Controller.instance.StartCoroutine_Auto(Controller.instance.SwitchToNormalMode());
		}
		lastCheckedHappiness = currentHappiness;
	}

	/// <summary>
	/// Covers a value that is already low when checks are turned on, which the crossing test in
	/// UpdateValues would never see.
	/// </summary>
	public virtual void AllowCheckForMinHappiness()
	{
		if (!GotMinimumTaskHappiness() && !inDepressedMode)
		{
			TipsHandler.inst.DisplayTip(TipTypes.minHappiness);
			Controller.instance.SwitchToDepressedMode();
			inDepressedMode = true;
		}
		checkMinHappiness = true;
	}

	public virtual void ModCurrentHappiness(float f)
	{
		// Replaces the offset rather than adding to it. The next UpdateValues subtracts it.
		happinessOffset = f;
	}

	public virtual bool GotMinimumTaskHappiness()
	{
		return currentHappiness >= minTaskHappiness;
	}

	public virtual bool IsGarsadexSad()
	{
		return currentHappiness < minTaskHappiness;
	}
}
