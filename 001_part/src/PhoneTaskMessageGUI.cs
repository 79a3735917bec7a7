/*
 * Fills the full view of one task message and switches its status display. SetupTaskMessage writes
 * the message ID into both reply buttons, sets the texts, selects the status child, then either
 * starts the countdown or hides the buttons. Last, it starts the layout coroutine that places the
 * blocks under the text.
 */
using System;
using UnityEngine;
using System.Runtime.CompilerServices;

using Boo.Lang.Runtime;

[Serializable]
public class PhoneTaskMessageGUI : MonoBehaviour
{
	public SpriteText messageTitle;
	public SpriteText senderTitle;
	public SpriteText briefDescription;
	public GameObject acceptTaskButton;
	public GameObject rejectTaskButton;
	public SpriteText goldText;
	public SpriteText silverText;
	public SpriteText xpText;
	public GameObject taskStatusObject;
	public TaskMessageLayout taskMessageLayout;
	private int taskTimeLeft;
	public virtual  void SetupTaskMessage( int mID, string taskTitleString, string title, string desc, TaskStatuses taskStatus, int silver, int gold, int xp, int timeLeft, string rawObjectivesString )
	{
		// Both buttons carry the message ID, so their handlers can tell which task is accepted or
		// rejected.
		ButtonMessageHandler acceptTask = acceptTaskButton.GetComponent("ButtonMessageHandler") as ButtonMessageHandler;
		acceptTask.id = mID;
		ButtonMessageHandler rejectTask = rejectTaskButton.GetComponent("ButtonMessageHandler") as ButtonMessageHandler;
		rejectTask.id = mID;
		messageTitle.Text = taskTitleString;
		senderTitle.Text = title;
		briefDescription.Text = desc;
		silverText.Text = silver + string.Empty;
		goldText.Text = gold + string.Empty;
		xpText.Text = xp + string.Empty;
		ChangeTaskStatus(taskStatus);
		// Accept and reject stay visible only while the task is in progress; in every other state
		// they are hidden.
		if ( taskStatus == TaskStatuses.inProgress )
		{
			taskStatusObject.BroadcastMessage("StartCountdown", timeLeft);
		}
		else
		{
			acceptTaskButton.SetActiveRecursively(false);
			rejectTaskButton.SetActiveRecursively(false);
		}
		// Runs on the layout object, so it keeps going even if this object is disabled.
		taskMessageLayout.StartCoroutine_Auto(taskMessageLayout.SetupTaskDisplay(rawObjectivesString));
	}
	public virtual  void ChangeTaskStatus( TaskStatuses taskStatus )
	{
		// Any running countdown is stopped first; DontRequireReceiver lets the broadcast pass when
		// no child listens.
		taskStatusObject.BroadcastMessage("StopCountdown", SendMessageOptions.DontRequireReceiver);
		GameobjectActivateDeactivate statusActivator = taskStatusObject.GetComponent(typeof(GameobjectActivateDeactivate)) as GameobjectActivateDeactivate;
		// The child shown is chosen by the status enum's integer value.
		statusActivator.ActivateGameobject((int)taskStatus);
	}
	public virtual  void Main( )
	{}
}
