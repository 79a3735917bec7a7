using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// A popup with a message and buttons. Display switches it on and grows it in through its scaler;
/// Hide shrinks it away and then switches it off; InstantHide switches it off at once.
/// </summary>
[System.Serializable]
public class PopupWindow : MonoBehaviour
{
	public SpriteText mainText;
	// Optional: its original scale is the shown size and its active scale the hidden one.
	public ScaleUpDown scaler;
	public ButtonUI[] buttons = new ButtonUI[0];

	public virtual void Display()
	{
		StopCoroutine("DelayHide");
		gameObject.SetActiveRecursively(true);
		for (int i = 0; i < buttons.Length; i++)
			buttons[i].EnableButton(true);
		if (scaler)
		{
			scaler.SnapToTargetScale();
			scaler.ScaleToOriginal();
		}
	}

	// A popup that is already off stays off.
	public virtual void Hide()
	{
		if (!gameObject.active)
			return;
		DisableButtons();
		if (scaler)
			scaler.ScaleFromOriginal();
		StartCoroutine("DelayHide");
	}

	private IEnumerator DelayHide()
	{
		if (scaler)
			yield return new WaitForSeconds(scaler.scaleTime);
		gameObject.SetActiveRecursively(false);
	}

	public virtual void InstantHide()
	{
		StopCoroutine("DelayHide");
		gameObject.SetActiveRecursively(false);
	}

	// Stops a second press from acting while the popup goes away.
	public virtual void DisableButtons()
	{
		for (int i = 0; i < buttons.Length; i++)
			buttons[i].EnableButton(false);
	}
}
