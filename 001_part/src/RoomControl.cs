using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Base of a room's setup (GymControl, LoungeControl, StudyControl): its furniture and decorations,
/// which slide in and out as the room is entered and left.
/// </summary>
[System.Serializable]
public class RoomControl : MonoBehaviour {
	
	public virtual void Awake(){}
	
	public virtual void Start(){}
	
	public virtual GameObject GetSlot1GO(){
		return null;
	}
	
	public virtual IEnumerator ImplementNewDecoration(GameObject go, int slot, float sec){
		yield break;
	}
	
	public virtual IEnumerator MoveTrampoline(){
		yield break;
	}
	
	public virtual void MoveTrampolineBack(){}
	
	public virtual void HideFurniture(bool b){}
	
	public virtual IEnumerator PlayObjectsIn(){
		yield break;
	}
	
	public virtual IEnumerator PlayObjectsOut(){
		yield break;
	}
	
	public virtual Transform FindObjectInScene(string obName){
		return null;
	}
	
	public virtual void PlayTVAudio(string str){}
	
	public virtual void StopTVAudio(){}
	
	public virtual IEnumerator PositionFurnitureItem(GymFurnitureTypes furnitureType, GameObject go){
		yield break;
	}
	
	public virtual void PositionFurnitureItem(LivingRoomFurnitureTypes furnitureType, GameObject go){}
	
	public virtual void PositionFurnitureItem(StudyFurnitureTypes furnitureType, GameObject go){}
	
	/// <summary>
	/// Puts the new piece where the current one stands and hides the current one; the new piece
	/// becomes the current one.
	/// </summary>
	public virtual void InitializeNewFurniture(ObjectInit ob, GameObject go){
		if(ob.initTransform && ob.initTransform != go.transform){
			ob.initTransform.parent = null;
			ob.initTransform.gameObject.SetActiveRecursively(false);
		}
		go.transform.parent = ob.initParent;
		go.transform.position = ob.initPos;
		go.transform.rotation = ob.initRot;
		ob.initTransform = go.transform;
	}
	
	/// <summary>
	/// The sparkles of a new piece, heard only while the front curtains are open.
	/// </summary>
	public virtual void PlaySparklesSound(){
		if(EnvControl.instance.FrontCurtainsOpen())
			EnvControl.instance.StartCoroutine_Auto(EnvControl.instance.PlayFXAudio("sparkles_alt1", false, 0));
	}
	
	public virtual IEnumerator EnableMeshRenderer(GameObject go, bool b){
		((MeshRenderer)go.GetComponent(typeof(MeshRenderer))).enabled = b;
		yield break;
	}
}
