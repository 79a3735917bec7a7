/*
 * Drives the gym room's furniture: it records the rope and machine starting transforms in Start,
 * animates the machine, rope and decoration objects in and out of the scene, and swaps in newly
 * chosen furniture or decorations with particle and sound effects. GetSlot1GO and the slot 2
 * furniture path read the ObjectInit records Start builds, so Start must run first. sceneIsSet
 * turns true at the end of PlayObjectsIn and false in PlayObjectsOut. MoveTrampoline pushes
 * machineGO toward a fixed point, and MoveTrampolineBackCO returns it to the position saved in
 * Start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

	[Serializable]
	public class GymControl : RoomControl
	{
		/// <summary>GymControl Static Instance</summary>
		[NonSerialized]
		public static GymControl instance = null;
		public Transform machineGO;
		public Transform ropeGO;
		
		public Transform[] decorations;
		public FurnitureItem current_Machine;
		public FurnitureItem current_Rope;
		public ObjectInit init_rope;
		public ObjectInit init_machine;
		public Transform machineParticles;
		/// <summary>
		/// Captured in Start and used as the return target by MoveTrampolineBackCO and
		/// CheckAndResetPosition.
		/// </summary>
		public Vector3 machineGOInitPosition;
		public bool sceneIsSet;

		public GymControl(){}
	
		public override void Awake(){instance = this;}
		
		public override void Start()
		{
			Transform ropeTransform = ropeGO.Find("FloorRope");
			init_rope = new ObjectInit(ropeTransform, ropeTransform.position, ropeTransform.rotation, ropeTransform.parent);
			Transform machineTransform = machineGO.Find("RunningMachine01");
			init_machine = new ObjectInit(machineTransform, machineTransform.position, machineTransform.rotation, machineTransform.parent);
			// Save the original position of the trampoline for updating
			ScaleEffect scaleEffect = (ScaleEffect)machineGO.GetComponent(typeof(ScaleEffect));
			scaleEffect.SetScaleAnimationCurve(0.5f, 1.2f);
			machineGOInitPosition = machineGO.position;
		}
		public override GameObject GetSlot1GO()
		{
			// Valid only after Start has filled init_rope.
			return this.init_rope.initTransform.gameObject;
		}
		
		
		public override IEnumerator ImplementNewDecoration(GameObject go, int slot, float sec)
		{
			// make sure the slot is plausible
			if(slot >= decorations.Length)Debug.LogError("GymControl: There are less decoration items in this room");
			// The frame wait comes before the range check, so an out-of-range slot still yields
			// once before ending, and a negative slot ends without any log.
			yield return null;
			
			if(slot < 0 || slot >= decorations.Length)yield break;
			
			// Actually show the object
			decorations[slot].active = true;
			// We use the DecorationControl component to initialize the new decoration
			DecorationControl decorationControl = (DecorationControl)decorations[slot].GetComponent(typeof(DecorationControl));
			decorationControl.InitializeNewDecoration(go);
			// Activate the twinkle particle effect for the new item
			decorations[slot].Find("NewItemParticle").gameObject.SetActiveRecursively(true);
			yield return new WaitForSeconds(sec);
			// and play the particle effect of the decoration in this slot
			((DecorationControl)decorations[slot].GetComponent(typeof(DecorationControl))).PlayParticleEffect();
		}
		public override IEnumerator MoveTrampoline()
		{
			Vector3 initPos = machineGO.position;
			Vector3 finalPos = new Vector3(-2.9f, -1.89f, -1.2f);
			float dist = Vector3.Distance(initPos, finalPos);
			// dist is measured before each step, so the loop runs one more frame after coming
			// within 0.05. Each frame closes deltaTime*5 of the remaining gap, about 0.083 of it
			// at 60 fps, so the motion slows as it nears the target.
			while(dist > 0.05f)
			{
				dist = Vector3.Distance(machineGO.position, finalPos);
				machineGO.position = Vector3.Lerp(machineGO.position, finalPos, (Time.deltaTime * 5));
				yield return null;
			}
		}
		public override void MoveTrampolineBack(){StartCoroutine("MoveTrampolineBackCO");}
		IEnumerator MoveTrampolineBackCO()
		{
			float dist = Vector3.Distance(machineGO.position, machineGOInitPosition);
			// At a factor of 15 the gap shrinks by about a quarter per frame at 60 fps, stopping
			// once within 0.1.
			while(dist > 0.1f)
			{
				dist = Vector3.Distance(machineGO.position, machineGOInitPosition);
				machineGO.position = Vector3.Lerp(machineGO.position, machineGOInitPosition, (Time.deltaTime * 15));
				yield return null;
			}
		}
		
		
	
		public override void HideFurniture(bool b)
		{
			machineGO.gameObject.SetActiveRecursively(b);
			ropeGO.gameObject.SetActiveRecursively(b);
			foreach (Transform t in decorations)
			{
				t.gameObject.SetActiveRecursively(b);
			}
		}
		public override IEnumerator PlayObjectsIn()
		{
			if (EnvControl.instance.FrontCurtainsOpen()) EnvControl.instance.StartCoroutine_Auto(EnvControl.instance.PlayFXAudio("slide_alt1", false, 0));
			machineGO.animation.Play("machine_in");
			ropeGO.animation.Play("rope_in");
			
			foreach(Transform t in decorations)
			{
				MoveEffect moveEffect = (MoveEffect)t.GetComponent(typeof(MoveEffect));
				moveEffect.MoveIn();
			}
			// The wait uses only the machine_in clip length, whatever the rope and decoration
			// timing.
			yield return new WaitForSeconds(machineGO.animation["machine_in"].clip.length);
			
			sceneIsSet = true;
		}
		
		public override IEnumerator PlayObjectsOut()
		{
			// Stops any return motion so it does not keep moving machineGO while machine_out
			// plays; stopping by name matches how MoveTrampolineBack starts it.
			StopCoroutine("MoveTrampolineBackCO");
			EnvControl.instance.StartCoroutine_Auto(EnvControl.instance.PlayFXAudio("slide_alt1", false, 0));
			sceneIsSet = false;
			machineGO.animation.Play("machine_out");
			ropeGO.animation.Play("rope_out");
			foreach(Transform t in decorations)
			{
				MoveEffect moveEffect = (MoveEffect)t.GetComponent(typeof(MoveEffect));
				moveEffect.MoveOut();
			}
			// With no yield, the whole body runs at call time and the returned enumerator finishes
			// at once.
			return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
		}
		
		public override IEnumerator PositionFurnitureItem(GymFurnitureTypes furnitureType, GameObject go)
		{
			switch (furnitureType) 
			{
				case GymFurnitureTypes.gymSlot1:
					{
						break;
					}
				case GymFurnitureTypes.gymSlot2:
					{
						// Snaps the machine back to its saved position only when the current
						// machine object is named Trampoline(Clone).
						CheckAndResetPosition();
						// Started as its own coroutine so its possible four-second wait does not
						// hold up the rest of this case.
						StartCoroutine_Auto(PlayParticleEffect(machineParticles, init_machine));
						InitializeNewFurniture(init_machine, go);
						PlaySparklesSound();
						machineGO.SendMessage("PlayScaleUpDown", SendMessageOptions.DontRequireReceiver);
						break;
					}
			}
			// After placing, all furniture is hidden when this room is not the current room's
			// setup or the front curtains are closed; nothing is hidden when no room is current.
			if(EnvControl.instance.currentRoom)
				if(EnvControl.instance.currentRoom.setup != this.gameObject || EnvControl.instance.FrontCurtainsClosed())
					HideFurniture(false);
			return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
		}
		
		void CheckAndResetPosition()
		{
			string[] namesToReset = new string[] {"Trampoline(Clone)"};
			for (int i = 0; i < namesToReset.Length; i++)
			{
				if(init_machine.initTransform.name == namesToReset[i])
				{
					machineGO.position = machineGOInitPosition;
					break;
				}
			}
		}
		IEnumerator PlayParticleEffect(Transform t, ObjectInit ob)
		{
			// If game is running, we play the particle
			if(this.gameObject.active && EnvControl.instance.FrontCurtainsOpen())
			{
				// Outside the current room the particles start four seconds later.
				if(EnvControl.instance.currentRoom.setup != this.gameObject)
					yield return new WaitForSeconds(4.0f);
				ParticleSystem particles = (ParticleSystem)t.GetComponent(typeof(ParticleSystem));
				particles.Play();
			}
			// and then we enable the mesh renderer of the new object
			StartCoroutine_Auto(EnableMeshRenderer(ob.initTransform.gameObject, true));
		}
		
		
		
		

		
		
		
		public override Transform FindObjectInScene(string obName)
		{
			Transform result = null;

			// Unknown names match no case and return null.
			switch (obName)
			{
					case "machine":
					{
						result = machineGO.Find("RunningMachineGO");
						break;
					}
					case "rope":
					{
						result = ropeGO.Find("RopeGO");
						break;
					}
			}
			return result;
		}
	}
