using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class WakeUpFresh : BaseState {

	public override void Start ()
	{
		id = 19;
		base.InitComponents();
	}

	public override void Enter()
	{
		StartCoroutine("PlayAnimation");
	}

	public override void Execute()
	{
		control.Action_Sleep(control.sleepLoss, -StatMods.na, stMng.GetCycles());
		control.Action_Food(control.hungerLoss, -StatMods.na, stMng.GetCycles());
		control.Action_Hygiene(control.hygieneLoss, -StatMods.na, stMng.GetCycles());
	}

	public override void Exit()
	{
		StopAllCoroutines();
	}

	IEnumerator PlayAnimation()
	{
		animation.CrossFade("Wake_up_fresh");
		yield return new WaitForSeconds(animation["Wake_up_fresh"].clip.length / animation["Wake_up_fresh"].speed);
		stMng.ChangeState(stMng.idle);
	}
}
