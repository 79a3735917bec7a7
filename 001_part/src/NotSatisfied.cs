using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class NotSatisfied : BaseState {

	public override void Start ()
	{
		id = 10;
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
		SendMessage("SetFacialExpression", "bored", SendMessageOptions.DontRequireReceiver);
		animation.CrossFade("Not_satisfied");
		yield return new WaitForSeconds(animation["Not_satisfied"].clip.length / animation["Not_satisfied"].speed);
		stMng.ChangeState(stMng.idle);
	}
}
