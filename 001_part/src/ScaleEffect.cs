using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// The bounce of a newly placed piece of furniture or decoration: from the curve's start scale it
/// overshoots to its peak halfway and settles back at the object's own scale.
/// </summary>
[System.Serializable]
public class ScaleEffect : MonoBehaviour
{
	public float duration = 0.5f;

	private AnimationCurve scaleCurve;
	private Vector3 originalScale;

	public virtual void Awake()
	{
		originalScale = transform.localScale;
	}

	// Scales are factors of the object's own scale, e.g. (0.5, 1.2): half size, then 120%, then 100%.
	public virtual void SetScaleAnimationCurve(float from, float to)
	{
		scaleCurve = new AnimationCurve();
		scaleCurve.AddKey(0, from);
		scaleCurve.AddKey(duration * 0.5f, to);
		scaleCurve.AddKey(duration, 1);
	}

	public virtual void PlayScaleUpDown()
	{
		StartCoroutine(ScaleOverTime());
	}

	private IEnumerator ScaleOverTime()
	{
		for (float t = 0; t < duration; t += Time.deltaTime)
		{
			transform.localScale = originalScale * scaleCurve.Evaluate(t);
			yield return null;
		}
		transform.localScale = originalScale;
	}
}
