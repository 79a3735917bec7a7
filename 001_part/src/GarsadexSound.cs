/*
 * Serializable pair of a name and an audio clip, both set by the constructor.
 */
using UnityEngine;

[System.Serializable] 
public class GarsadexSound
{
	public string name;
	public AudioClip sound;

	public GarsadexSound(string name, AudioClip sound)
	{
		this.name = name;
		this.sound = sound;
	}
}
