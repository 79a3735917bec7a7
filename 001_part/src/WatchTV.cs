using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class WatchTV : BaseState {

	// False when the bear is already on the sofa (ActionsHandler.GoWatchTV); reset on Exit.
	[HideInInspector]
	public bool walkToSofa = true;
	// Set from the lounge's sofa and TV (EnvControl.SetItemModifier).
	public float sofa_mod = 1;
	public float tv_mod = 1;
	private bool seated;
	private bool hasChangedState;

	public override void Start ()
	{
		id = 33;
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
		if(walkToSofa)
		{
			yield return PlayClip("Walk_to_couch");
		}
		animation.CrossFade("Sit_on_couch");
		GetTV().TurnOn();
		seated = true;
	}

	public override void Execute()
	{
		control.Action_Food(control.hungerLoss, -StatMods.na, stMng.GetCycles());
		control.Action_Hygiene(control.hygieneLoss, -StatMods.na, stMng.GetCycles());
		control.Action_Fitness(control.fitnessLoss, -StatMods.def, stMng.GetCycles());
		if(!seated || hasChangedState) return;

		// The TV entertains, the sofa rests a little.
		control.Action_Entertainment(control.entGain, StatMods.def*tv_mod, stMng.GetCycles());
		control.Action_Sleep(control.sleepGain, StatMods.tiny*sofa_mod, stMng.GetCycles());
		if(control.entertainment >= 100)
		{
			stMng.SetNextState(stMng.idle);
			ReturnAndChangeState();
		}
	}

	public override void Exit()
	{
		StopAllCoroutines();
		walkToSofa = true;
		// Run here: the lounge's TV is inactive while another room is shown.
		StartCoroutine_Auto(GetTV().TurnOff());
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
		yield return PlayClip("Walk_from_couch");
		stMng.GoToNextState();
	}

	// The TV that stands in the lounge now, shown or not (a bought TV replaces the model under tvGO).
	private TVControl GetTV()
	{
		return (TVControl)EnvControl.instance.livingRoom.loungeControl.tvGO.gameObject.GetComponentsInChildren(typeof(TVControl), true)[0];
	}
}
