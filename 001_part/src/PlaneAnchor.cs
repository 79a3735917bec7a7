using UnityEngine;

[System.Serializable]             									// so that it can be seen inside the editor
[ExecuteInEditMode]

public class PlaneAnchor : MonoBehaviour 							// a custom gui object that sticks to either of the 4 corners, added to an empty gameobject which become a parent to what ever gui object (image) we want to stick...
{

	// variables available in the inspector as public (w/o being asked or needed to be referred)

	public Alignment alignment;												// is it top left, top right, bottom left or bottom right?
	/// <summary>
	/// Starts at the enum's zero value, so the mesh is first swapped only once alignment differs
	/// from it.
	/// </summary>
	Alignment currentAlignment;												// refer to the editor's alignment and how to keep track of when it's changed intentionally?
	/// <summary>
	/// Indexed by (int)alignment, so it needs one mesh per Alignment value, in enum order.
	/// </summary>
	public Mesh[] anchorMeshes;												// to hold different meshes...

	
	public virtual void Start()
	{
		// Runs in the editor only; it switches itself off in play mode.
		if(Application.isPlaying)											// don't enable if game is playing...
			enabled = false;
	}



	public virtual void Update()
	{
		if(currentAlignment != alignment)                                   // alignment is changed, change the anchor type - align the mesh...
			ChangeAlignment();                  							// see below!	
	}
	
	
	
	public virtual void ChangeAlignment() 					// change the meshfilter's mesh to either topleft, topright, bottomleft or bottomright
	{
		currentAlignment = alignment;		 				// store the change...

		((MeshFilter)GetComponent(typeof(MeshFilter))).mesh = anchorMeshes[(int)alignment]; 	// change the mesh property...


		// The collider is optional. When present it gets the same mesh, so touch hits match what
		// is drawn.
		MeshCollider meshCollider = ((MeshCollider)GetComponent(typeof(MeshCollider)));
	
		if(meshCollider)       										// use the mesh collider possibly because button script needs to detect the point of collison to check if it really is inside the texture (uv values not within a specific range can mean it's not hit or might have to try more refinement) in the control or hit manager
			meshCollider.sharedMesh = anchorMeshes[(int)alignment]; 

	}

}												// end of class
