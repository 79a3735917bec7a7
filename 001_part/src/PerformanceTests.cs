/*
 * Draws IMGUI debug buttons: one per item toggling that object and its children active, plus
 * top-right buttons switching the main GUI and the camera cached in Start.
 */
using UnityEngine;

[System.Serializable]
public class PerformanceTests : MonoBehaviour
{
	public GameObject[] items;
	private Camera mainCamera;
	private bool guiToggle;
	
	public void Start()
	{
		mainCamera=Camera.main;
	}
	
	public void OnGUI()
	{
		for (int i=0;i<items.Length;++i)
		{
			if (GUI.Button(new Rect(0, i*75, 100, 75),items[i].name))
			{
	 			if (items[i].active)items[i].SetActiveRecursively(false);
	 			else items[i].SetActiveRecursively(true);
	 		}
	 	}
	 	
	 	if (GUI.Button(new Rect(Screen.width-100, 0, 100, 75),"Toggle GUI"))
		{
			// guiToggle starts false, so the first press shows the main GUI.
			if (guiToggle)MainGUINavigation.inst.InstantHideMainGUI();
			else MainGUINavigation.inst.InstantShowMainGUI();
			guiToggle=!guiToggle;
		}
		if (GUI.Button(new Rect(Screen.width-100, 75, 100, 75),"Disable Camera"))
		{
			mainCamera.enabled=!mainCamera.enabled;
		}
	}
}//end class
