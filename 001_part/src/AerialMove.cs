using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class AerialMove : BaseState {

	public float gravity = 9.81f;
	private Vector3 velocity;
	private bool started;

	public override void Start ()
	{
		id = 38;
		base.InitComponents();
	}

	public override void Enter()
	{
		started = false;
		animation.CrossFade("Falling_state");
	}

	public override void Execute()
	{
		LoseNeeds();
	}

	public override void UpdateCurrentState()
	{
		// The throw or jump velocity is read a frame late, once the drag has set it on release,
		// and capped at the drag's throw cap of 5 units/s.
		if (!started)
		{
			velocity = Vector3.ClampMagnitude(control.rigidbody.velocity, 5f);
			started = true;
		}
		transform.position += velocity * Time.deltaTime;
		velocity.y -= gravity * Time.deltaTime;
		if (velocity.y <= 0) stMng.ChangeState(stMng.fall);
	}
}
