using System;
using UnityEngine;
using System.Collections;


[System.Serializable]

public class ActionTimerControl : MonoBehaviour 
{
	[System.NonSerialized]
	public static ActionTimerControl inst;
	
	public GameObject actionTimer;
	public StatusBarChanger statusBarChanger;
	

	void Awake() // Store the instance reference
	{
		// The last instance to wake becomes the shared reference.
		inst = this;
	}
	
	
	
	public IEnumerator Start() // Hide the timer after the first frame
	{
		// Waiting a frame before hiding lets other scripts reach the timer objects during their
		// own start-up.
		yield return null;
		
		// Initiate components
		actionTimer.SetActiveRecursively(false);
	}
	
	
	
	// Used to show the timer and run its status bar from start to end time
	public void StartTimer(float startTime, float endTime)
	{
		if(actionTimer)
		{
			// Stopping any pending hide first means a restarted timer is not hidden by the earlier
			// run's delay.
			StopCoroutine("DelayHideTimer");
			
			actionTimer.SetActiveRecursively(true);	
			statusBarChanger.SnapStatusBarValue(0);			
						
			
			// The bar tweens from 0 to 100 over this span, e.g. start 3 and end 8 give a
			// five-second fill.
			float timeDifference = endTime - startTime;
			
			statusBarChanger.tweenTime = timeDifference;
			
			statusBarChanger.SetStatusBarValue(100);
			
			StartCoroutine("DelayHideTimer", statusBarChanger.tweenTime);
		}
	}
	
	
	
	// Used to hide the timer
	public void HideTimer()
	{
		if(actionTimer)
		{
			StopCoroutine("DelayHideTimer");
			
			actionTimer.SetActiveRecursively(false);
		}
	}
	
	
	
	public IEnumerator DelayHideTimer(float delay)
	{
		if(actionTimer)
		{
			yield return new WaitForSeconds(delay);
	
			// The bar is snapped back to empty a frame before hiding so it starts at 0 when next
			// shown.
			statusBarChanger.SnapStatusBarValue(0);
			
			yield return null;
			
			HideTimer();			
		}
	}	
}
