/*
 * Each Space press makes the bath, basin and toilet sprites visible and starts their intro clips
 * in a staggered order. The bath starts at once, the basin 0.5 s later and the toilet 0.2 s after
 * that.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BathAnimation : MonoBehaviour
{
	public Transform bathSprite;
	public Transform toiletSprite;
	public Transform basinSprite;
	
	public BathAnimation () {
	}
	
	public virtual void Update () {
		// A press during a running sequence starts a second coroutine alongside the first.
		if (Input.GetKeyDown(KeyCode.Space)) StartCoroutine(runBathAnimation());
	}
	
	public virtual IEnumerator runBathAnimation () {
		bathSprite.renderer.enabled = true;
		basinSprite.renderer.enabled = true;
		toiletSprite.renderer.enabled = true;
		bathSprite.animation.Play("bath_in");
		yield return new WaitForSeconds(.5f);
		basinSprite.animation.Play("basin_in");
		yield return new WaitForSeconds(.2f);
		toiletSprite.animation.Play("toilet_in");
	}
	
	public virtual void Main () {
	}
	
}
