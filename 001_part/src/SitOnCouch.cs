using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class SitOnCouch : BaseState {

	// Set from the lounge's sofa (EnvControl.SetItemModifier).
	public float sofa_mod = 1;
	// True once the walk-in clip has ended; the rest counts from then on.
	private bool seated;
	// Set when the walk back has started, so it starts once.
	private bool hasChangedState;

	public override void Start ()
	{
		id = 26;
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
		yield return PlayClip("Walk_to_couch");
		animation.CrossFade("Sit_on_couch");
		seated = true;
	}

	public override void Execute()
	{
		control.Action_Food(control.hungerLoss, -StatMods.na, stMng.GetCycles());
		control.Action_Hygiene(control.hygieneLoss, -StatMods.na, stMng.GetCycles());
		control.Action_Fitness(control.fitnessLoss, -StatMods.def, stMng.GetCycles());
		if(!seated || hasChangedState) return;

		// Resting on the sofa; a better sofa rests faster.
		control.Action_Sleep(control.sleepGain, StatMods.little*sofa_mod, stMng.GetCycles());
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

	// Walks back from the couch, then goes to the state StatesManager has queued.
	public override void ReturnAndChangeState()
	{
		if(hasChangedState) return;
		hasChangedState = true;
		StopAllCoroutines();
		StartCoroutine("StandUp");
	}

	IEnumerator StandUp()
	{
		yield return PlayClip("Walk_from_couch");
		stMng.GoToNextState();
	}
}
