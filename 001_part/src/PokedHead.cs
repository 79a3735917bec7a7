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
		LoseNeeds();
	}

	public override void Exit()
	{
		StopAllCoroutines();
	}

	IEnumerator PlayAnimation()
	{
		yield return PlayClip("Poked_head");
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
