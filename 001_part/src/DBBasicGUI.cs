/*
 * Draws an immediate-mode menu with one button per listed GameObject. Pressing a button sends that
 * object StartDisplay and swaps the menu for a single turn-off button. That button sends
 * StopDisplay to every listed object and brings the menu back.
 */
using UnityEngine;
[System.Serializable]
public class DBBasicGUI : MonoBehaviour
{
	//============
	// Use this class to run different database commands
	//============
	public bool display;
	public GameObject[] guiObjects;
	private bool displayingObject;
	private Vector2 scrollPosition;

	//============
	public virtual  void  Start (){
		scrollPosition = new Vector2 ();
	}
	
	//============
	public virtual  void  OnGUI (){
		// Nothing is drawn while display is false.
		if (display)
		{
			if (!displayingObject)
			{
				GUI.Box(new Rect(25,25,Screen.width-50,Screen.height-50),"");
				GUILayout.BeginArea(new Rect(50,50,Screen.width-100,Screen.height-100));
				for(int i=0; i<(guiObjects).Length; i++)
				{
					if (GUILayout.Button("Display : "+(guiObjects[i]).name))
					{
						TurnOnGUIObject(i);
					}
					GUILayout.Label("");
				}
				GUILayout.EndArea();
			}
			else
			{
				// A fixed 200 by 75 button in the bottom-right corner.
				if (GUI.Button(new Rect(Screen.width-200,Screen.height-75,200,75),"Turn off gui object"))
				{
					TurnOffGUIObjects();
				}
			}
		}
	}

	//============
	public virtual  void  TurnOnGUIObject ( int n  ){
		// DontRequireReceiver lets an object without a StartDisplay method be listed without
		// raising an error.
		displayingObject = true;
		(guiObjects[n]).SendMessage("StartDisplay",SendMessageOptions.DontRequireReceiver);
	}
	
	//============
	public virtual  void  TurnOffGUIObjects (){
		// Sends StopDisplay to every object, not only the one that was turned on.
		foreach (var guiObject in guiObjects)
		{
			guiObject.SendMessage("StopDisplay",SendMessageOptions.DontRequireReceiver);
		}
		displayingObject = false;
	}
	
	
}
