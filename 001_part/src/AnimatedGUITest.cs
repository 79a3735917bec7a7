/*
 * Drives one custom-skinned button from fields that legacy Animation clips change. Start centres
 * it horizontally above the screen's top edge, waits one second and plays the intro clip. Clicking
 * the button plays the exit clip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AnimatedGUITest : MonoBehaviour
{
	public GUISkin customSkin;
	public float posX;
	public float posY;
	public float buttonScale;
	public float offset;
	public int selectionGridInt;
	public string[] selectionStrings;
	
	public AnimatedGUITest () {
		buttonScale = 1f;
		offset = 1f;
		selectionStrings = new string[]{
			"Grid 1",
			"Grid 2",
			"Grid 3",
			"Grid 4"
		};
	}
	
	public virtual IEnumerator Start () {
		posX = Screen.width * .5f - 50;
		posY = -50;
		yield return new WaitForSeconds(1);
		animation.Play("button_in_curve");
	}
	
	public virtual void Update () {
	}
	
	public virtual void OnGUI () {
		GUI.skin = customSkin;
		float scaledWidth = 100 * buttonScale;
		float scaledHeight = 50 * buttonScale;
		// Keeps the scaled button centred on the unscaled 100x50 rect. For example, at buttonScale
		// 1.5 the size is 150x75, so the rect shifts left 25 and up 12.5.
		float offsetScaledW = (scaledWidth - 100) * .5f;
		float offsetScaledH = (scaledHeight - 50) * .5f;
		if (GUI.Button(new Rect(posX - offsetScaledW, posY - offsetScaledH, scaledWidth, scaledHeight), "", "animatedButton")) animation.Play("button_out_scale");
	}
	
	public virtual void Main () {
	}
}
