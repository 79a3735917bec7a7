using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class JumpRope : BaseState {

	// Set from the gym's rope furniture (EnvControl.SetItemModifier).
	public float rope_mod = 1;
	// Handed over by StatesManager from its skipRope.
	[HideInInspector]
	public Transform skipRopePF;

	private Transform rope;
	// The fitness to reach before stopping, fixed on entry as RunInMachine does.
	private float fitnessTotalGain;

	public override void Start ()
	{
		id = 24;
		base.InitComponents();
	}

	public override void Enter()
	{
		animation.CrossFade("Jump_rope");
		rope = (Transform)Instantiate(skipRopePF, transform.position + stMng.skipRopeOffset, transform.rotation);
		rope.parent = transform;
		fitnessTotalGain = control.CalculateFitnessGain();
	}

	public override void UpdateCurrentState()
	{
		// The rope swings round the bear at skipRopeSpeed degrees a second.
		rope.RotateAround(rope.position, Vector3.right, stMng.skipRopeSpeed * Time.deltaTime);
	}

	public override void Execute()
	{
		control.Action_Sleep(control.sleepLoss, -StatMods.def, stMng.GetCycles());
		control.Action_Food(control.hungerLoss, -StatMods.big, stMng.GetCycles());
		control.Action_Hygiene(control.hygieneLoss, -StatMods.big, stMng.GetCycles());

		control.Action_Entertainment(control.entGain, StatMods.def*0.33f, stMng.GetCycles());
		control.Action_Fitness(control.fitnessGain, StatMods.def*rope_mod, stMng.GetCycles());

		// The rope is skipped at the front (WaypointInit), so it stops without a walk back.
		if(control.fitness >= fitnessTotalGain)
			stMng.ChangeState(stMng.idle);
	}

	public override void Exit()
	{
		if(rope != null)
			Destroy(rope.gameObject);
		// Records when the session ended, for the next recovery multiplier.
		control.timeAtSessionFinish = Time.time;
		XPHelper.instance.AddXPFirstTimeOnly("HasExercise", XPHelper.instance.xp_exercise);
	}

	#region Events
	public override IEnumerator OnMouseClick()
	{
		control.StartCoroutine_Auto(control.Action_DragGarsadex());
		yield break;
	}

	public override IEnumerator OnVerticalTilt(float ang)
	{
		control.Action_LoseVerBalance(ang);
		yield break;
	}
	#endregion
}
