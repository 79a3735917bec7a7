/*
 * Dance state. Entering plays the start clip and then loops the dance. Each Execute cycle drains
 * sleep, food and hygiene at the def rate. Until the dance starts ending, it also raises
 * entertainment at the def rate and fitness at the tiny rate. At 100 entertainment the end clip
 * plays and the state goes to idle. Clicks and tilts are ignored once the dance is ending.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class Dance : BaseState {

	// Set when the dance is ending, so the end clip starts once.
	private bool hasChangedState;

	public override void Start ()
	{
		id = 31;
		base.InitComponents();
	}

	public override void Enter()
	{
		hasChangedState = false;
		StartCoroutine("StartDancing");
	}

	IEnumerator StartDancing()
	{
		animation.CrossFade("Start_Dance");
		yield return new WaitForSeconds(animation["Start_Dance"].clip.length);
		animation.CrossFade("Dance");
	}

	public override void Execute()
	{
		control.Action_Sleep(control.sleepLoss, -StatMods.def, stMng.GetCycles());
		control.Action_Food(control.hungerLoss, -StatMods.def, stMng.GetCycles());
		control.Action_Hygiene(control.hygieneLoss, -StatMods.def, stMng.GetCycles());
		// Needs keep falling while the end clip plays, but the gains stop.
		if(hasChangedState) return;

		control.Action_Entertainment(control.entGain, StatMods.def, stMng.GetCycles());
		control.Action_Fitness(control.fitnessGain, StatMods.tiny, stMng.GetCycles());

		// Entertained: the end clip, then idle. Another action leaves at once through ChangeState.
		if(control.entertainment >= 100)
		{
			hasChangedState = true;
			// This stops StartDancing, so its later CrossFade to the loop cannot cut into the end
			// clip.
			StopAllCoroutines();
			StartCoroutine("StopDancing");
		}
	}

	IEnumerator StopDancing()
	{
		animation.CrossFade("End_Dance");
		yield return new WaitForSeconds(animation["End_Dance"].clip.length);
		stMng.ChangeState(stMng.idle);
	}

	public override void Exit()
	{
		// This keeps a pending clip wait from calling ChangeState after another state has taken
		// over.
		StopAllCoroutines();
	}

	#region Events
	public override IEnumerator OnMouseClick()
	{
		if(!hasChangedState)
			control.StartCoroutine_Auto(control.Action_DragGarsadex());
		yield break;
	}

	public override IEnumerator OnVerticalTilt(float ang)
	{
		if(!hasChangedState) control.Action_LoseVerBalance(ang);
		yield break;
	}
	#endregion
}
