/*
 * Stagger state between wobble and slide: Enter picks the side, turns the body and starts a timer;
 * UpdateCurrentState moves the bear toward the side waypoint until it is level or the time runs
 * out.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class Stagger : BaseState {

	public float staggerTime = 2;
	public float staggerSpeed = 0.5f;
	private float endTime;
	private Transform sideWaypoint;

	public override void Start ()
	{
		id = 17;
		base.InitComponents();
	}

	public override void Enter()
	{
		bool toRight = control.IsFallingRight();
		animation.CrossFade(toRight ? "Stagger_right" : "Stagger_left");
		control.SetBodyRotation(toRight ? "right" : "left");
		sideWaypoint = toRight ? control.waypointRight : control.waypointLeft;
		endTime = Time.time + staggerTime;
	}

	public override void Execute()
	{
		LoseNeeds();
	}

	public override void UpdateCurrentState()
	{
		// Level again: back to idle; tilted for the whole stagger: it falls over and slides.
		if (!control.IsFalling())
			stMng.ChangeState(stMng.idle);
		else if (Time.time > endTime)
			stMng.ChangeState(stMng.slide);
		else
		{
			Vector3 pos = transform.position;
			// The step is capped at staggerSpeed times the frame time, e.g. 0.5 × 0.02 s = 0.01
			// per frame, and never overshoots the waypoint.
			pos.x += Mathf.Clamp(sideWaypoint.position.x - pos.x, -staggerSpeed * Time.deltaTime, staggerSpeed * Time.deltaTime);
			transform.position = pos;
		}
	}
}
