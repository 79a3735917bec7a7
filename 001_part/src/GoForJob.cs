using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class GoForJob : BaseState {

	public override void Start ()
	{
		id = 35;
		base.InitComponents();
	}

	public override void Enter()
	{
		// The bear walks off to the right; Controller.GoForJob closes the curtains 3 s later.
		control.SetBodyRotation("right");
		animation.CrossFade("Walk");
		// TasksControl.GoToTask has already judged the task; its results show behind the curtains.
		TasksControl.inst.StartCoroutine_Auto(TasksControl.inst.DisplayTaskResults());
	}

	public override void UpdateCurrentState()
	{
		transform.position = Vector3.Lerp(transform.position, control.waypointRight.position, Time.deltaTime);
	}

	public override void Execute()
	{
		LoseNeeds();
	}

	public override void Exit()
	{
		control.SetBodyRotation("forward");
	}

	// Controller.ReturnFromJob sends "Succeed_At_Job" or "Not_Succeed_At_Job"; the curtains
	// opening next greets the player with it (EnvControl.OpenCurtains).
	public override IEnumerator HandleMessage(string msg)
	{
		EnvControl.instance.SetWelcomeType(msg);
		yield break;
	}
}
