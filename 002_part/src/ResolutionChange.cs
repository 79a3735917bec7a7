using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

/// <summary>
/// ExecuteInEditMode lets the resolution check also run in the editor.
/// </summary>
[Serializable]
[ExecuteInEditMode]
	public class ResolutionChange : MonoBehaviour
	{
		[NonSerialized]
		public static ResolutionChange inst;
		public bool changed; //public boolean to pass to other scripts to see whether the resolution has changed
		public Vector2 lastScreenResolution;
		
		public void Awake ()
		{
			CheckScreenResolution();
		}

		
		public IEnumerator Start ()
		{
			// Waits one frame so other scripts can read changed before it is cleared.
			yield return null;
			
			if(changed) changed = false;
			// In play mode the component disables itself after the first frame.
			if(Application.isPlaying) enabled = false;
		}
		
		public void CheckScreenResolution ()
		{
			//Check if the resolution has changed
			if(lastScreenResolution.x != Screen.width || lastScreenResolution.y != Screen.height)
			{
				changed = true;
				lastScreenResolution.x = Screen.width;
				lastScreenResolution.y = Screen.height;
				
				//workaround needed to initiate the aspect ratio change - the position is rounded by the engine so it doesn't
				//update the scene on screen size change.
				Vector3 pos = transform.position;
				pos.y += 0.1f;
				transform.position = pos;
			}
		}
	}
