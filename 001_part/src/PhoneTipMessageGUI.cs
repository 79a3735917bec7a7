/*
 * Fills the view of one tip message and gives its button the message ID, so the button handler
 * knows which message it acts on.
 */
using System;
using UnityEngine;
using System.Runtime.CompilerServices;

using Boo.Lang.Runtime;

[Serializable]
public class PhoneTipMessageGUI : MonoBehaviour
{
	public SpriteText messageTitle;
	public SpriteText senderTitle;
	public SpriteText tipDescription;
	public ButtonMessageHandler buttonMessageHandler;
	public virtual  void SetupTipMessage( int mID, string taskTitleString, string title, string desc )
	{
		buttonMessageHandler.id = mID;
		messageTitle.Text = taskTitleString;
		senderTitle.Text = title;
		tipDescription.Text = desc;
	}
	public virtual  void Main( )
	{}
}
