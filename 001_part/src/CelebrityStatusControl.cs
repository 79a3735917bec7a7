/*
 * Keeps a 0 to 100 social score stored in garsadex, lowers it over time at a rate set by its tier,
 * and mirrors it on a status bar. Start first takes off the loss for the seconds since garsadex
 * last updated. A coroutine then takes off each second's loss during play, both through
 * CalculateInactiveLoss and IncrementCelebrityStatus. LockGUI holds the bar still while the score
 * keeps changing, and a tip appears when the score climbs past 80.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class CelebrityStatusControl : MonoBehaviour
{
	[System.NonSerialized]
	public static CelebrityStatusControl inst;
	
	public float currentSocial = 0;
	private float previousSocial;
	private float upperSocialLimit = 100;
	public StatusBarChanger statusBarChanger;
	private bool lockGUI;
	/// <summary>
	/// Number of seconds over which one tier's full per-cycle decrease is spread.
	/// </summary>
	private int cycle = 80000;
	
	/// <summary>
	/// Points lost per cycle, looked up by the int value of the tier from GetCelebStatus, rising in
	/// steps of 2.5 from 2.5 to 12.5.
	/// </summary>
	private float[] tierDecreasePerCycle;
	private float reductionFraction;
	public virtual  void  Awake (){
		inst = this;
		tierDecreasePerCycle = new float[5];
		tierDecreasePerCycle[0] = 2.5f;
		tierDecreasePerCycle[1] = 5f;
		tierDecreasePerCycle[2] = 7.5f;
		tierDecreasePerCycle[3] = 10f;
		tierDecreasePerCycle[4] = 12.5f;
	}
	
	
	//============
	public virtual  IEnumerator  Start (){
		yield return null;
		
		yield return new WaitForSeconds(0.5f);
		int lastUpdate = garsadex.inst.GetLastUpdate();
		currentSocial = garsadex.inst.Get(stats.social);
		previousSocial= currentSocial;
		CalculateInactiveLoss(UnixTime.GetUnixTime()-lastUpdate);
		StartCoroutine(ReduceCelebStatus());
	}

	
	//============
	public virtual  void  CalculateInactiveLoss ( int timeElapsed  ){
		// Steps one second at a time so the tier, and with it the rate, is chosen again after
		// every step. At 2.5 per 80000 seconds one step takes 0.00003125 points. Zero or negative
		// elapsed time does nothing, and the work grows with the gap: a day away is 86400 steps.
		for(;(timeElapsed>0);timeElapsed--)
		{
			// The tiny addend keeps the division finite if cycle is ever zero.
			float fraction = 1/(cycle+0.0000001f);
			float increment = tierDecreasePerCycle[(int)GetCelebStatus()]*fraction;
			IncrementCelebrityStatus(-increment);
			statusBarChanger.currentValue =currentSocial;
		}
	}
	
	//============
	public virtual  IEnumerator  ReduceCelebStatus (){
		int lastReductionTime;
		int elapsedTime;
		lastReductionTime = UnixTime.GetUnixTime();
		while (true)
		{
			yield return new WaitForSeconds(1);
			elapsedTime = UnixTime.GetUnixTime()-lastReductionTime;
			CalculateInactiveLoss(elapsedTime);
			// Moving the mark forward after each pass keeps every span from being counted twice.
			lastReductionTime = UnixTime.GetUnixTime();
		}
	}
	public virtual  void  Update (){
		// Debug keys: c logs the tier, and u and d move the score up or down by 3.
		if (Input.GetKeyDown("c")) { Debug.Log("Current celeb status = "+GetCelebStatus()); }
		if (Input.GetKeyDown("u")) { SetCelebrityStatus(currentSocial+3); }
		if (Input.GetKeyDown("d")) { SetCelebrityStatus(currentSocial-3); }
	}
	
	//============
	void  SetCelebrityStatus ( float amount  ){
		// Writes the score as given: unlike IncrementCelebrityStatus it does not clamp to 0 to
		// 100, update previousSocial or check for the tip.
		currentSocial = amount;
		garsadex.inst.Set(stats.social,currentSocial);
		statusBarChanger.currentValue = currentSocial;
	}
	
	//============
	public virtual  void  IncrementCelebrityStatus ( float increment  ){
		currentSocial += increment;
		// Written as a negation, so a NaN score, which fails every comparison, is set to 100 here.
		if (!(currentSocial<=upperSocialLimit))
		{
			currentSocial = upperSocialLimit;
		}
		if (!(currentSocial>=0))
		{
			currentSocial = 0;
		}
		garsadex.inst.Set(stats.social,currentSocial);
		// While locked the bar keeps its old value, and UnlockGUI brings it up to date.
		if (!lockGUI) statusBarChanger.currentValue = currentSocial;
		// Both comparisons are strict, so a step from 79.5 to 80.5 shows the tip but a step from
		// exactly 80 to 81 does not.
		if ((previousSocial<80)&&(currentSocial>80))
		{
			StartCoroutine(DisplayAListPopup());
		}
		previousSocial = currentSocial;
	}
	
	//============
	public virtual  CelebStatus  GetCelebStatus (){
		// Starts at the enum's zero value, which is returned unchanged for 101 or more or for NaN.
		// Example: 20.9 gives zList and 21 gives dList.
		CelebStatus celebStatus  = new CelebStatus ();
		if (currentSocial<21)
		{
			celebStatus = CelebStatus.zList;
		}
		else if (currentSocial<41)
		{
			celebStatus = CelebStatus.dList;
		}
		else if (currentSocial<61)
		{
			celebStatus = CelebStatus.cList;
		}
		else if (currentSocial<81)
		{
			celebStatus = CelebStatus.bList;
		}
		else if (currentSocial<101)
		{
			celebStatus = CelebStatus.aList;
		}
		return celebStatus;
	}
	
	//============
	IEnumerator  DisplayAListPopup (){
		// Waits until UnlockGUI so the tip never appears while the GUI is locked.
		while (lockGUI)
		{
			yield return null;
		}
		yield return new WaitForSeconds(0.5f);
		TipsHandler.inst.DisplayTip(TipTypes.reachedAListCeleb);
	}
	
	//============
	public virtual  void  LockGUI (){
		lockGUI = true;
	}
	
	//============
	public virtual  void  UnlockGUI (){
		lockGUI = false;
		statusBarChanger.currentValue = currentSocial;
	}
	
	
}
