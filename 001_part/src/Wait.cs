/*
 * A state that tints its renderer white on Enter. Once waitLapse seconds (2 by default) have
 * passed, Execute tells the state manager to move to the next state.
 */
using System;
using UnityEngine;

[Serializable]
public class Wait : BaseState
{
	private float waitTime;
	private float waitLapse;

	public Wait()
	{
		waitLapse = 2f;
	}

	public override void Start()
	{
		InitComponents();
	}

	public override void Enter()
	{
		renderer.material.color = Color.white;
		waitTime = Time.time + waitLapse;
	}

	public override void Execute()
	{
		if (stMng.verbose)
		{
			Debug.Log("Waiting...");
		}
		// Keeps waiting while the time equals the deadline. Only a later time moves on.
		if (!(Time.time <= waitTime))
		{
			if (stMng.verbose)
			{
				Debug.Log("Changing state");
			}
			stMng.GoToNextState();
		}
	}
}
