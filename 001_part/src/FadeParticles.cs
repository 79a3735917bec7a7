/*
 * Pressing B lowers the alpha of the material's _TintColor from 1 by 0.1 every tenth of a second
 * while it stays above zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FadeParticles : MonoBehaviour
{
	private float alpha;
	
	public FadeParticles () {
		alpha = 1;
	}
	
	public virtual void Start () {
	}
	
	public virtual void Update () {
		if (Input.GetKeyDown("b")) StartCoroutine("FadeParticleAlpha");
	}
	
	/// <summary>
	/// alpha is a field that nothing resets, so once a fade has finished, later presses change
	/// nothing.
	/// </summary>
	public virtual IEnumerator FadeParticleAlpha () {
		while (alpha > 0) {
			Color currentColor;
			Debug.Log(alpha);
			currentColor = renderer.material.GetColor("_TintColor");
			currentColor.a = alpha;
			renderer.material.SetColor("_TintColor", currentColor);
			alpha -= .1f;
			yield return new WaitForSeconds(.1f);
		}
	}
	
	public virtual void Main () {
	}
	
}
