/*
 * When any trigger enters this collider, it sends PlayAudioClip with "footStep" to this object and
 * its parents.
 */
using System;
using UnityEngine;

[Serializable]
public class FootCollider : MonoBehaviour
{
	public FootCollider()
	{
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		gameObject.SendMessageUpwards("PlayAudioClip", "footStep");
	}
}
