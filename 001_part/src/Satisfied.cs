/*
 * Plays a reaction sequence: an eating animation, a custom sound if one is set or else a random
 * "yes_alt" clip, the satisfied face and animation for 3 s, then idle for 2 s. Afterwards, with
 * roughly even odds, it runs the "fart" feedback before idle or goes straight to idle. Execute
 * drains hygiene, sleep and food meanwhile.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class Satisfied : BaseState {
	
	public Satisfied(){}
	public override void Start ()
	{
		id = 13;
		base.InitComponents();
	}
	
	public override void Enter()
	{
		StartCoroutine("PlayStateAnimations");
	}
	
	public override void Execute()
	{
		control.Action_Hygiene(control.hygieneLoss, -StatMods.def, stMng.GetCycles());
		control.Action_Sleep(control.sleepLoss, -StatMods.def, stMng.GetCycles());
		control.Action_Food(control.hungerLoss, -StatMods.def, stMng.GetCycles());
	}
		
	public override void Exit()
	{
		// Stops the sequence so it cannot change state after this state has been left.
		StopAllCoroutines();
	}
		
	IEnumerator PlayStateAnimations()
	{
		animation.CrossFade("Eating_3");
		yield return new WaitForSeconds(animation["Eating_3"].clip.length);
		
		if(control.HasCustomSound())
			control.PlayStoredAudioClip();
		else
			control.PlayRdmAudioClip("yes_alt", 5, 1);
		
		animation.CrossFade("Satisfied");
		SendMessage("SetFacialExpression", "satisfied",SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(3f);
		
		SendMessage("SetFacialExpression", "idle",SendMessageOptions.DontRequireReceiver);		
		animation.CrossFade("Idle_Loop");
		yield return new WaitForSeconds(2f);
		
		float rdmCoin = UnityEngine.Random.value;
		if(rdmCoin > 0.5f)
			stMng.RunFeedbackState("fart",stMng.idle);
		else
			stMng.ChangeState(stMng.idle);
	}
}
