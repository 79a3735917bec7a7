/*
 * Resets the head tweak, shows the glass-bump face, plays the peel-off-screen animation and
 * returns to idle when its clip ends; SetFaceTexture_Bored swaps the face to bored.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class ScreenBack : BaseState {

	public ScreenBack(){}
	public override void Start ()
	{
		id = 22;
		base.InitComponents();
	}
	
	public override void Enter()
	{
		control.ResetHeadPosTweaker();
		StartCoroutine("PlayAnimation");
	}
	
	IEnumerator PlayAnimation()
	{
		SendMessage("SetFacialExpression", "glass_bump",SendMessageOptions.DontRequireReceiver);
		animation.Play("Peel_off_screen");
		yield return new WaitForSeconds(animation["Peel_off_screen"].clip.length);
		stMng.ChangeState(stMng.idle);
	}
	
	public override void SetFaceTexture_Bored()
	{	
		SendMessage("SetFacialExpression", "bored",SendMessageOptions.DontRequireReceiver);
	}
}
