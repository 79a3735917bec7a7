/*
 * Wobble state: Enter picks the clip by tilt side and times its end; UpdateCurrentState then
 * leaves for idle or stagger.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class LoseBalance : BaseState {

	private float endTime;

	public override void Start ()
	{
		id = 34;
		base.InitComponents();
	}

	public override void Enter()
	{
		string clip = control.IsFallingRight() ? "Wobble_right" : "Wobble_left";
		animation.CrossFade(clip);
		// Playing time is length over speed: a 2 s clip at speed 2 ends 1 s on.
		endTime = Time.time + animation[clip].clip.length / animation[clip].speed;
	}

	public override void Execute()
	{
		LoseNeeds();
	}

	public override void UpdateCurrentState()
	{
		// Level again: back to idle; still tilted after the wobble: it staggers.
		if (!control.IsFalling())
			stMng.ChangeState(stMng.idle);
		else if (Time.time > endTime)
			stMng.ChangeState(stMng.stagger);
	}
}
