/*
 * Stacks the parts of a task message from top to bottom and sets how far the scroller may scroll.
 * It fills the requirements list first and waits a frame. Each block is then placed below the one
 * above, by that block's line count or by the requirements' length. A white cover is removed once
 * the layout is done.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Runtime.CompilerServices;

using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class TaskMessageLayout : MonoBehaviour
{
	[NonSerialized()]
	public static TaskMessageLayout inst;
	public ScrollGUIElements itemScroller;
	public GameObject sender;
	public GameObject textBody;
	public GameObject requirements;
	public GameObject currencyDisplay;
	public GameObject goButton;
	public PhoneTaskRequirementsDisplay phoneTaskRequirementsDisplay;
	public GameObject whiteCover;
	public virtual  void Awake( )
	{
		inst = this;
	}
	public virtual  IEnumerator SetupTaskDisplay( string rawObjectivesString )
	{
		phoneTaskRequirementsDisplay.DisplayRequirements(rawObjectivesString);
		yield return null;
		SpriteText locationText = sender.GetComponent("SpriteText") as SpriteText;
		int locationTextNumLines = locationText.GetNumberOfLines();
		// Text height is line count times scaled character size. With the sender at 0, two lines,
		// scale 1 and size 0.5, this gives -1, so the body goes to -1.1.
		float locationTextHeight = sender.transform.localPosition.y - locationTextNumLines * (locationText.gameObject.transform.localScale.y * locationText.characterSize);
		float bodyYPos = sender.transform.localPosition.y + locationTextHeight - 0.1f;
		Vector3 bodyPosition = textBody.transform.localPosition;
		bodyPosition.y = bodyYPos;
		textBody.transform.localPosition = bodyPosition;
		SpriteText bodyText = textBody.GetComponent("SpriteText") as SpriteText;
		int bodyTextNumLines = bodyText.GetNumberOfLines();
		// This uses the sender's y, not the body's, and a 1.175 factor on the character size for
		// the body's line spacing.
		float bodyTextHeight = sender.transform.localPosition.y - bodyTextNumLines * (bodyText.gameObject.transform.localScale.y * (bodyText.characterSize * 1.175f));
		float objectiveYPos = textBody.transform.localPosition.y + bodyTextHeight - 0.1f;
		Vector3 requirementsPosition = requirements.transform.localPosition;
		requirementsPosition.y = objectiveYPos;
		requirements.transform.localPosition = requirementsPosition;
		// The currency row goes below the requirements by their length, raised by 0.15.
		float reqsYPos = requirements.transform.localPosition.y - phoneTaskRequirementsDisplay.GetReqsWorldLength() + 0.15f;
		Vector3 currencyPosition = currencyDisplay.transform.localPosition;
		currencyPosition.y = reqsYPos;
		currencyDisplay.transform.localPosition = currencyPosition;
		// The go button sits a fixed 0.74 below the currency row.
		float goButtonYPos = currencyDisplay.transform.localPosition.y - 0.74f;
		Vector3 goButtonPosition = goButton.transform.localPosition;
		goButtonPosition.y = goButtonYPos;
		goButton.transform.localPosition = goButtonPosition;
		itemScroller.RunSetup();
		float endLimit;
		// A hidden go button is left out, so the scroll end is taken from the currency row.
		if ( goButton.active )
		{
			endLimit = goButton.transform.localPosition.y + 1.35f;
		}
		else
		{
			endLimit = currencyDisplay.transform.localPosition.y + 1.35f;
		}
		// Keeps the end limit at 0 or below: a button at y -8 gives -6.65, while a result above 0
		// is clamped to 0.
		if ( !(endLimit <= 0) )
		{
			endLimit = 0;
		}
		itemScroller.ManuallySetEndLimit(endLimit);
		StartScroller();
		yield return null;
		// The cover is removed one frame after the scroller starts, once the blocks are in place.
		whiteCover.active = false;
	}
	public virtual  void ResetScroller( )
	{
		itemScroller.SnapToElement(0);
		itemScroller.StopScroller();
	}
	public virtual  void StartScroller( )
	{
		itemScroller.StartScroller();
	}
	public virtual  void Main( )
	{}
}
