using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class PokedHead : BaseState {

	public override void Start ()
	{
		id = 11;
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
		animation.CrossFade("Poked_head");
		yield return new WaitForSeconds(animation["Poked_head"].clip.length / animation["Poked_head"].speed);
		stMng.ChangeState(stMng.idle);
	}

	#region Events
	public override void OnColliderClick(string colliderName)
	{
		// Poking the head again counts towards being knocked back; other parts react as in idle.
		if (colliderName == "HeadCollider")
			control.CountPoking();
		else
			control.Action_SelectBodyClick(colliderName);
	}

	// A press on the head pokes first, so a drag starts from here.
	public override IEnumerator OnMouseClick()
	{
		control.StartCoroutine_Auto(control.Action_DragGarsadex());
		yield break;
	}
	#endregion
}
