using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class Drag : BaseState {

	public override void Start ()
	{
		id = 4;
		base.InitComponents();
	}

	public override void Enter()
	{
		animation.CrossFade("Dragging");
	}

	public override void Execute()
	{
		LoseNeeds();
	}

	public override void UpdateCurrentState()
	{
		// Released (or thrown up by a jump with no pointer held): the bear flies on.
		if (!Input.GetMouseButton(0)) stMng.ChangeState(stMng.aerialMove);
	}
}
