/*
 * Draws a loading texture over the whole screen while a flag is set. Display and StopDisplay
 * switch the flag, and displayAtStart sets it in Awake; inst holds the latest instance.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
	public class LoadingScreen : MonoBehaviour
	{
		[NonSerialized]
		public static LoadingScreen inst;
		public Texture2D loadingTexture;
		public bool displayAtStart;
		bool display;
		
		public void Awake ()
		{
			inst = this;
			if(displayAtStart) display = true;
		}
		
		public void Display()
		{
			display = true;
		}
		
		public void StopDisplay()
		{
			display = false;
		}
		
		public void OnGUI ()
		{
			if(display)
				GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), loadingTexture);
		}
	}
