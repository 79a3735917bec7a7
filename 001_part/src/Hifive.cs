using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class Hifive : BaseState {

	public override void Start ()
	{
		id = 8;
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
		control.Action_Entertainment(control.entGain, StatMods.na, stMng.GetCycles());
	}

	public override void Exit()
	{
		StopAllCoroutines();
	}

	IEnumerator PlayAnimation()
	{
		animation.CrossFade("High_five_part_1");
		yield return new WaitForSeconds(animation["High_five_part_1"].clip.length / animation["High_five_part_1"].speed);
		stMng.ChangeState(stMng.idle);
	}
}
