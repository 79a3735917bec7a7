/*
 * On Awake, sets every clip state in the attached Animation to playbackSpeed, which defaults to
 * twice normal speed.
 */
using System;
using UnityEngine;

[Serializable]
public class animateSpeed : MonoBehaviour
{
	public float playbackSpeed;
	
	public animateSpeed () {
		playbackSpeed = 2;
	}
	
	public virtual void Awake () {
		foreach (AnimationState state in animation) {
			state.speed = playbackSpeed;
		}
	}
	
	public virtual void Main () {
	}
	
}
