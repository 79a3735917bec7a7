using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class ScreenBump : BaseState {

	// Seconds the bear stays squashed on the screen before peeling off.
	public float bumpTime = 2;

	public override void Start ()
	{
		id = 14;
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
		SendMessage("SetFacialExpression", "glass_bump", SendMessageOptions.DontRequireReceiver);
		// The face is pushed towards the glass; ScreenBack resets it before peeling off.
		control.SetHeadPosTweaker(new Vector3(0, 0, -0.2f));
		animation.CrossFade("Fall_forwards");
		yield return new WaitForSeconds(bumpTime);
		stMng.ChangeState(stMng.screenBack);
	}
}
