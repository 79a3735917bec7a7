/*
 * Runs the lounge room's furniture. It records the starting TV and couch, slides the TV, sofa and
 * decorations in and out using clips and MoveEffect components, and swaps in newly chosen
 * furniture with particles and a scale pulse. It also plays a looping TV sound. Start must run
 * before PositionFurnitureItem, because that method reuses init_tv and init_sofa. Placement and
 * particles check EnvControl.instance for the current room and the curtain state, and hide the
 * furniture when this room is not on show.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class LoungeControl : RoomControl
{
	public Transform tvGO;
	public Transform sofaGO;
	public Transform[] decorations;
	public FurnitureItem current_TV;
	public FurnitureItem current_Sofa;
	public ObjectInit init_tv;
	public ObjectInit init_sofa;
	public Transform tvParticles;
	public Transform sofaParticles;
	public AudioClip old_tv_sound;
	public AudioClip new_tv_sound;
	/// <summary>
	/// Becomes true once PlayObjectsIn has waited out the sofa clip. PlayObjectsOut clears it at
	/// its start.
	/// </summary>
	public bool sceneIsSet;
	
	
	public LoungeControl() 
	{
	}

	public override void Start() 
	{
		// Snapshots the starting TV and couch with their position, rotation and parent, so
		// InitializeNewFurniture can later put a new item in their place.
		Transform tv = FindObjectInScene("tv");
		init_tv = new ObjectInit(tv,tv.position, tv.rotation, tv.parent);
		Transform sofa = sofaGO.Find("Floral Couch (Green)");
		init_sofa = new ObjectInit(sofa,sofa.position, sofa.rotation, sofa.parent);
		((ScaleEffect)tvGO.GetComponent(typeof(ScaleEffect))).SetScaleAnimationCurve(0.5f, 1.2f);
		((ScaleEffect)sofaGO.GetComponent(typeof(ScaleEffect))).SetScaleAnimationCurve(0.5f, 1.2f);
	}

	public override void HideFurniture(bool  b)
	{
		tvGO.gameObject.SetActiveRecursively(b);
		sofaGO.gameObject.SetActiveRecursively(b);
		
		foreach(Transform t in decorations){
			t.gameObject.SetActiveRecursively(b);
		}
	}

	public override IEnumerator ImplementNewDecoration(GameObject go, int slot, float sec)
	{
		yield return null;
		
		// A negative slot ends the coroutine after one frame without touching any decoration.
		if(slot<0)
			yield break;
		
		decorations[slot].active = true;
		((DecorationControl)decorations[slot].GetComponent(typeof(DecorationControl))).InitializeNewDecoration(go);
		decorations[slot].Find("NewItemParticle").gameObject.SetActiveRecursively(true);
		
		// The slot's particle effect fires only after sec seconds, once the new decoration is
		// already shown.
		yield return new WaitForSeconds(sec);
		
		((DecorationControl)decorations[slot].GetComponent(typeof(DecorationControl))).PlayParticleEffect();
	}

	public override IEnumerator PlayObjectsIn() 
	{
		if(EnvControl.instance.FrontCurtainsOpen())
			EnvControl.instance.StartCoroutine_Auto(EnvControl.instance.PlayFXAudio("slide_alt3", false, 0));
		tvGO.animation.Play("tv_in");
		sofaGO.animation.Play("sofa_in");
		foreach(Transform t in decorations){
			((MoveEffect)t.GetComponent(typeof(MoveEffect))).MoveIn();
		}
		// Waits only for the sofa clip's length, so sceneIsSet turns true once that clip has run,
		// however long the TV and decorations take.
		yield return new WaitForSeconds(sofaGO.animation["sofa_in"].clip.length);
		sceneIsSet = true;;
	}

	public override IEnumerator PlayObjectsOut()
	{
		EnvControl.instance.StartCoroutine_Auto(EnvControl.instance.PlayFXAudio("slide_alt3", false, 0));
		sceneIsSet = false;;
		tvGO.animation.Play("tv_out");
		sofaGO.animation.Play("sofa_out");
		foreach(Transform t in decorations){
			((MoveEffect)t.GetComponent(typeof(MoveEffect))).MoveOut();
		}
		// Returns an empty enumerator, so all the work above happens at the call and nothing waits
		// for the clips to finish.
		return UnityRuntimeServices.EmptyEnumerator;
	}

	public override void PlayTVAudio(String  str)
	{
		Debug.Log("<Controller :: PlayTVAudio> " + str);
		audio.Stop();
		audio.loop = true;
		// Only an object named exactly "Ol Yeller(Clone)" gets old_tv_sound. Any other name, null
		// included, gets new_tv_sound.
		if(str == "Ol Yeller(Clone)")
			audio.clip = old_tv_sound;
		else
			audio.clip = new_tv_sound;
		audio.Play();
	}

	public override void StopTVAudio()
	{
		audio.Stop();
	}

	public override void PositionFurnitureItem( LivingRoomFurnitureTypes  furnitureType, GameObject  go)
	{
		switch(furnitureType)
		{
			case LivingRoomFurnitureTypes.sofa:
				// The particle coroutine starts before the new item is placed. It waits 4 seconds
				// first when this room is not the current setup.
				StartCoroutine(PlayParticleEffect(sofaParticles,init_sofa));
				InitializeNewFurniture(init_sofa, go);
				
				PlaySparklesSound();
				
				sofaGO.SendMessage("PlayScaleUpDown", SendMessageOptions.DontRequireReceiver);
				break;
			case LivingRoomFurnitureTypes.tv:
				StartCoroutine(PlayParticleEffect(tvParticles,init_tv));
				InitializeNewFurniture(init_tv, go);
				
				PlaySparklesSound();
				
				tvGO.SendMessage("PlayScaleUpDown", SendMessageOptions.DontRequireReceiver);
				break;
			default:
				break;
		}
		
		// After placing, the furniture is hidden when this room is not the current room's setup or
		// when the front curtains are closed.
		if(EnvControl.instance.currentRoom.setup != gameObject || EnvControl.instance.FrontCurtainsClosed())
			HideFurniture(false);
	}

	private IEnumerator PlayParticleEffect(Transform t, ObjectInit ob)
	{
		// Particles play only while this object is active and the front curtains are open.
		// Otherwise the coroutine ends at once.
		if(gameObject.active && EnvControl.instance.FrontCurtainsOpen()){
			if(EnvControl.instance.currentRoom.setup !=gameObject){
				yield return new WaitForSeconds(4);
			}
			((ParticleSystem)t.GetComponent(typeof(ParticleSystem))).Play();
		}
	}

	public override Transform FindObjectInScene(String  obName)
	{
		Transform t = null;
		// Any name other than "tv" or "sofa" falls through and returns null.
		switch(obName)
		{
			case "tv":
			t =  tvGO.Find("Ol Yeller");
			break;
			
			case "sofa":
			t =  sofaGO.Find("Default Sofa");
			break;
			
			default:
			break;
		}
		return t;
	}
	
	
}
