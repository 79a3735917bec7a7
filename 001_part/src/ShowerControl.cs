using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// The shower set's water, which EnvControl turns on and off by message as the shower comes down
/// and goes up.
/// </summary>
[System.Serializable]
public class ShowerControl : MonoBehaviour
{
	public ParticleSystem[] waterParticles = new ParticleSystem[0];

	public virtual void StartShower()
	{
		for (int i = 0; i < waterParticles.Length; i++)
			waterParticles[i].Play();
	}

	public virtual void StopShower()
	{
		for (int i = 0; i < waterParticles.Length; i++)
			waterParticles[i].Stop();
	}
}
