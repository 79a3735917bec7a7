/*
 * Drops the bear straight down under gravity, from zero speed on entry, while needs fall each
 * cycle. On reaching the grounded height it stays there and goes to land.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class Fall : BaseState {

	public float gravity = 9.81f;
	private float fallSpeed;

	public override void Start ()
	{
		id = 5;
		base.InitComponents();
	}

	public override void Enter()
	{
		fallSpeed = 0;
		animation.CrossFade("Falling_state");
	}

	public override void Execute()
	{
		LoseNeeds();
	}

	public override void UpdateCurrentState()
	{
		// Drops straight down to the standing height that Controller.IsGrounded keeps.
		Vector3 pos = transform.position;
		fallSpeed += gravity * Time.deltaTime;
		pos.y -= fallSpeed * Time.deltaTime;
		// Clamping makes the equality test below exact, so a frame that overshoots still lands.
		if (pos.y <= control.groundedPositionY) pos.y = control.groundedPositionY;
		transform.position = pos;
		if (pos.y == control.groundedPositionY) stMng.ChangeState(stMng.land);
	}
}
