using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Room 3: the study, set up by the StudyControl on the GameObject "LibrarySetup".
/// </summary>
[System.Serializable]
public class LibraryRoom : BaseRoom {
	public StudyControl studyControl;
	
	public virtual void Awake(){
		id = 3;
		studyControl = (StudyControl)FindSetup("LibrarySetup");
	}
	
	public override bool IsSet(){
		return studyControl.sceneIsSet;
	}
}
