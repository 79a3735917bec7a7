/*
 * Plays the footstep clip on this object's audio source. The method does its work at call time and
 * returns an empty enumerator.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class FootAudioControl : MonoBehaviour
{
	public AudioClip footStepSound;

	public FootAudioControl()
	{
	}

	public virtual IEnumerator PlayFootAudioClip()
	{
		base.audio.clip = footStepSound;
		base.audio.Play();
		return UnityRuntimeServices.EmptyEnumerator;
	}
}
