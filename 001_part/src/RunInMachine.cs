using UnityEngine;
using System.Collections;

[System.Serializable]
public class RunInMachine : BaseState {

	#region Local Variables
	// Transform that serves as a reference to move the teddy bear with the mouse click
	private Transform bellyBone;
	// Current speed for the walking animations (used to calculate the transition time)
	private float currentSpeed;
	// The time for the transition state in the animations to change to the main state (Use Values)
	private float transitionTime;
	private float startAnimationTime;
	// Helper bool to know if we already changed state (to avoid more calls to the new state)
	private bool hasChangedState;
	// Public modifier for the fitness gain
	public float machine_mod = 1;

	// The calculated total amount of fitness to get before leaving
	private float fitnessTotalGain;
		
	#endregion

	[HideInInspector]
	public bool stateAborted = false;
	[HideInInspector]
	public bool machineIsrunning = false;
	[HideInInspector]
	public BaseState nextState;

	public override void Start ()
	{
		id = 27;

		base.InitComponents();
		bellyBone = transform.Find("garsadex_armature/Root/Spine_1/BellyCollider");
		currentSpeed = animation["Walk_to_machine"].speed;
	} 
	
	public override void Enter()
	{
		hasChangedState = false;
		nextState = stMng.idle;
		// Play the walk to machine animation 
		animation.CrossFade("Walk_to_machine");
		transitionTime = Time.time+animation["Walk_to_machine"].clip.length/currentSpeed;
		startAnimationTime = Time.time + 0.5f;

		// Target fixed on entry; the bear keeps running until fitness reaches it.
		fitnessTotalGain = control.CalculateFitnessGain();
	} 
	
	public override void Execute()
	{
		// Constantly decaying state values
		control.Action_Sleep(control.sleepLoss, -StatMods.def, stMng.GetCycles());
		control.Action_Food(control.hungerLoss, -StatMods.lot, stMng.GetCycles());
		control.Action_Hygiene(control.hygieneLoss, -StatMods.lot, stMng.GetCycles());
		control.Action_Smart(control.smartLoss, -StatMods.def, stMng.GetCycles());
		
		
		// Stats gain only after the walk-to-machine clip has finished, measured with its cached
		// speed.
		if(Time.time > transitionTime)
		{
			// The fitness and entertainment gain increases only after the transition animations are over.
			control.Action_Entertainment(control.entGain, StatMods.def*0.33f, stMng.GetCycles());
			control.Action_Fitness(control.fitnessGain, StatMods.def*machine_mod, stMng.GetCycles());

			// Checking if we have already gained at least the calculated fitnessTotalGain value and if the machine is running
			if(control.fitness >= fitnessTotalGain && machineIsrunning == true) 
			{
				stMng.SetNextState(stMng.idle);
				ReturnAndChangeState();
			}
		}
	}
	
	public override void UpdateCurrentState()
	{
		if(hasChangedState) return;

		if(Time.time > transitionTime)
		{
			// Play the running animation 
			animation.CrossFade("Running_on_machine");


			// An abort is handled only after the walk-in finishes, so the walk-out never cuts into
			// the walk-in clip.
			if(stateAborted) ReturnAndChangeState();
			else if(machineIsrunning == false) 
			{
				control.PlayParticleEffect(2);
				EnvControl.instance.StartCoroutine_Auto( EnvControl.instance.PlayFXAudio("machine_loop", true, 0));
				machineIsrunning = true;
			}

		}
	}
	
	public override void Exit()
	{
		StopAllCoroutines();
		EnvControl.instance.StopFXAudio ();
		control.StopParticleEffect(2);
		// Records when the session ended.
		control.timeAtSessionFinish = Time.time;
		machineIsrunning = false;
		
		XPHelper.instance.AddXPFirstTimeOnly("HasExercise", XPHelper.instance.xp_exercise);
	}

	public override void ReturnAndChangeState ()
	{
		Debug.Log("RunInMachine/ReturnAndChangeState()");
		StartCoroutine("ReturnChangeStateCoroutine");
	}

	private IEnumerator ReturnChangeStateCoroutine(){
		// Set first so later updates, clicks and tilts are ignored while walking out.
		hasChangedState = true;
		animation.CrossFade("Walk_from_machine");

		EnvControl.instance.StopFXAudio ();
		control.StopParticleEffect(2);

		yield return new WaitForSeconds(animation["Walk_from_machine"].clip.length/currentSpeed);
		// nextState is idle unless something outside this state changed it after Enter.
		stMng.ChangeState(nextState);
	}
	
	#region Events
	public override IEnumerator OnMouseClick()
	{
		if(!hasChangedState)
			control.StartCoroutine_Auto(control.Action_DragGarsadex());
		yield break;
	}
	
	public override void OnColliderClick(string str)
	{
		if(!hasChangedState)
		{
			// Any pending walk-out is cancelled before a foot click hands the bear over to
			// dancing.
			StopAllCoroutines();
			if(str =="FootCollider_Right"|| str =="FootCollider_Left")
				ActionsHandler.instance.GoDance();
		}
	}
	
	public override IEnumerator OnVerticalTilt(float ang)
	{
		if(!hasChangedState) control.Action_LoseVerBalance(ang);
		yield break;
	}
	#endregion
}
