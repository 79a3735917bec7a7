using System;
using UnityEngine;
using Boo.Lang.Runtime;

//Displays the accelerometer on the screen.
[Serializable]
	public class DisplayAccelerometer : MonoBehaviour
	{
		public void Start ()
		{
			
		}
		
		public void OnGUI ()
		{
			// Draws a 100 by 100 box centred horizontally at the top edge.
			GUI.Box (new Rect((Screen.width/2)-50, 0, 100, 100), Input.acceleration + "");
		}
	}
