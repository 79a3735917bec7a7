using System;
using UnityEngine;
using Boo.Lang.Runtime;

/// <summary>
/// Slides the local position between startPos+exitPos and startPos+displayPos; displayPos and
/// exitPos are offsets, not absolute positions.
/// </summary>
[Serializable]
	public class LerpObjectPos : MonoBehaviour
	{
		public Vector3 startPos;
		public Vector3 displayPos;
		public Vector3 exitPos;
		public float lerpTime;
		float speed;
		bool lerp;
		float timer; //the timer variable to be lerped.
		Vector3 target;
		Vector3 start;
		
		public void Start ()
		{
			// lerpTime must be non-zero; with 0.5 the speed is 2, so a full slide takes half a
			// second.
			speed = 1/lerpTime;
			RecordStartPos();
		}
		
		public void RecordStartPos()
		{
			startPos = transform.localPosition;
		}
		
		public void Update ()
		{
			if(lerp)
			{
				// Uses TimescaleIndependent time so sliding continues while the game time scale is
				// changed.
				timer += TimescaleIndependent.inst.deltaTime*speed;
					
				transform.localPosition = Vector3.Lerp(start, target , timer);
				if(timer > 1)
				{
					timer = 0;
					lerp = false;
				}
			}
		}
		
		public void EnterLerp()
		{
			if(!AlreadyInPosition(startPos + displayPos))
			{
				// Reversing mid-slide mirrors progress, so after 30% of one direction the other
				// starts at 70%; the same direction again goes on from where it is.
				if(timer > 0 && target != displayPos + startPos) timer = 1 - timer;
				
				start = exitPos + startPos;
				target = displayPos + startPos;
				lerp = true;
			}
		}
		
		public void EnterLerpOverride()
		{
			SnapToExit();
			EnterLerp();
		}
		
		public void ExitLerp()
		{
			if(!AlreadyInPosition(startPos + exitPos))
			{
				if(timer > 0 && target != exitPos + startPos) timer = 1 - timer;
				
				start = displayPos + startPos;
				target = exitPos + startPos;
				lerp = true;
			}
		}
		
		//Boolean to test is object is already in the correct position so that lerp overtime doesn't need to occur.
		public bool AlreadyInPosition(Vector3 v)
		{
			return (v == transform.localPosition);
		}
		
		public void SnapToExit()
		{
			transform.localPosition = (exitPos + startPos);
		}
		
		public void SnapToDisplay()
		{
			transform.localPosition = (displayPos + startPos);
		}
		
		public bool GetLerping()
		{
			return lerp;
		}
	}
