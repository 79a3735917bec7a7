/*
 * Plays and stops two effects chosen by integer code: 1 shows the shock object for one run of its
 * animation, and 2 runs the sweat particle system. Any other code does nothing. Start hides the
 * shock object, and it is shown only while its animation plays.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class ParticleManager : MonoBehaviour
{
	public Transform shockEffect;
	public Transform sweatEffect;
	private ParticleSystem sweatPartComp;

	public ParticleManager()
	{
	}

	public virtual void Start()
	{
		shockEffect.gameObject.SetActiveRecursively(false);
		sweatPartComp = (ParticleSystem)sweatEffect.GetComponent(typeof(ParticleSystem));
	}

	public virtual void Update()
	{
	}

	public virtual void PlayEffect(int effect)
	{
		if (effect == 1)
		{
			// Started by name so that StopEffect can stop it by that name.
			StartCoroutine("PlayShockAnimation");
		}
		else if (effect == 2)
		{
			sweatPartComp.Play();
		}
	}

	public virtual void StopEffect(int effect)
	{
		if (effect == 1)
		{
			// Stopping the coroutine early also hides the shock, as its end would.
			StopCoroutine("PlayShockAnimation");
			shockEffect.animation.Stop();
			shockEffect.gameObject.SetActiveRecursively(false);
		}
		else if (effect == 2)
		{
			sweatPartComp.Stop();
		}
	}

	private IEnumerator PlayShockAnimation()
	{
		shockEffect.gameObject.SetActiveRecursively(true);
		shockEffect.animation.Play();
		// Waits for one clip length, then stops the animation and hides the shock again.
		yield return new WaitForSeconds(shockEffect.animation.clip.length);
		shockEffect.animation.Stop();
		shockEffect.gameObject.SetActiveRecursively(false);
	}
}
