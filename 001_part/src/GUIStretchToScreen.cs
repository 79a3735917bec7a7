using UnityEngine;

[System.Serializable]             									// so that it can be seen inside the editor
[ExecuteInEditMode]

public class GUIStretchToScreen : MonoBehaviour 					// attach it to an object that doesn't move!
{

	// variables available in the inspector as public (w/o being asked or needed to be referred)

	public bool stretchToScreen;
	public Camera cam;


	// 'private' variables (not shown in the inspector)
	private Vector2 screenDim;                      // use this to store the screen dimensions...


	/// <summary>
	/// In play mode it stretches once, and only if cam was set in the inspector. The GUICam lookup
	/// below runs in edit mode only.
	/// </summary>
	public virtual void Awake()
	{
		if(cam)
			StretchToScreen();
	}



	public virtual void Update()
	{
		if(!Application.isPlaying)
		{
			// Edit mode only: tick stretchToScreen in the inspector to run a single stretch; the
			// flag clears itself.
			if(!cam)                         						// if a camera hasn't been assigned via inspector, try to look for a 'master' gui camera	
				{
		 			if(GUICam.inst)
		 				cam = GUICam.inst.camera;
					else
						Debug.Log("No GUI Camera found!");
				}
						
			if(cam && stretchToScreen)
				{
					StretchToScreen();
					stretchToScreen = false;					// back off...
				}
				
			if(cam && ResolutionChange.inst && ResolutionChange.inst.changed)
				StretchToScreen();	
		}
	}	

	

 	public virtual void StretchToScreen() 					    // do the main stretching for the plane to perfectly fit the screen visually, but NO initial phasing like x, y going out of the bounds to the left and bottom half of the screen respectively...
 	{  
	 	// orthographicSize is half the visible height in world units, so it becomes the quad's z
	 	// scale.
	 	float d = cam.orthographicSize;                         // for b.c we need to map the plane's z or depth to be equivalent to the cameras orthograhic size, why? cz an orthographic projection has a cube shaped volume only, so, a quad directly 'in front' (without any x, y offset) should be exactly off size of the camera's size...

		Vector3 t = transform.localScale;			            // this is the dimension unit of the quad in terms of the world space units, from the projection's volume's centre, it's dimension in the x, y, z axes are mapped to the local space unit 1  
		t.z = d;										        // stretch the depth to the mapped value of camera's orthographic size...
		transform.localScale = t; 							 
	
		// The float cast avoids integer division, since 1920/1080 as ints gives 1. With size 5 at
		// 1920x1080: z = 5, x = 1.778 * 5 = 8.89.
		float q = Screen.width / (float)Screen.height * transform.localScale.z;	// stretch right away of the x and y dimensions to the screen resolution...
		Vector3 localScale = transform.localScale;					        
		localScale.x = q;                                       // stretch to the right ratio in terms of x and y axes against z...
		transform.localScale = localScale;						// scale the plane so that it fits the entire screen! 
	} 
		
	
}							   // end of class
