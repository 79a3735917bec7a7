/*
 * Plays the fresh wake-up clip in a coroutine while needs drain, then goes idle; Exit stops the
 * coroutine, so leaving early skips that switch.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class WakeUpFresh : BaseState {

	public override void Start ()
	{
		id = 19;
		base.InitComponents();
	}

	public override void Enter()
	{
		StartCoroutine("PlayAnimation");
	}

	public override void Execute()
	{
		LoseNeeds();
	}

	public override void Exit()
	{
		StopAllCoroutines();
	}

	IEnumerator PlayAnimation()
	{
		yield return PlayClip("Wake_up_fresh");
		stMng.ChangeState(stMng.idle);
	}
}
