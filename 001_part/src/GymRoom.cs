using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Room 2: the gym, set up by the GymControl on the GameObject "GymSetup".
/// </summary>
[System.Serializable]
public class GymRoom : BaseRoom {
	public GymControl gymControl;
	
	public virtual void Awake(){
		id = 2;
		gymControl = (GymControl)FindSetup("GymSetup");
	}
	
	public override bool IsSet(){
		return gymControl.sceneIsSet;
	}
}
