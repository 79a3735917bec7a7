/*
 * Shows one phone inbox entry, either a tip or a task, and keeps its look in step with the task's
 * status. SetupPhoneMessage stores the IDs and status and picks the button materials, then hands
 * task entries to UpdateTaskMessage. UpdateTaskMessage swaps the materials, sets the status icon
 * and decides whether the countdown may run. CountdownTime polls TasksControl once a second and
 * stops when the shared timeOut flag is set. OnEnable and OnDisable restart and stop the countdown
 * as the entry is shown and hidden.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Runtime.CompilerServices;

using Boo.Lang.Runtime;

[Serializable]
public class PhoneGUIMessagePreview : MonoBehaviour
{
	public ButtonUI buttonComponent;
	public SpriteText senderText;
	public SpriteText completionTimeText;
	public Renderer taskStatusRenderer;
	public SpriteText messageText;
	/// <summary>
	/// Indexed by the integer value of MessageTypes; the task arrays below are indexed by
	/// TaskStatuses, so each array needs an entry for every value used.
	/// </summary>
	public Material[] messageMaterials;
	public Material[] messagePressedMaterials;
	public Material[] taskMessageMaterials;
	public Material[] taskMessageMaterialsPressed;
	/// <summary>
	/// Only indices 2 to 5 are read, one for each finished state in UpdateTaskMessage.
	/// </summary>
	public Material[] taskStatusMaterials;
	public int thisTaskHistoryID;
	private int thisMessageID;
	private MessageTypes thisMessageType;
	private TaskStatuses thisMessageStatus;
	/// <summary>
	/// Set once the task has no running timer; CountdownTime reads it each second and leaves its
	/// loop when it is true.
	/// </summary>
	private bool timeOut;
	public virtual  void SetupPhoneMessage( GameObject recipient, int messageID, MessageTypes messageType, int taskHistoryID, string messageTypeString, string messageTitle, string messageString, TaskStatuses taskStatus, bool read )
	{
		thisMessageID = messageID;
		thisMessageType = messageType;
		thisTaskHistoryID = taskHistoryID;
		thisMessageStatus = taskStatus;
		// A read message shows no status icon, whatever its type.
		if ( read )
		{
			taskStatusRenderer.enabled = false;
		}
		if ( messageType == MessageTypes.tip )
		{
			taskStatusRenderer.enabled = false;
			buttonComponent.gameObject.renderer.material = messageMaterials[(int)messageType];
			buttonComponent.materialStates[0] = messageMaterials[(int)messageType];
			buttonComponent.materialStates[1] = messagePressedMaterials[(int)messageType];
		}
		else
		{
			UpdateTaskMessage( taskStatus );
		}
		senderText.Text = messageTypeString;
		if ( messageType == MessageTypes.tip )
		{
			completionTimeText.Text = string.Empty;
		}
		messageText.Text = messageString;
		// Only a task still in progress gets a live timer; any other task state clears the time
		// text and blocks later countdowns.
		if ( messageType == MessageTypes.task )
		{
			if ( taskStatus == TaskStatuses.inProgress )
			{
				StartCoroutine(CountdownTime(taskHistoryID));
			}
			else
			{
				completionTimeText.Text = string.Empty;
				timeOut = true;
			}
		}
	}
	public virtual  void RefreshPhoneMessage( )
	{
		StopCoroutine("CountdownTime");
		StartCoroutine(CountdownTime(thisTaskHistoryID));
	}
	public virtual  void Pressed( )
	{
		MarkMessageAsRead();
		PhoneControl.inst.MessagePressed(thisMessageID);
	}
	public virtual  void MarkMessageAsRead( )
	{
		// Only an unactivated message loses its icon here; finished tasks keep their status icon
		// when pressed.
		if ( thisMessageStatus == TaskStatuses.unactivated )
		{
			taskStatusRenderer.enabled = false;
		}
	}
	public virtual  void UpdateTaskMessage( TaskStatuses ts )
	{
		buttonComponent.gameObject.renderer.material = taskMessageMaterials[(int)ts];
		buttonComponent.materialStates[0] = taskMessageMaterials[(int)ts];
		buttonComponent.materialStates[1] = taskMessageMaterialsPressed[(int)ts];
		// Unactivated has no case, so the icon and timeOut are left as they were.
		switch ( ts )
		{
			case TaskStatuses.inProgress:
				timeOut = false;
				// Runs before thisMessageStatus is updated below, so a message that moves from
				// unactivated to in progress still has its unread icon hidden.
				MarkMessageAsRead();
				StartCoroutine(CountdownTime(thisTaskHistoryID));
				break;
			case TaskStatuses.complete:
				taskStatusRenderer.enabled = true;
				taskStatusRenderer.material = taskStatusMaterials[2];
				timeOut = true;
				completionTimeText.Text = string.Empty;
				break;
			case TaskStatuses.failed:
				taskStatusRenderer.enabled = true;
				taskStatusRenderer.material = taskStatusMaterials[3];
				timeOut = true;
				completionTimeText.Text = string.Empty;
				break;
			case TaskStatuses.outtaTime:
				taskStatusRenderer.enabled = true;
				taskStatusRenderer.material = taskStatusMaterials[4];
				timeOut = true;
				completionTimeText.Text = string.Empty;
				break;
			case TaskStatuses.rejected:
				taskStatusRenderer.enabled = true;
				taskStatusRenderer.material = taskStatusMaterials[5];
				timeOut = true;
				completionTimeText.Text = string.Empty;
				break;
		}
		// Stored last so the switch above still sees the previous status.
		thisMessageStatus = ts;
	}
	public virtual  IEnumerator CountdownTime( int taskHistoryID )
	{
		yield return new WaitForSeconds(0.1f);
		// A task history ID of zero or less gets no countdown at all.
		if ( !timeOut && taskHistoryID > 0 )
		{
			int secondsLeft = 1;
			// Starts at 1 only to enter the loop. With 2 seconds left it shows 2, then 1, then 0;
			// at 0 an in-progress task is set to failed and the loop ends after one more 1-second
			// wait.
			while ( secondsLeft > 0 )
			{
				if ( !timeOut )
				{
					secondsLeft = TasksControl.inst.GetTaskTimeLeft(taskHistoryID);
					completionTimeText.Text = UnixTime.ConvertSecondsToMinutesString(secondsLeft) + string.Empty;
					if ( secondsLeft <= 0 && thisMessageStatus == TaskStatuses.inProgress )
					{
						UpdateTaskMessage(TaskStatuses.failed);
						timeOut = true;
					}
				}
				else
				{
					// Another path has set timeOut, so the loop ends after this wait.
					secondsLeft = 0;
				}
				yield return new WaitForSeconds(1f);
			}
		}
	}
	public virtual  int GetMessageID( )
	{
		return thisMessageID;
	}
	public virtual  MessageTypes GetMessageType( )
	{
		return thisMessageType;
	}
	public virtual  int GetTaskHistoryID( )
	{
		return thisTaskHistoryID;
	}
	public virtual  void OnDisable( )
	{
		// Tips never have a countdown, so only task entries stop or restart one.
		if ( thisMessageType != MessageTypes.tip )
		{
			StopCoroutine("CountdownTime");
		}
	}
	public virtual  void OnEnable( )
	{
		if ( thisMessageType != MessageTypes.tip )
		{
			// A finished task also starts this, but its timeOut is already true, so the countdown
			// ends without doing anything.
			StartCoroutine(CountdownTime(thisTaskHistoryID));
		}
	}
	public virtual  void Main( )
	{}
}
