using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class Slide : BaseState {

	public float slideSpeed = 1.5f;
	// The side the bear fell on; GetUp gets up on that side.
	[HideInInspector]
	public bool fellRight;
	private Transform sideWaypoint;

	public override void Start ()
	{
		id = 16;
		base.InitComponents();
	}

	public override void Enter()
	{
		fellRight = control.IsFallingRight();
		animation.CrossFade("Fall_right");
		control.SetBodyRotation(fellRight ? "right" : "left");
		sideWaypoint = fellRight ? control.waypointRight : control.waypointLeft;
	}

	public override void Execute()
	{
		LoseNeeds();
	}

	public override void UpdateCurrentState()
	{
		// Slides down the tilt as far as the side waypoint, and gets up once level again.
		if (!control.IsFalling())
		{
			stMng.ChangeState(stMng.getUp);
			return;
		}
		Vector3 pos = transform.position;
		pos.x += Mathf.Clamp(sideWaypoint.position.x - pos.x, -slideSpeed * Time.deltaTime, slideSpeed * Time.deltaTime);
		transform.position = pos;
	}
}
