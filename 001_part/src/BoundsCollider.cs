using UnityEngine;

// Place this bounding box script on groundscene, which contains
// run scene entities, and it requires scene to have a Collider.
// The collider should be big enough to enclose your run scene.

[System.Serializable]
public class BoundsCollider : MonoBehaviour {
	public Transform backPosition;
	
	/// <summary>
	/// Needs backPosition assigned and the colliding object to carry a Rigidbody, as both are read
	/// here.
	/// </summary>
	public virtual void OnCollisionEnter(Collision collision) {
		// Only x is reset to backPosition's x; y and z are kept, so the object stays at its height
		// and depth.
		float newXCoord = backPosition.position.x;
		Vector3 newVecPos = collision.transform.position;
		newVecPos.x = newXCoord;
		collision.transform.position = newVecPos;
		
		// zero its velocity, too, it will stop under its own weight
		collision.rigidbody.velocity = Vector3.zero;
	}
	
	public virtual void Main () {
	}
}
