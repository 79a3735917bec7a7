/*
 * Drives a character through a small state machine each frame. Update keeps the spotlight on the
 * character's x, places and turns a head plane between the neck bone and the stage camera, reads
 * horizontal input into a state, and then SwitchStates acts on that state. States pick animations,
 * a target rotation rot that the body slerps toward, face textures on the head plane's "Plane"
 * child, and movement. Start must run first, because it records the home position used by walking
 * and landing and the forward axis that turning is measured against.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class CharacterControl : MonoBehaviour {

	public Texture2D sideTextureRight;
	public Texture2D sideTextureLeft;
	public Texture2D frontTextureLeft;
	public Texture2D[] faceExpressions;
	public int timerCount;
	public int timerChange;
	int currentTexture;
	public Vector3 rightDirection;
	public Vector3 leftDirection;
	public Vector3 forwardDirection;
	public Transform headPlane;
	public Transform neckBone;
	public Quaternion rot;
	public AnimState state; 
	public GUISkin customSkin;
	
	private Transform stageCamera;
	private Transform garsadexCamera;
	private Transform spotLight;
	 
	public bool  isDragged;
	public float added;
	public bool  changeExpressions;
	public float distToGround;
	public CharacterControl () {
		timerChange = 2; 
		state = AnimState.lookFront;
		distToGround = 1.0f;
	}
	
	private Vector3 initPos;
	
	public virtual void Start () {
		initPos = transform.position;
		animation["walk"].speed = 0.5f;
		animation["idle"].wrapMode = WrapMode.Loop;
		animation["walk"].wrapMode = WrapMode.Loop;
		animation["fall"].wrapMode = WrapMode.Loop; 

		stageCamera = GameObject.Find("Camera").transform;
		spotLight = GameObject.Find("Spotlight").transform;
		
		// Adding and then subtracting the position cancels out, so these hold the world forward
		// and right axes as they were at start.
		forwardDirection = transform.position + transform.TransformDirection(Vector3.forward) - transform.position;
		rightDirection = transform.position + transform.TransformDirection(Vector3.right) - transform.position;
		
		headPlane.parent = transform;
		
		rot = Quaternion.LookRotation(forwardDirection);
		
	}	
	
	public virtual void Update () {
		headPlane.rotation = Quaternion.identity;
		Vector3 dir, rotateDir;
		
		Vector3 pos = spotLight.position;
		pos.x = transform.position.x;
		spotLight.position = pos;

			// Keeps the head plane `added` units out from the neck bone toward the camera, so it
			// stays in front of the head from the camera's view.
			dir = Vector3.Normalize(stageCamera.position - neckBone.position);
			headPlane.position = neckBone.position + dir * added;
		rotateDir = neckBone.rotation.eulerAngles;
		
		if(!isDragged)
			headPlane.rotation = Quaternion.Euler(0, 0, 90 + rotateDir.z);
		
		
		this.GetPlayerInput();
		this.SwitchStates();
	}
	
	 
	void GetPlayerInput () {
		
		// Negative horizontal input maps to lookRight and positive input to lookLeft. With no
		// input the state is left unchanged, unless the character is off the ground and moving
		// down, which switches it to falling.
		if(Input.GetAxis("Horizontal") < 0) state = AnimState.lookRight; 
		else if(Input.GetAxis("Horizontal") > 0) state = AnimState.lookLeft;
		else if(!IsGrounded()) 
			if(rigidbody.velocity.y < 0) state = AnimState.falling;
		
	}
	
	public virtual bool IsGrounded () {
		
		return Physics.Raycast (transform.position,-Vector3.up, distToGround);
	}
	
	public virtual void SetState (AnimState newState) {
		 state = newState;	
	}
	

    void SwitchStates () {
		
		
		// This is the angle between the current forward and the start forward. Walk only moves and
		// swaps the face texture once it passes 70 degrees, so the body turns toward the side
		// before it walks.
		float dirAngle = Vector3.Angle(transform.TransformDirection(Vector3.forward), forwardDirection);
		
		switch(state) {
		    case AnimState.lookRight:
				Walk("right", dirAngle > 70);
				break;
		    case AnimState.lookLeft:
				Walk("left", dirAngle > 70);
				break;
		    case AnimState.lookFront:
				DoIdle();
				break;
		    case AnimState.dragged:
				rot = Quaternion.LookRotation(forwardDirection);
				
				animation.CrossFade("hang");
				headPlane.Find("Plane").renderer.material.mainTexture = faceExpressions[2];
				break;
			case AnimState.falling:
				DoFall();
				break;
			case AnimState.landing:
				// A new DoLand coroutine starts on every frame spent in landing, until one of them
				// changes the state after its half-second wait.
				StartCoroutine(DoLand());
				break;
		}
		// Each frame moves the rotation a fraction of 15 × deltaTime toward rot; at 60 fps that is
		// a quarter of the remaining angle.
		transform.rotation = Quaternion.Slerp(transform.rotation, rot, Time.deltaTime * 15);
		
    	
    }
	IEnumerator DoLand () {
		yield return new WaitForSeconds(0.5f);
		
		
		// When grounded and more than 0.5 units from the start, the character walks back, with the
		// side chosen by comparing x with the start; otherwise it faces front.
		if(transform.position.x < initPos.x) {
			if (DistanceToInitialPosition() > 0.5f && IsGrounded()) state = AnimState.lookRight;
			else state = AnimState.lookFront;
		} else {
			if (DistanceToInitialPosition() > 0.5f && IsGrounded()) state = AnimState.lookLeft;
			else state = AnimState.lookFront;
		}
		
	}
	
	void DoFall () {
		animation.CrossFade("fall");
		
		if( IsGrounded()) {
			animation.CrossFade("landEdited");
			state = AnimState.landing;
		}
		
		
		
	}
	
	void DoIdle () {
		animation.CrossFade("idle");
		rot = Quaternion.LookRotation(forwardDirection);
		ChangeFaceTexture();
	}
	
	void ChangeFaceTexture () {

		// The next change is due 2 seconds of game time after this one, so the face changes every
		// 2 seconds while idle, even after time spent in other states.
		if(Time.time >= timerChange) {
		// Cycles through faceExpressions and wraps around; starting at 0, with three textures the
		// shown indices run 1, 2, 0, 1.
		if(currentTexture >= faceExpressions.Length -1) currentTexture = 0;
		else currentTexture++;
		headPlane.Find("Plane").renderer.material.mainTexture = faceExpressions[currentTexture];
		// Time.time is truncated before two is added, so a change at 5.7 seconds schedules the
		// next one at 7.0, only 1.3 seconds later.
		timerChange = (int)Time.time + 2;
		
		} else {
			timerCount++;
		}
		
	}
	
	float DistanceToInitialPosition () {
		return Vector3.Distance (transform.position, initPos);
	}
	
	void Walk (string dir, bool textureCondition) {
	Vector3 direction = new Vector3();
	Vector3 rotDirection = new Vector3();
	Texture2D tex = null;
		
		switch (dir) {
			case "right": // Moving to the right
				direction = rightDirection;
				rotDirection = Vector3.right;
				tex = sideTextureRight;
				
				// Within 0.1 units of the start the x is snapped to the start's and walking stops.
				if(DistanceToInitialPosition() < 0.1f) {
					Vector3 pos = transform.position;
					pos.x = initPos.x;
					transform.position = pos;
					state = AnimState.lookFront;
				}
			break;
		
			case "left": // Moving to the left
				direction = -rightDirection;
				rotDirection = -Vector3.right;
				tex = sideTextureLeft;
				if(DistanceToInitialPosition() < 0.1f) {
					Vector3 pos = transform.position;
					pos.x = initPos.x;
					transform.position = pos;
					state = AnimState.lookFront;
				}
				
			break;
			case "forwards":
				direction = forwardDirection;
				rotDirection = Vector3.forward;
				tex = sideTextureRight;
			break;
			case "backwards":
				direction = -forwardDirection;
				rotDirection = -Vector3.forward;
				tex = sideTextureRight;
			break;
		}
	
		animation.CrossFade("walk");
		rot = Quaternion.LookRotation(direction);
		// Change the direction when the rotation is complete
		if (textureCondition)  {
			headPlane.Find("Plane").renderer.material.mainTexture = tex;
			// InverseTransformDirection turns the world axis into local space for Translate, so
			// the character moves along the world axis at 2 units per second whatever its
			// rotation.
			transform.Translate(transform.InverseTransformDirection(rotDirection) * Time.deltaTime * 2);
		}
			
		
		
	}
	
	
    public virtual void OnGUI () {
	}
}
