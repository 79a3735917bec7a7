/*
 * Controls the mouth's food particle system. Start caches it and stops it, and the two public
 * methods start and stop it on request.
 */
using System;
using UnityEngine;

[Serializable]
public class MouthController : MonoBehaviour
{
	public Transform foodPart;
	private ParticleSystem foodPartComp;

	public MouthController()
	{
	}

	public virtual void Start()
	{
		// Start must run before StartFoodParticles or StopFoodParticles, both of which use this
		// cached component.
		foodPartComp = (ParticleSystem)foodPart.GetComponent(typeof(ParticleSystem));
		foodPartComp.Stop();
	}

	public virtual void StartFoodParticles()
	{
		foodPartComp.Play();
	}

	public virtual void StopFoodParticles()
	{
		foodPartComp.Stop();
	}

	public virtual void Update()
	{
	}
}
