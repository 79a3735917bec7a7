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
		LoseNeeds();
	}

	public override void Exit()
	{
		StopAllCoroutines();
	}

	IEnumerator PlayAnimation()
	{
		yield return PlayClip("Poked_belly");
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
