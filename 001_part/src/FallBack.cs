/*
 * Plays the fall-backwards clip for its on-screen length, then gets up. Exit stops the wait so it
 * cannot change state after leaving.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class FallBack : BaseState {

	public override void Start ()
	{
		id = 6;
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
		yield return PlayClip("Fall_backwards");
		stMng.ChangeState(stMng.getUp);
	}
}
