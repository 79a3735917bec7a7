using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class Idle : BaseState {

	// The face the bear shows at rest; Controller.GetCurrentFacialExpression hands it out.
	public string currentHappinessFace = "idle";
	// Seconds without attention before the bear gets bored and plays a gesture.
	public float attentionLapse = 20;
	private float attentionTime;
	// An action asked for while the bear could not change state, run once it is back in idle.
	private BaseState emergentState;
	private string emergentWaypoint;
	private bool welcomeOnEnter;

	public override void Start ()
	{
		id = 1;
		base.InitComponents();
	}

	public override void Enter()
	{
		animation.CrossFade("Idle_Loop");
		control.SetBodyRotation("forward");
		SendMessage("SetFacialExpression", currentHappinessFace, SendMessageOptions.DontRequireReceiver);
		ResetAttentionTime();
	}

	public override void Execute()
	{
		LoseNeeds();
		control.Action_Fitness(control.fitnessLoss, -StatMods.na, stMng.GetCycles());
		control.Action_Smart(control.smartLoss, -StatMods.na, stMng.GetCycles());
		control.Action_Entertainment(control.entLoss, -StatMods.na, stMng.GetCycles());
	}

	public override void Exit()
	{
		StopAllCoroutines();
	}

	public override void UpdateCurrentState()
	{
		if (emergentState != null)
		{
			// Walks to the action's waypoint first unless already there, as ActionsHandler does.
			BaseState st = emergentState;
			emergentState = null;
			Vector3 wp = GameObject.Find(emergentWaypoint).transform.position;
			if (control.IsCloserThan(wp, 0.3f))
				stMng.ChangeState(st);
			else
			{
				stMng.SetNextState(st);
				stMng.walkTo.SetDestination(wp);
				stMng.ChangeState(stMng.walkTo);
			}
		}
		else if (welcomeOnEnter)
		{
			// Welcomes only when idle follows the wake-up directly; a welcome that came between
			// already greeted the player.
			welcomeOnEnter = false;
			if (stMng.GetPreviousState() == stMng.wakeUpTired || stMng.GetPreviousState() == stMng.wakeUpFresh)
				stMng.RunFeedbackState("welcome", this);
		}
		else if (Time.time > attentionTime && EnvControl.instance.FrontCurtainsOpen())
		{
			ResetAttentionTime();
			control.ResetPoking();
			StartCoroutine("PlayBoredGesture");
		}
	}

	IEnumerator PlayBoredGesture()
	{
		SetFaceTexture_Bored();
		string gesture = "Idle_gesture_2";
		if (UnityEngine.Random.value > 0.5f) gesture = "Idle_gesture_3";
		animation.CrossFade(gesture);
		yield return new WaitForSeconds(animation[gesture].clip.length);
		animation.CrossFade("Idle_Loop");
		SendMessage("SetFacialExpression", currentHappinessFace, SendMessageOptions.DontRequireReceiver);
	}

	public void SetEmergentState(BaseState st, string waypointName)
	{
		emergentState = st;
		emergentWaypoint = waypointName;
	}

	public void ResetAttentionTime()
	{
		attentionTime = Time.time + attentionLapse;
	}

	public void WelcomePlayerWhenFirstEnter()
	{
		welcomeOnEnter = true;
	}

	// Sent by EnvControl when the front curtains open: a sleeping bear wakes up, fresh when it has
	// slept enough (90, the level UpdateFromLastPlay counts as slept), tired otherwise.
	public void STAction_WakeUp()
	{
		if (stMng.GetCurrentState() != stMng.sleep) return;
		if (control.sleep >= 90)
			stMng.ChangeState(stMng.wakeUpFresh);
		else
			stMng.ChangeState(stMng.wakeUpTired);
	}

	public override void SetFaceTexture_Bored()
	{
		SendMessage("SetFacialExpression", "bored", SendMessageOptions.DontRequireReceiver);
	}

	#region Events
	public override void OnColliderClick(string colliderName)
	{
		control.Action_SelectBodyClick(colliderName);
	}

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

	public override IEnumerator OnHorizontalTilt(float ang)
	{
		control.Action_LoseHorBalance(ang);
		yield break;
	}

	public override void OnRub()
	{
		control.Action_Tickle();
	}
	#endregion
}
