/*
 * OneShot turns the particle emitter on for its minimum particle energy and plays any attached
 * audio. Calls made while it is still emitting do nothing.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
	public class OneShotParticles : MonoBehaviour
	{
		bool emitting;
		
		public IEnumerator OneShot ()
		{
			if(!emitting)
			{
				emitting = true;
				particleEmitter.emit = true;
				if (audio) audio.Play();
				yield return new WaitForSeconds(particleEmitter.minEnergy);
				particleEmitter.emit = false;
				emitting = false;
			}
		}
	}
