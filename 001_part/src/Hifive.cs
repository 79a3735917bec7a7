/*
 * Plays the first high-five clip, then returns to idle. While the clip plays, needs fall and
 * entertainment rises each cycle.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class Hifive : BaseState {

	public override void Start ()
	{
		id = 8;
		base.InitComponents();
	}

	public override void Enter()
	{
		StartCoroutine("PlayAnimation");
	}

	public override void Execute()
	{
		LoseNeeds();
		control.Action_Entertainment(control.entGain, StatMods.na, stMng.GetCycles());
	}

	public override void Exit()
	{
		// This stops PlayAnimation, so a state left early does not jump back to idle.
		StopAllCoroutines();
	}

	IEnumerator PlayAnimation()
	{
		yield return PlayClip("High_five_part_1");
		stMng.ChangeState(stMng.idle);
	}
}
