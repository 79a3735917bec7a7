using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Plays the game's one-off sounds while the sound setting is on. The setting is kept in
/// PlayerPrefs ("AudioOn"), and sound is on until the player turns it off; the whole game's sound
/// follows it through AudioListener.volume.
/// </summary>
[System.Serializable]
public class AudioHandler : MonoBehaviour
{
	[System.NonSerialized]
	public static AudioHandler inst;

	private bool audioOn;
	// Sources added to this object; a sound takes one that has finished, so sounds can overlap.
	private List<AudioSource> sources = new List<AudioSource>();

	public virtual void Awake()
	{
		inst = this;
		audioOn = PlayerPrefs.GetInt("AudioOn", 1) == 1;
		AudioListener.volume = audioOn ? 1 : 0;
	}

	public virtual void PlayAudio(AudioClip clip, float volume)
	{
		if (!audioOn)
			return;
		AudioSource source = sources.Find(s => !s.isPlaying);
		if (source == null)
		{
			source = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
			sources.Add(source);
		}
		source.clip = clip;
		source.volume = volume;
		source.Play();
	}

	public virtual void ToggleAudio()
	{
		audioOn = !audioOn;
		PlayerPrefs.SetInt("AudioOn", audioOn ? 1 : 0);
		AudioListener.volume = audioOn ? 1 : 0;
	}

	public virtual bool GetAudioOn()
	{
		return audioOn;
	}
}
