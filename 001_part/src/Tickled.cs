/*
 * Plays the tickling animation and adds entertainment each cycle until tickleTime passes with no
 * rub, then returns to idle.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class Tickled : BaseState {

	// The bear keeps laughing this long after the last rub.
	public float tickleTime = 2;
	private float endTime;

	public override void Start ()
	{
		id = 18;
		base.InitComponents();
	}

	public override void Enter()
	{
		animation.CrossFade("Tickling");
		endTime = Time.time + tickleTime;
	}

	public override void Execute()
	{
		LoseNeeds();
		control.Action_Entertainment(control.entGain, StatMods.na, stMng.GetCycles());
	}

	public override void UpdateCurrentState()
	{
		if (Time.time > endTime) stMng.ChangeState(stMng.idle);
	}

	public override void OnRub()
	{
		// Each rub restarts the whole window: with tickleTime 2, a rub at 5.0 s means the bear
		// goes idle once Time.time passes 7.0.
		endTime = Time.time + tickleTime;
	}
}
