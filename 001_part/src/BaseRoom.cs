using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// A room of the stage. EnvControl adds the rooms as components of its own GameObject; each room
/// finds its setup (the GameObject holding its RoomControl) by name, whose MaterialsHandler holds
/// the room's back plane (0) and floor (1) materials.
/// </summary>
[System.Serializable]
public class BaseRoom : MonoBehaviour {
	public int id;
	public RoomVarMod varMod = new RoomVarMod();
	public GameObject setup;
	public string anim_Down = "curtainBack_down";
	public Material backMat;
	public Material floorMat;
	public RoomControl roomControl;
	
	/// <summary>
	/// Finds the setup GameObject and takes its RoomControl and materials.
	/// </summary>
	public virtual RoomControl FindSetup(string setupName){
		setup = GameObject.Find(setupName);
		MaterialsHandler mh = (MaterialsHandler)setup.GetComponent(typeof(MaterialsHandler));
		backMat = mh.GetMaterial(0);
		floorMat = mh.GetMaterial(1);
		roomControl = (RoomControl)setup.GetComponent(typeof(RoomControl));
		return roomControl;
	}
	
	/// <summary>True once the room's props have slid in.</summary>
	public virtual bool IsSet(){
		return true;
	}
	
	/// <summary>
	/// Applies the room's stat modifiers and slides its props in once the front curtains are open,
	/// since a piece placed while they are closed is hidden (RoomControl.PositionFurnitureItem).
	/// </summary>
	public virtual IEnumerator Enter(){
		Controller.instance.Action_UpdateAllValues(this);
		while(EnvControl.instance.FrontCurtainsClosed()) yield return null;
		ActivateSetup();
	}
	
	/// <summary>
	/// Slides the room's props out.
	/// </summary>
	public virtual IEnumerator Exit(){
		if(roomControl) roomControl.StartCoroutine_Auto(roomControl.PlayObjectsOut());
		yield break;
	}
	
	/// <summary>
	/// Shows or hides the room's props.
	/// </summary>
	public virtual void EnableRenderer(bool b){
		if(roomControl) roomControl.HideFurniture(b);
	}
	
	/// <summary>
	/// Shows the room's props and slides them in.
	/// </summary>
	public virtual void ActivateSetup(){
		EnableRenderer(true);
		if(roomControl) roomControl.StartCoroutine_Auto(roomControl.PlayObjectsIn());
	}
}
