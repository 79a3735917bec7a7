using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
	public class ScaleUpDown : MonoBehaviour
	{
		public bool scaling;
		public PlayModes playMode;
		
		public bool atStart;
		private Vector3 currentScale;
		private Vector3 currentScaleDifference;
		public Vector3 activeScale;
		public float scaleTime;
		float scaleTimer; //the timer variable to be lerped for scaling timing.
		float scaleSpeed;
		Vector3 originalScale;
		Vector3 startScale;
		Vector3 targetScale;
		int scaleIteration; //This variable keeps track of whether scaling has iterated or not
		Vector3 elasticTargetScale;
		public Vector3 elasticScale;
		public bool disabled;
		
		public ScaleUpDown()
		{
			playMode = PlayModes.once;
			activeScale = new Vector3(1.25f,1.25f,1.25f);
			scaleTime = 0.1f;
			elasticScale = new Vector3(1.2f,1.2f,1.2f); //This is the scale that the ScaleUpDown will do before coming back in to elasticity
		}
		
		public void Awake ()
		{
			InitialSetup();
		}
		
		/// <summary>
		/// activeScale is multiplied by the current scale, so calling this twice compounds it; 1.25
		/// on a scale of 2 gives 2.5.
		/// </summary>
		public void InitialSetup()
		{
			originalScale = transform.localScale;
			currentScale = originalScale;
			
			//Adjust the active scale based on the current scale before the Start function.
			activeScale.x = (activeScale.x * transform.localScale.x);
			activeScale.y = (activeScale.y * transform.localScale.y);
			activeScale.z = (activeScale.z * transform.localScale.z);
			
			if(atStart)
				ScaleFromOriginal();
			SetScaleTime(scaleTime);
		}
		
		//The time it takes to complete one scale up and one scale back DOWN!
		public void SetScaleTime(float f)
		{
			// f must be non-zero; 0.1 gives speed 10.
			scaleSpeed = 1/f;
		}
		
		//This function is not recommended as it is easier to set the time in terms of the actual time required to scale.
		public void SetScaleSpeed(float f)
		{
			scaleSpeed = f;
		}
		
		public void ResampleOriginalScale()
		{
			originalScale = transform.localScale;
			currentScale = originalScale;
		}
		
		public void SetOriginalScale(Vector3 v)
		{
			originalScale = v;
		}
		
		public void Update ()
		{
			if(scaling)
			{
				scaleTimer += TimescaleIndependent.inst.deltaTime*scaleSpeed;
				currentScale = Vector3.Lerp(startScale, targetScale, scaleTimer);
				// Offset from the original scale, read by other scripts through
				// GetCurrentScaleDifference.
				currentScaleDifference = (currentScale - originalScale);
				transform.localScale = currentScale;
				if(scaleTimer > 1)
				{
					// Snaps to the exact target, since the timer passes 1 and Loop compares scales
					// exactly.
					transform.localScale = targetScale;
					scaleTimer = 0;
					scaling = false;
					
					if(playMode == PlayModes.loop) Loop();
					else if(playMode == PlayModes.pingPong) 
					{
						scaleIteration ++;
						// Ping-pong runs two legs, out and back, then stops.
						if(scaleIteration < 2) Loop();
						else scaleIteration = 0;
					}
					else if(playMode == PlayModes.elastic) 
					{
						scaleIteration ++;
						// Elastic second leg settles back from the overshoot to the active or
						// original scale at double speed.
						if(scaleIteration == 1)
						{
							scaleTimer = 0;
							startScale = transform.localScale;
							//If the scale needs to go down then scale down else scale up
							if(activeScale.x >= originalScale.x) targetScale = activeScale;
							else targetScale = originalScale;
							// Doubling the speed halves the settle leg; scale time 0.1 becomes
							// 0.05.
							SetScaleSpeed(scaleSpeed * 2);
							scaling = true;
						}
						else 
						{
							SetScaleTime(scaleTime); //reset the scale speed to before the elastic change
							scaleIteration = 0;
						}
					}
				}
			}
		}
		
		//Moves from target scale to original scale, original scale to target scale
		public void Loop()
		{
			// Exact vector equality; it works only because a finished leg snaps to the target.
			if(transform.localScale == activeScale)
				ScaleToOriginal();
			else
				ScaleFromOriginal();
		}
		
		//Snaps the object to the target scale, scaling to the target scale is no longer opccurring
		public void SnapToTargetScale()
		{
			transform.localScale = activeScale;
			targetScale = activeScale;
			scaling = false;
			scaleTimer = 0;
			scaleIteration = 0;
		}
		
		//Snaps the object to the original scale, scaling to the original scale is no longer occurring
		public void SnapToOriginalScale()
		{
			transform.localScale = originalScale;
			targetScale = originalScale;
			scaling = false;
			scaleTimer = 0;
			scaleIteration = 0;
		}
		
		public void ScaleFromOriginal()
		{
			if(!disabled)
			{
				scaleTimer = 0;
				startScale = transform.localScale;
				targetScale = activeScale;
				
				if(playMode == PlayModes.elastic) 
				{
					if(originalScale.x < activeScale.x)
					{
						//When scaling from a smaller original scale to a larger target scale
						//Do a slight overshoot scale and then scale back to the target scale
						targetScale = Vector3.Scale(activeScale, elasticScale);
					}
					else 
					{
						// No overshoot when shrinking, so the elastic step is marked as already
						// done and the next finish ends it.
						scaleIteration = 1;
					}
				}
				
				scaling = true;
			}
		}
		
		public void ScaleToOriginal()
		{
			if(!disabled)
			{
				scaleTimer = 0;
				startScale = transform.localScale;
				targetScale = originalScale;
				
				
				if(playMode == PlayModes.elastic) 
				{
					if(activeScale.x < originalScale.x)
					{
						//do a slight overshoot scale and then scale back to the original scale
						targetScale = Vector3.Scale(targetScale, elasticScale);
					}
					else
					{
						scaleIteration = 1;
					}
				}
				
				scaling = true;
			}
		}
		
		//Will scale the object to its original scale after snapping the object to the target scale.
		public void ScaleToOriginalOverride()
		{
			if(!disabled)
			{
				// Stops any running scale before snapping so Update does not overwrite the snap.
				scaling = false;
				targetScale = activeScale;
				transform.localScale = activeScale;
				ScaleToOriginal();
			}
		}

		public void DisableScaler()
		{
			disabled = true;
		}
		
		public void EnableScaler()
		{
			disabled = false;
		}
		
		public Vector3 GetCurrentScaleDifference()
		{
			return currentScaleDifference;
		}
	}
