/*
 * Like the fresh wake-up, but control.LookFrontTired runs before the tired clip plays; idle
 * follows the clip, and Exit stops the coroutine before it ends.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class WakeUpTired : BaseState {

	public override void Start ()
	{
		id = 20;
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
		control.LookFrontTired();
		yield return PlayClip("Wake_up_tired");
		stMng.ChangeState(stMng.idle);
	}
}
