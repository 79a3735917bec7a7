using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Room 1: the lounge, set up by the LoungeControl on the GameObject "LivingRoomSetup".
/// </summary>
[System.Serializable]
public class LivingRoom : BaseRoom {
	public LoungeControl loungeControl;
	
	public virtual void Awake(){
		id = 1;
		loungeControl = (LoungeControl)FindSetup("LivingRoomSetup");
	}
	
	public override bool IsSet(){
		return loungeControl.sceneIsSet;
	}
}
