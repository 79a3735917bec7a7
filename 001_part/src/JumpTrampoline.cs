using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class JumpTrampoline : BaseState {

	// The tricks a "jump" message picks from.
	private string[] jumps = new string[] { "Pike_Jump", "Pose_Jump", "Starjump", "Spin_Jump" };

	public override void Start ()
	{
		id = 37;
		base.InitComponents();
	}

	public override void Enter()
	{
		// ActionsHandler and EnvControl read this to jump the bear off before another action.
		control.stateContext = "Trampoline";
		GymControl.instance.StartCoroutine_Auto(GymControl.instance.MoveTrampoline());
		animation.CrossFade("Idle_Bounce");
		control.DoTrampolineBounce("SMALL");
	}

	public override void Execute()
	{
		control.Action_Sleep(control.sleepLoss, -StatMods.def, stMng.GetCycles());
		control.Action_Food(control.hungerLoss, -StatMods.def, stMng.GetCycles());
		control.Action_Hygiene(control.hygieneLoss, -StatMods.def, stMng.GetCycles());

		control.Action_Entertainment(control.entGain, StatMods.def, stMng.GetCycles());
		control.Action_Fitness(control.fitnessGain, StatMods.def, stMng.GetCycles());

		// Fit: the bear jumps off the way ActionsHandler takes it off for another action.
		if(control.fitness >= 100)
			control.Jump(new Vector3(0, 0.8f, 0), new Vector3(0, 30, 0), stMng.drag);
	}

	public override void Exit()
	{
		StopAllCoroutines();
		ResetState();
	}

	// Takes the bear off the trampoline and puts the trampoline back. Called on every drag too, so
	// it does nothing when the bear is not on it.
	public void ResetState()
	{
		if(control.stateContext != "Trampoline") return;
		control.stateContext = "Default";
		GymControl.instance.MoveTrampolineBack();
	}

	// "jump" (the trampoline tapped again) plays a random trick, then bouncing goes on.
	public override IEnumerator HandleMessage(string msg)
	{
		if(msg != "jump") yield break;
		string trick = jumps[UnityEngine.Random.Range(0, jumps.Length)];
		animation.CrossFade(trick);
		control.DoTrampolineBounce("SMALL");
		yield return new WaitForSeconds(animation[trick].clip.length / animation[trick].speed);
		animation.CrossFade("Idle_Bounce");
	}

	#region Events
	public override IEnumerator OnMouseClick()
	{
		control.StartCoroutine_Auto(control.Action_DragGarsadex());
		yield break;
	}
	#endregion
}
