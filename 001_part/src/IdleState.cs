using UnityEngine;

/***********************************************************************
								Global State
***********************************************************************/
[System.Serializable]
public class IdleState : MonoBehaviour {
	//The object this script is attached to
	public Model garsadexModel;
	
	public virtual void Awake () {
	// This overwrites any value set in the inspector. It is null when no Model is on the object.
	garsadexModel = GetComponent(typeof(Model)) as Model;
	}
	
	public virtual void Execute () {
	//Set idle parameters

	}
	
	public virtual void CheckState () {
		// This reads the static state on the Model type, not garsadexModel.
		if (Model.currentState == State.Idling)
		print("is idling");
	}
	
	public virtual void Update () {
	//Idle

	}
}
