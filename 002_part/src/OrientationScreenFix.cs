using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
	public class OrientationScreenFix : MonoBehaviour
	{
		/// <summary>
		/// Only the two portrait values are changed; landscape values are left alone.
		/// </summary>
		public void Awake ()
		{
			//Screens default to portrait if the orientation value is set to landscape by apple. This function forces
			//the orientation to be landscape as it is set in the Unity Player settings.
			if(Screen.orientation == ScreenOrientation.Portrait) Screen.orientation = ScreenOrientation.LandscapeLeft;
			if(Screen.orientation == ScreenOrientation.PortraitUpsideDown) Screen.orientation = ScreenOrientation.LandscapeLeft;
		}
	}
