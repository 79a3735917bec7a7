/*
 * Drives a radial timer by setting the material's "_Cutoff" from the fraction of time that has
 * passed, and shows or hides a group of renderers around it. AutoUpdateTimer restarts a coroutine
 * that polls Time.time every 0.25 s against the given start and end times.
 */
using UnityEngine;
using System.Collections;

public class CircularTimerControl : MonoBehaviour 
{
	public bool hideOnTimerComplete = false;
	public Renderer[] objectRenderers;
	
	public void Start() 
	{
		UpdateTimer(0);
	}
	
	public void UpdateTimer(float timerPercentage) 
	{
		// Uses this object's own renderer, which is separate from objectRenderers. A fraction of 0
		// gives cutoff 1, and 0.25 gives 0.75.
		renderer.material.SetFloat("_Cutoff", 1 - timerPercentage);
	}

	public void AutoUpdateTimer(float startTime, float endTime)
	{
		StopAllCoroutines();
		StartCoroutine(AutoUpdateTimerCoroutine(startTime, endTime));
	}
	
	public IEnumerator AutoUpdateTimerCoroutine(float startTime, float endTime) 
	{
		EnableRenderers();
		UpdateTimer(0);
		bool timerComplete = false;
		
		yield return new WaitForSeconds(0.1f);
		
		while (!timerComplete)
		{
			float currentTime = Time.time;
			float elapsedTime = currentTime - startTime;
			float totalTime = endTime - startTime;
			// Example: start 10, end 20, Time.time 15 gives 5/10 = 0.5, so the cutoff is 0.5.
			float timerPercentage = elapsedTime/totalTime;
			
			// The negated test also catches NaN and infinity when start equals end. The finished
			// timer is parked at 0.92 rather than full.
			if (!(timerPercentage < 1)) 
			{
				timerPercentage = 0.92f;
				timerComplete = true;
			}
			
			UpdateTimer(timerPercentage);
			
			yield return new WaitForSeconds(0.25f);
		}
		
		if (hideOnTimerComplete) DisableRenderers();
	}
		
	public void EnableRenderers()
	{
		foreach (Renderer r in objectRenderers) r.enabled = true;
	}
	
	public void DisableRenderers()
	{
		// Also halts any running timer coroutine, so it cannot keep updating the cutoff.
		StopAllCoroutines();
		foreach (Renderer r in objectRenderers) r.enabled = false;
	}
	
	public void StopCoroutines()
	{
		StopAllCoroutines();
	}
}
