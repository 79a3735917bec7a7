using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class PokedBelly : BaseState {

	public override void Start ()
	{
		id = 12;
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
		animation.CrossFade("Poked_belly");
		yield return new WaitForSeconds(animation["Poked_belly"].clip.length / animation["Poked_belly"].speed);
		stMng.ChangeState(stMng.idle);
	}

	#region Events
	public override void OnColliderClick(string colliderName)
	{
		// Poking the belly again counts towards being knocked back; other parts react as in idle.
		if (colliderName == "BellyCollider")
			control.CountPoking();
		else
			control.Action_SelectBodyClick(colliderName);
	}
	#endregion
}
