using UnityEngine;
using System.Collections;
using System;

[System.Serializable]             									// so that it can be seen inside the editor

public class TimeDisplay : MonoBehaviour 
{
	// 'static' used below is a type of a 'global' variable, it's the same across the entire game (only one instance)
	// assigned in Awake, so that from another script we can write: TimeDisplay.inst.FunctionName();
		
	 [System.NonSerialized]
    public static TimeDisplay inst;										// allows us to call this script(global variable) from another script as described above...									


	public virtual void Awake()										// assign the reference to the script we want to call from otherwhere
	{
		inst = this;
	}
	
		
	
 	 /// <summary>
 	 /// Must be run through StartCoroutine. It keeps going until timeText's GameObject is inactive,
 	 /// which is checked once a second.
 	 /// </summary>
 	 public virtual IEnumerator StartUpdatingTimeDisplay (SpriteText timeText) 		// call a loop to go on refreshing the time...
      {
		
		GameObject timeTextObject = timeText.gameObject;	
		while((timeTextObject).active)														// loooooooooooooooop
		{
			DateTime time = DateTime.Now; 													// grab the device's local time
      		
			int hours = time.Hour;															// the time can be split into hours, minutes and seconds...
			int minutes = time.Minute;
			
			// Pads minutes only: 9:05, not 9:5. Hours come from DateTime.Hour as 0–23 and stay
			// unpadded.
			if(minutes < 10)																// if minutes are less than 10, then concatenate (join) with an extra '0' in front of it
				timeText.Text = hours + ":0" + minutes; 	 
			
			else																			// just join the hours and minutes together and display
				timeText.Text = hours + ":" + minutes; 
				
		// Because it polls every second, a minute change shows up at most one second late.
		yield return new WaitForSeconds(1);													// fetch the new time after a second, otherwise seconds never make the display change...
		}
   }
}															// end of class
