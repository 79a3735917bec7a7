using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class GetUp : BaseState {

	public override void Start ()
	{
		id = 7;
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
		// After sliding on its side the bear gets up on that side; otherwise from its back.
		string clip = "Landing_get_up";
		if (stMng.GetPreviousState() == stMng.slide)
			clip = stMng.slide.fellRight ? "Get_up_right" : "Get_up_left";
		yield return PlayClip(clip);
		stMng.ChangeState(stMng.idle);
	}
}
