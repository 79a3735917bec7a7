/*
 * Lets the mouse act on the character. Pressing on it starts a coroutine that moves it with the
 * pointer while the left button is held, tilts it with horizontal mouse motion, sets
 * CharacterControl to dragged, and on release throws it with a velocity taken from the last
 * frame's movement. Update tracks mouse x movement for that tilt and, while the button is down,
 * raycasts to show status messages through Model according to the collider name.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class CharacterInteraction : MonoBehaviour {
   
	private float initPosY;
	private CharacterControl charControl;
	private Model charModel;
	private Vector3 dragDelta;
	private float lastMouseX;
	private float rotX;
	public float mouseXOffset = 0;
	
	public CharacterInteraction () {
		dragDelta = Vector3.zero;
	}
	
	public virtual void Start() {
		charControl = (CharacterControl) GetComponent(typeof(CharacterControl));
		charModel = (Model) GetComponent(typeof(Model));
		initPosY = transform.position.y;
	}

	
	public virtual void OnMouseUp () {
		rotX = 0;
	}
	public virtual IEnumerator OnMouseDown () {
        //save its position
        Vector3 screenSpace = Camera.main.WorldToScreenPoint(transform.position);
        // Keeps the gap between the pointer's world point and the pivot so the character doesn't
        // jump to the cursor; the z from screenSpace holds the depth constant.
        Vector3 offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));
 		
        while(Input.GetMouseButton(0))
        {
            Vector3 curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z);
            //covert into world position
            Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenSpace) + offset;
            
			rigidbody.isKinematic=true;

					
			// Below the start height the drag is clamped to that height and isDragged is not set;
			// only a position more than 0.5 units above it enters the dragged state.
			if(curPosition.y < initPosY) {
				curPosition.y = initPosY;
				dragDelta = transform.position - curPosition;
				transform.position = curPosition;
			} else {	
				if(curPosition.y > initPosY + 0.5f) charControl.SetState(AnimState.dragged);
				charControl.isDragged=true;
				
				dragDelta = transform.position - curPosition;
				transform.position = curPosition;				
				rotX = Mathf.Lerp(rotX, mouseXOffset * 3, Time.deltaTime * 10);
				Vector3 currentRot = transform.rotation.eulerAngles;
			transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(currentRot.x, currentRot.y, rotX), Time.deltaTime * 5);	
				
			}
						
            yield return null;
        }
		charControl.isDragged=false;
		rigidbody.isKinematic=false;
		// dragDelta is the previous position minus the new one, so this velocity is 20 times the
		// last frame's movement: moving 0.1 units right in the final frame releases at 2 units per
		// second to the right.
		rigidbody.velocity = dragDelta * -20.0f;
	}
	
	public virtual void Update()
	{
		// This is the mouse x movement in pixels since the previous frame, which the drag tilt
		// reads.
		mouseXOffset = Input.mousePosition.x -lastMouseX;
		lastMouseX = Input.mousePosition.x;
		
		
		if (Input.GetMouseButton(0)) 
	    {
       		Camera cam = Camera.main;
	        Ray ray = cam.ScreenPointToRay (Input.mousePosition);
		    RaycastHit hit = new RaycastHit();
		    
		    if (Physics.Raycast (ray,out hit, 100))
	        {
				 Debug.DrawLine(cam.transform.position, hit.point, Color.red);
	             string name = hit.collider.gameObject.name;
				    if(name == "HandColliderRight") {
						charModel.SetStatusMessage("High Five!!");
					} else if(name == "HandColliderLeft") {	
						charModel.SetStatusMessage("High Five with the left hand!!");
					} else if(name == "HeadCollider") {
						if(charControl.IsGrounded())
							charModel.SetStatusMessage("Ouchh, that hurts!");
						else
							charModel.SetStatusMessage("What's going on???");
					} else if(name == "Garsadex" && !charControl.IsGrounded()) {
						charModel.SetStatusMessage("What's going on???");
					}
				}
			}
			
	}
	
	public virtual void OnCollisionEnter (Collision collision) {
		// Any contact freezes physics, and the body stays kinematic until a drag ends.
		rigidbody.isKinematic = true;
		
	}
}
