/*
 * Routes bar updates to the StatusBarChanger whose array index equals the StatusBars enum value.
 */
using UnityEngine;

[System.Serializable]
public class StatusBarControl : MonoBehaviour {

	[System.NonSerialized]
	public static StatusBarControl inst;
	
	void Awake () 
	{
		inst = this;
	}
	
	public StatusBarChanger[] statusBars;
	
	public void UpdateStatusBar (StatusBars barID, float value)
	{
		statusBars[(int)barID].SetStatusBarValue(value);
	}
}
