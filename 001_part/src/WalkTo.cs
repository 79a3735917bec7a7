/*
 * Moves the bear straight toward a point given beforehand through SetDestination, at walkSpeed
 * units per second, facing the side the point lies on; on arrival it changes to the queued state.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class WalkTo : BaseState {

	public float walkSpeed = 1.5f;
	private Vector3 destination;

	public override void Start ()
	{
		id = 21;
		base.InitComponents();
	}

	public void SetDestination(Vector3 dest)
	{
		destination = dest;
	}

	public override void Enter()
	{
		animation.CrossFade("Walk");
		// An angle under 90 degrees from rightDirection puts the target on the right; exactly 90
		// or more turns the bear left.
		if (Vector3.Angle(destination - transform.position, control.rightDirection) < 90)
		{
			control.SetBodyRotation("right");
			control.LookRight();
		}
		else
		{
			control.SetBodyRotation("left");
			control.LookLeft();
		}
	}

	public override void Execute()
	{
		LoseNeeds();
	}

	public override void UpdateCurrentState()
	{
		Vector3 toDest = destination - transform.position;
		float step = walkSpeed * Time.deltaTime;
		// When the target is within one frame's step, the bear is placed on it exactly instead of
		// stepping past it; e.g. 1.5 at 0.02 s per frame is a 0.03 step.
		if (toDest.magnitude > step)
		{
			transform.position += Vector3.Normalize(toDest) * step;
			return;
		}
		transform.position = destination;

		// The queued state follows; when walkTo itself is queued (ChangeStateAfterCheck with a
		// waypoint) the real target waits in altNextState.
		BaseState next = stMng.GetNextState();
		if (next == null || next == this) next = stMng.altNextState;
		if (next == null) next = stMng.idle;
		stMng.SetNextState(stMng.idle);
		stMng.ChangeState(next);
	}

	public override void Exit()
	{
		control.SetBodyRotation("forward");
		control.LookFront();
	}

	public override IEnumerator OnMouseClick()
	{
		control.StartCoroutine_Auto(control.Action_DragGarsadex());
		yield break;
	}
}
