using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class FallBack : BaseState {

	public override void Start ()
	{
		id = 6;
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
		animation.CrossFade("Fall_backwards");
		yield return new WaitForSeconds(animation["Fall_backwards"].clip.length / animation["Fall_backwards"].speed);
		stMng.ChangeState(stMng.getUp);
	}
}
