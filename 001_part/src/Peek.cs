using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class Peek : BaseState {

	public override void Start ()
	{
		id = 36;
		base.InitComponents();
	}

	public override void Enter()
	{
		control.SetBodyRotation("forward");
		animation.CrossFade("Peek");
	}

	public override void Execute()
	{
		LoseNeeds();
	}

	// Called when the tip that started the peek closes: the bear walks back to the middle.
	public IEnumerator EndPeeking()
	{
		stMng.SetNextState(stMng.idle);
		stMng.walkTo.SetDestination(GameObject.Find("WaypointInit").transform.position);
		stMng.ChangeState(stMng.walkTo);
		yield break;
	}
}
