/*
 * Lands the bear: it turns forward at once, kicks up dust and plays the get-up clip, then either
 * runs a queued feedback before idle or goes straight to idle; the usual needs fall each cycle
 * meanwhile.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class Land : BaseState {

	// A feedback to play once landed (set before a jump, e.g. "wink"); used once, then cleared.
	[HideInInspector]
	public string feedbackAfterlanding = string.Empty;

	public override void Start ()
	{
		id = 9;
		base.InitComponents();
	}

	public override void Enter()
	{
		control.SetInstantBodyRotation("forward");
		control.PlayDustParticles();
		StartCoroutine("PlayAnimation");
	}

	public override void Execute()
	{
		LoseNeeds();
	}

	public override void Exit()
	{
		// A landing cut short stops the clip wait, so it cannot change state after the bear has
		// left.
		StopAllCoroutines();
	}

	IEnumerator PlayAnimation()
	{
		yield return PlayClip("Landing_get_up");
		string feedback = feedbackAfterlanding;
		feedbackAfterlanding = string.Empty;
		// For example, "wink" runs the wink feedback and then idle.
		if (feedback != string.Empty)
			stMng.RunFeedbackState(feedback, stMng.idle);
		else
			stMng.ChangeState(stMng.idle);
	}
}
