/*
 * Computer play in the study: Enter starts a walk-in coroutine that sets seated, each Execute
 * drains needs and adds fun and smart only while seated, and ReturnAndChangeState walks back
 * before the queued state.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class PlayComputer : BaseState {

	// Set from the study's chair, desk and computer chair (EnvControl.SetItemModifier).
	public float chair_mod = 1;
	public float desk_mod = 1;
	public float compChair_mod = 1;
	private bool seated;
	private bool hasChangedState;

	public override void Start ()
	{
		id = 28;
		base.InitComponents();
	}

	public override void Enter()
	{
		seated = false;
		hasChangedState = false;
		StartCoroutine("SitDown");
	}

	IEnumerator SitDown()
	{
		yield return PlayClip("Walk_to_computer_edit");
		animation.CrossFade("Playing_computer");
		seated = true;
	}

	public override void Execute()
	{
		control.Action_Food(control.hungerLoss, -StatMods.na, stMng.GetCycles());
		control.Action_Hygiene(control.hygieneLoss, -StatMods.na, stMng.GetCycles());
		control.Action_Fitness(control.fitnessLoss, -StatMods.def, stMng.GetCycles());
		control.Action_Sleep(control.sleepLoss, -StatMods.na, stMng.GetCycles());
		// The losses above apply from entry on; the gains wait for the walk-in and stop once the
		// walk back starts.
		if(!seated || hasChangedState) return;

		// The three study pieces count equally toward the fun; a little smart comes with it.
		control.Action_Entertainment(control.entGain, StatMods.def*(chair_mod+desk_mod+compChair_mod)/3, stMng.GetCycles());
		// With mods of 1, 1.5 and 0.5, the average is 1, which gives StatMods.def.
		control.Action_Smart(control.smartGain, StatMods.tiny, stMng.GetCycles());
		if(control.entertainment >= 100)
		{
			stMng.SetNextState(stMng.idle);
			ReturnAndChangeState();
		}
	}

	public override void Exit()
	{
		StopAllCoroutines();
	}

	public override void ReturnAndChangeState()
	{
		// Guards against a second call, such as Execute reaching 100 again before StandUp ends.
		if(hasChangedState) return;
		hasChangedState = true;
		StopAllCoroutines();
		StartCoroutine("StandUp");
	}

	IEnumerator StandUp()
	{
		yield return PlayClip("Walk_from_computer_edit");
		stMng.GoToNextState();
	}
}
