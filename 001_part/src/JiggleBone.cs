using UnityEngine;

/**
 * Description: Adds jiggle to ears, or other things
**/
[System.Serializable]
public class JiggleBone : MonoBehaviour
{
	
	private Transform thisParent;
	private Vector3 parentPosLastFrame = Vector3.zero;
	 
	public virtual void Awake () {
		// The object needs a parent and a Rigidbody.
		thisParent = transform.parent;
		parentPosLastFrame = thisParent.position;
	}
	public virtual void FixedUpdate () {
		// The force opposes the parent's movement since the last physics step, or since Awake on
		// the first step.
		rigidbody.AddForce((parentPosLastFrame - thisParent.position) * 200.0f);
		parentPosLastFrame = thisParent.position;
	}
}

//---------------------------------------

[ExecuteInEditMode()]
[System.Serializable]
public class LookAtPoint : MonoBehaviour {
	// the point of interest, assign this in editor
	public Vector3 lookAtPoint = Vector3.zero;
	public int hunger = 50;
	
	// Update is called once per frame
	public virtual void Update () {
		transform.LookAt(lookAtPoint);
	}
}
