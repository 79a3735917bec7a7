using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// The sounds of an item (a hat, a book): one of them, picked at random, plays when it is used.
/// </summary>
[System.Serializable]
public class AudioHolder : MonoBehaviour
{
	public AudioClip[] clips = new AudioClip[0];
	public float volume = 0.5f;

	// Null when the item has no sounds.
	public virtual AudioClip GetRandomClip()
	{
		if (clips.Length == 0)
			return null;
		return clips[UnityEngine.Random.Range(0, clips.Length)];
	}

	public virtual void PlayRandomClip()
	{
		AudioHandler.inst.PlayAudio(GetRandomClip(), volume);
	}
}
