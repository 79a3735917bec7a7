/*
 * Drives the item-download prompt at startup. Display shows the prompt and stops Startup from
 * loading a level, and either CancelDownload or the last ItemDownloaded call hides both popups,
 * allows loading again and starts the main game. StartItemDownload swaps the prompt for the
 * progress popup and, half a second later, asks PurchasableDB to download item assets. Progress is
 * reported by a SetTotalDownloads call followed by one ItemDownloaded call per finished item, and
 * both share the download counters.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class DownloadShopItemsControl : MonoBehaviour
{
	[NonSerialized]
	public static DownloadShopItemsControl inst;
	public PopupWindow popupWindow;
	public PopupWindow progressBarPopUp;
	public StatusBarChanger downloadBar;
	private int totalDownloads;
	private int currentDownloaded;
	
	public virtual void  Awake ()
	{
		inst = this;
	}
	
	public virtual IEnumerator  NoItemsToDownload ()
	{
		yield return new WaitForSeconds(.3F);
		Startup.inst.AllowLoadLevel(true);
		Startup.inst.StartCoroutine (Startup.inst.LoadMainGame());
	}
	
	public virtual void  Display ()
	{
		popupWindow.gameObject.active = true;
		popupWindow.Display();
		Startup.inst.AllowLoadLevel(false);
	}
	
	public virtual void  CancelDownload ()
	{
		StartCoroutine (DelayHide());
	}
	
	public virtual IEnumerator DelayHide ()
	{
		progressBarPopUp.Hide();
		popupWindow.Hide();
		// Level loading stays blocked until the popups have had half a second to close.
		yield return new WaitForSeconds(.5F);
		Startup.inst.AllowLoadLevel(true);
		Startup.inst.StartCoroutine (Startup.inst.LoadMainGame());
	}
	
	public virtual void  StartItemDownload ()
	{
		popupWindow.DisableButtons();
		popupWindow.Hide();
		progressBarPopUp.gameObject.active = true;
		progressBarPopUp.Display();
		StartCoroutine (this.DelayDownloadStart());
	}
	
	private IEnumerator DelayDownloadStart ()
	{
		yield return new WaitForSeconds(.5F);
		PurchasableDB.inst.DownloadItemAssets ();
	}
	
	private IEnumerator SimulateDownload ()
	{
		this.SetTotalDownloads(3);
		StartCoroutine(ItemDownloaded());
		yield return new WaitForSeconds(1);
		StartCoroutine(ItemDownloaded());
		yield return new WaitForSeconds(1);
		StartCoroutine(ItemDownloaded());
	}
	
	public virtual void SetTotalDownloads (int n)
	{
		totalDownloads = n;
	}
	
	public virtual IEnumerator ItemDownloaded ()
	{
		// The counter keeps its value between batches. With a total of 3, successive calls set the
		// bar to about 33.3, 66.7 and then 100, and the third call also starts DelayHide one
		// second later.
		currentDownloaded++;
		var floatCurrent = (float)currentDownloaded;
		var floatTotal = (float)totalDownloads;
		downloadBar.SetStatusBarValue(floatCurrent/floatTotal*100);
		if (currentDownloaded == totalDownloads)
		{
			yield return new WaitForSeconds(1);
			StartCoroutine(DelayHide());
		}
	}
}
