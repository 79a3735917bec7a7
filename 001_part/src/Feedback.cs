using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class Feedback : BaseState {

	// Set by StatesManager.RunFeedbackState: the clip to play and the state that follows it.
	[HideInInspector]
	public string celebrationType = string.Empty;
	[HideInInspector]
	public BaseState nextState;

	public override void Start ()
	{
		id = 25;
		base.InitComponents();
	}

	public override void Enter()
	{
		control.SetBodyRotation("forward");
		StartCoroutine("PlayFeedback");
	}

	public override void Execute()
	{
		LoseNeeds();
	}

	public override void Exit()
	{
		StopAllCoroutines();
	}

	IEnumerator PlayFeedback()
	{
		if (celebrationType == "wink")
			SendMessage("SetFacialExpression", "wink_1", SendMessageOptions.DontRequireReceiver);
		// Each feedback type plays the clip of its name.
		animation.CrossFade(celebrationType);
		yield return new WaitForSeconds(animation[celebrationType].clip.length);
		control.LookFront();
		if (nextState == null) nextState = stMng.idle;
		stMng.ChangeState(nextState);
	}
}
