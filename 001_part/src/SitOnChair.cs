/*
 * Chair rest in the study: a walk-in coroutine sets seated, and Execute drains needs and, once
 * seated, raises sleep until it reaches 100; the bear then walks back and goes to idle.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class SitOnChair : BaseState {

	// Set from the study's chair (EnvControl.SetItemModifier).
	public float chair_mod = 1;
	private bool seated;
	private bool hasChangedState;

	public override void Start ()
	{
		id = 29;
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
		yield return PlayClip("Walk_to_chair");
		animation.CrossFade("Sitting_on_chair");
		seated = true;
	}

	public override void Execute()
	{
		control.Action_Food(control.hungerLoss, -StatMods.na, stMng.GetCycles());
		control.Action_Hygiene(control.hygieneLoss, -StatMods.na, stMng.GetCycles());
		control.Action_Fitness(control.fitnessLoss, -StatMods.def, stMng.GetCycles());
		// Until the walk-in ends, and after the walk back starts, only the losses above apply.
		if(!seated || hasChangedState) return;

		// Resting in the chair; a better chair rests faster.
		control.Action_Sleep(control.sleepGain, StatMods.little*chair_mod, stMng.GetCycles());
		// At 100 the next state is queued as idle before the walk back, since StandUp goes to
		// whatever is queued.
		if(control.sleep >= 100)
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
		if(hasChangedState) return;
		hasChangedState = true;
		StopAllCoroutines();
		StartCoroutine("StandUp");
	}

	IEnumerator StandUp()
	{
		yield return PlayClip("Walk_from_chair");
		stMng.GoToNextState();
	}
}
