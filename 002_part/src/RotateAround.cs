using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
	public class RotateAround : MonoBehaviour
	{
		public bool atStart;
		public Vector3 axis;
		public float speed;
		public bool loop;
		public int maxLoops;
		private int currentLoops;
		
		Quaternion startRot;
		bool rotating;
		float rotateTimer; //the timer variable to be lerped for rotation timing.
		float rotateTime;
		
		public void Awake ()
		{
			// Rotation that each finished turn snaps back to, which stops drift from frame steps.
			startRot = transform.rotation;
		}
		
		public IEnumerator Start()
		{
			// Short delay before the automatic rotation starts.
			yield return new WaitForSeconds(0.1f);
			if(atStart) StartRotate();
		}

		
		public void Update ()
		{
			if(rotating) 
			{	    
				rotateTimer += TimescaleIndependent.inst.deltaTime;
			
				// Rotates around its own position, so it spins in place at speed degrees per
				// second.
				transform.RotateAround(transform.position, axis, speed * TimescaleIndependent.inst.deltaTime);
				if(rotateTimer > rotateTime)
				{
					currentLoops++;
					rotateTimer = 0;
					transform.rotation = startRot;
					// With loop on and maxLoops at zero or below, the count never equals it and
					// the rotation runs forever.
					if(!loop || currentLoops == maxLoops)rotating = false;
				}			
			}	
		}
		
		//Will rotate the object back to it's original position to start a full rotation around the axis at the set speed
		public void StartRotate()
		{
			currentLoops = 0;
			if(!rotating)
			{
				startRot = transform.rotation;
				// One turn lasts 360/speed seconds; speed 90 gives 4 seconds, and speed must be
				// non-zero.
				rotateTime = 360 / speed;
				rotateTimer = 0;
				rotating = true;
			}
		}
		
		//Will rotate the object to inAngle before performing a full rotation around the axis at the set speed
		public void StartRotateFromAngle(float inAngle)
		{
			currentLoops = 0;
			transform.rotation = startRot;
			transform.RotateAround(transform.position, axis, inAngle);
			rotateTime = 360 / speed;
			// The turn counts as begun by the seconds that inAngle takes at speed.
			rotateTimer = inAngle/speed;
			rotating = true;
			
		}
		
		public bool GetRotating()
		{
			return rotating;
		}
	}
