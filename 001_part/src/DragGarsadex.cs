/*
 * While the left button is held, the first object named "Cube" under the pointer is grabbed, made
 * kinematic and kept on the mouse ray at the distance where it was first hit. Releasing the button
 * restores its physics and clears the grab, so the next press can pick an object again.
 */
using System;
using UnityEngine;

[System.Serializable]
public class DragGarsadex : MonoBehaviour {

	public Transform target;
	
	private Vector3 goAnchor;

	private GameObject go;
	private bool offsetSet=false;
	public float dist = 0;

	public virtual void Start ()
	{
		

	}
	
	public virtual void Update () {
		//física táctil

		
		
		if(Input.GetMouseButton(0))
        {
    		Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
    		RaycastHit hit = new RaycastHit();
 
    		Debug.DrawRay(mouseRay.origin, mouseRay.direction*10,Color.yellow);
			
    		if( Physics.Raycast (mouseRay, out hit, 100) && hit.transform.name == "Cube")
    		{
							
				if(!go) {
					hit.rigidbody.isKinematic=true;
					go = hit.transform.gameObject;
					dist = hit.distance; 
				} 

				Debug.DrawLine(transform.position, hit.point, Color.red);
				goAnchor = hit.point;

			} 
				
			if(go)
				go.transform.position = (transform.position + (mouseRay.direction * dist));
			
			
        } else if(go) {
 			// Releases physics and the object, so the next press picks again.
 			go.rigidbody.isKinematic=false;
			offsetSet=false;
			go = null;

		}
	
		
		
	}
	
	public virtual void OnDrawGizmos () {
		
		if(go) {
			Gizmos.color = Color.red;
			Gizmos.DrawWireSphere(go.transform.position, 0.1f);	
			Gizmos.DrawWireSphere(goAnchor, 0.2f);

		}
	}
}
