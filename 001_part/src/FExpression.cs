/*
 * Pairs an expression name with a face texture, a sound, and a flag that makes applying it play
 * the head scale animation.
 */
using System;
using UnityEngine;

[Serializable]
public class FExpression
{
	public string name;
	public Texture2D texture;
	public AudioClip sound;
	public bool animateScale;

	public FExpression(string name, Texture2D tex, AudioClip sound, bool animateScale)
	{
		this.name = name;
		texture = tex;
		this.sound = sound;
		this.animateScale = animateScale;
	}
}
