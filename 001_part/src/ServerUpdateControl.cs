/*
 * Shows a popup with a progress bar while three databases fetch server records, then hides it when
 * the counts match. StartServerUpdate opens the popup, starts the three downloads and creeps the
 * bar upward as a placeholder. Callers report each batch size through IncrementTotal and each
 * finished record through RecordUpdated. When the two counters are equal, the bar jumps to 99.9
 * and, after two seconds, the popup hides and isCompleted is set. Cancelling stops all three
 * downloads and loads the main game instead.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class ServerUpdateControl : MonoBehaviour
{
	[NonSerialized]
	public static ServerUpdateControl inst;
	public PopupWindow popupWindow;
	public StatusBarChanger downloadBar;
	public bool isCompleted;
	private bool hadServerContact;
	private int totalRecordsToUpdate;
	private int currentRecordsUpdated;
	private float fakeProgressValue;
	
	
	public virtual void  Awake()
	{
		inst = this;
	}
	
	public virtual IEnumerator  StartServerUpdate()
	{
		popupWindow.Display();
		yield return new WaitForSeconds(0.3f);
		PurchasableDB.inst.DownloadNewPurchasables();
		PhoneTipsControl.inst.DownloadNewTips();
		TasksControl.inst.DownloadNewTasks();
		StartCoroutine("FakeBarProgress");
	}
	
	private IEnumerator  FakeBarProgress()
	{
		while (true)
		{
			// The fake creep stops at 50, but real progress from UpdateDisplay can still move the
			// bar past it.
			if (!(downloadBar.currentValue >= 50))
			{
				downloadBar.SetStatusBarValue(downloadBar.currentValue + 0.1f);
			}
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	public virtual void  UserCancelledUpdate()
	{
		StartCoroutine(DelayHideAndLoadGame());
	}
	
	private IEnumerator  DelayHideAndLoadGame()
	{
		PurchasableDB.inst.dbInitialise.CancelGetServerRecords();
		PhoneTipsControl.inst.dbInitialise.CancelGetServerRecords();
		TasksControl.inst.dbInitialise.CancelGetServerRecords();
		popupWindow.Hide();
		yield return new WaitForSeconds(0.3f);
		Startup.inst.AllowLoadLevel(true);
		Startup.inst.StartCoroutine(Startup.inst.LoadMainGame());
	}
	
	private IEnumerator  DelayHide()
	{
		popupWindow.Hide();
		yield return new WaitForSeconds(0.3f);
		isCompleted = true;
	}
	
	public virtual void  IncrementTotal( int recordCount )
	{
		hadServerContact = true;
		totalRecordsToUpdate += recordCount;
		if (totalRecordsToUpdate > 0)
		{
			UpdateDisplay();
		}
		// A call with zero on fresh state makes 0 equal 0, so the finish sequence starts at once.
		CheckFinished();
	}
	
	public virtual void  RecordUpdated()
	{
		currentRecordsUpdated++;
		UpdateDisplay();
		CheckFinished();
	}
	
	private void  CheckFinished()
	{
		if (totalRecordsToUpdate == currentRecordsUpdated)
		{
			downloadBar.SetStatusBarValue(99.9f);
			StartCoroutine("DelayEndCall");
		}
	}
	
	private IEnumerator  DelayEndCall()
	{
		yield return new WaitForSeconds(2);
		// The check is repeated because a new batch added during the wait raises the total again.
		if (totalRecordsToUpdate == currentRecordsUpdated)
		{
			StartCoroutine(DelayHide());
		}
	}
	
	private void  UpdateDisplay()
	{
		float current = currentRecordsUpdated;
		float total = totalRecordsToUpdate;
		// For example, 3 of 4 records gives 75, and the check below only ever moves the bar
		// forward.
		float theValue = (current / total) * 100;
		if (!(theValue <= downloadBar.currentValue))
		{
			downloadBar.SetStatusBarValue(theValue);
		}
	}
	
	public virtual void  Main()
	{
	}
}
