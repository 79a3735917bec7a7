/*
 * Shake is a coroutine that jitters the transform around its starting position once per frame for
 * timeShake seconds, then puts it back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CameraShake : MonoBehaviour
{
	public float timeShake;
	public Vector3 shakeRange;
	
	public CameraShake () {
		timeShake = .25f;
		shakeRange = new Vector3 (.1f, .1f, 0f);
	}
	
	public virtual IEnumerator Shake () {
		var 	stopTime = Time.time + timeShake;
		var 	initPos = transform.position;
		
		// Each axis gets an independent random offset within plus or minus its shakeRange
		// component. The default z range of 0 leaves depth unchanged.
		while (Time.time < stopTime) {
			transform.position = new Vector3(initPos.x + UnityEngine.Random.Range(-shakeRange.x, shakeRange.x), transform.position.y, transform.position.z);
			transform.position = new Vector3(transform.position.x, initPos.y + UnityEngine.Random.Range(-shakeRange.y, shakeRange.y), transform.position.z);
			transform.position = new Vector3(transform.position.x, transform.position.y, initPos.z + UnityEngine.Random.Range(-shakeRange.z, shakeRange.z));
			yield return null;
		}
		
		// Restoring initPos removes the last frame's random offset.
		transform.position = initPos;
	}
		
	public virtual void Main () {
	}
	
}
