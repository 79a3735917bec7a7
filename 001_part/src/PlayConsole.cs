using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class PlayConsole : BaseState {

	// False when the bear is already on the sofa (ActionsHandler.GoPlayConsole); reset on Exit.
	[HideInInspector]
	public bool walkFirst = true;
	// Handed over by StatesManager from its consoleController.
	[HideInInspector]
	public Transform consoleControllerPF;
	private Transform consoleController;
	private bool seated;
	private bool hasChangedState;

	public override void Start ()
	{
		id = 32;
		base.InitComponents();
	}

	public override void Enter()
	{
		seated = false;
		hasChangedState = false;
		consoleController = (Transform)Instantiate(consoleControllerPF, control.rightHand.position, control.rightHand.rotation);
		consoleController.parent = control.rightHand;
		StartCoroutine("SitDown");
	}

	IEnumerator SitDown()
	{
		if(walkFirst)
		{
			yield return PlayClip("Walk_to_couch");
		}
		animation.CrossFade("Playing_games_console");
		GetTV().GameOn();
		seated = true;
	}

	public override void Execute()
	{
		control.Action_Food(control.hungerLoss, -StatMods.na, stMng.GetCycles());
		control.Action_Hygiene(control.hygieneLoss, -StatMods.na, stMng.GetCycles());
		control.Action_Fitness(control.fitnessLoss, -StatMods.def, stMng.GetCycles());
		control.Action_Sleep(control.sleepLoss, -StatMods.na, stMng.GetCycles());
		if(!seated || hasChangedState) return;

		control.Action_Entertainment(control.entGain, StatMods.big, stMng.GetCycles());
		if(control.entertainment >= 100)
		{
			stMng.SetNextState(stMng.idle);
			ReturnAndChangeState();
		}
	}

	public override void Exit()
	{
		StopAllCoroutines();
		walkFirst = true;
		if(consoleController != null)
			Destroy(consoleController.gameObject);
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

	// The TV that stands in the lounge now, shown or not; the console plays on its screen.
	private TVControl GetTV()
	{
		return (TVControl)EnvControl.instance.livingRoom.loungeControl.tvGO.gameObject.GetComponentsInChildren(typeof(TVControl), true)[0];
	}
}
