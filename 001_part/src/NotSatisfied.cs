/*
 * Reaction state: a coroutine sets a bored face, plays the clip and returns to idle; Exit stops
 * it, so an interrupted reaction skips that idle change.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class NotSatisfied : BaseState {

	public override void Start ()
	{
		id = 10;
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
		SendMessage("SetFacialExpression", "bored", SendMessageOptions.DontRequireReceiver);
		yield return PlayClip("Not_satisfied");
		stMng.ChangeState(stMng.idle);
	}
}
