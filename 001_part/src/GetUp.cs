using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class GetUp : BaseState {

	public override void Start ()
	{
		id = 7;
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
		// After sliding on its side the bear gets up on that side; otherwise from its back.
		string clip = "Landing_get_up";
		if (stMng.GetPreviousState() == stMng.slide)
			clip = stMng.slide.fellRight ? "Get_up_right" : "Get_up_left";
		animation.CrossFade(clip);
		yield return new WaitForSeconds(animation[clip].clip.length / animation[clip].speed);
		stMng.ChangeState(stMng.idle);
	}
}
