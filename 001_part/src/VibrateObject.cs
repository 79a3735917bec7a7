/*
 * Shakes the object around its resting local position in timed pulses: StartVibrating records that
 * position and runs ControlVibrate, which repeats a burst of Vibrate for pulseLength seconds
 * followed by a rest of equal length, totalPulses times.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class VibrateObject : MonoBehaviour {

	public Vector3 vibrateRange;
	public float vibrateFrequency;
	public int totalPulses;
	public float pulseLength;
	public bool isVibrating;
	public AudioClip vibrateAudio;
	public float audioVolume = 0.5f;
	Vector3 startPos;

	// Use this for initialization
	public virtual void  Start (){
		vibrateRange.x += 0.0000001f;
		vibrateRange.y += 0.0000001f;
		vibrateRange.z += 0.0000001f;
	}

	public virtual void  StartVibrating (){
		// The guard keeps a second run from starting, so startPos is captured only from the
		// resting position.
		if (!isVibrating) {
			isVibrating = true;
			startPos = transform.localPosition;
			StartCoroutine ("ControlVibrate");
		}
	}

	IEnumerator  ControlVibrate (){
		yield return null;
		for (int i=0; i<totalPulses; i++) {
			StartCoroutine ("Vibrate");
			yield return new WaitForSeconds (pulseLength);
			StopCoroutine ("Vibrate");
			// Stopping Vibrate leaves the object at its last random offset, so the resting
			// position is put back before the pause.
			transform.localPosition = startPos;
			yield return new WaitForSeconds (pulseLength);
		}
		isVibrating = false;
	}

	IEnumerator  Vibrate (){
		if (vibrateAudio)
			AudioHandler.inst.PlayAudio (vibrateAudio, audioVolume);

		// Each step picks a random offset on every axis within plus or minus that axis's range,
		// and holds it for vibrateFrequency seconds.
		while (true){
			float[] axisShifts = new float[3];
		
			for (int i=0; i<3; i++)
				axisShifts [i] = UnityEngine.Random.Range (-vibrateRange [i], vibrateRange [i]);
		
			Vector3 vibrateVector = new Vector3 (axisShifts [0], axisShifts [1], axisShifts [2]);
		
			transform.localPosition = vibrateVector + startPos;
		
			yield return new WaitForSeconds (vibrateFrequency);
		}
	}

	public virtual void  Reset (){
		transform.localPosition = startPos;
		StopCoroutine ("ControlVibrate");
		StopCoroutine ("Vibrate");
		isVibrating = false;
	}

	public virtual void  Main (){
	}
}
