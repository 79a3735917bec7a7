/*
 * Runs photo mode: shows the camera overlay, takes a screenshot with the overlay hidden, plays a
 * flash and then shows the photo. DisplayPhotoMode and ClosePhotoMode lock and unlock the main
 * menu around this. The game is paused at the shutter.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Runtime.CompilerServices;

using Boo.Lang.Runtime;

[Serializable]
public class PhotoControl : MonoBehaviour
{
	[NonSerialized()]
	public static PhotoControl inst;
	public GameObject cameraGUI;
	public GameObject cameraFrame;
	public MaterialTransition cameraFlash;
	public GameObject sharingGUI;
	public PhotoDisplay photoDisplay;
	public virtual  void Awake( )
	{
		inst = this;
	}
	public virtual  void Start( )
	{
		cameraGUI.active = true;
	}
	public virtual  void DisplayPhotoMode( )
	{
		MainGUINavigation.inst.InstantHideMainGUI();
		MainGUINavigation.inst.LockMenuOpen();
		cameraFrame.active = true;
		// The flash stays hidden until a photo is taken.
		cameraFlash.gameObject.active = false;
		cameraGUI.SetActiveRecursively(true);
	}
	public virtual  void ClosePhotoMode( )
	{
		cameraFrame.active = false;
		cameraGUI.SetActiveRecursively(false);
		MainGUINavigation.inst.UnlockMenuOpen();
		MainGUINavigation.inst.StartCoroutine_Auto(MainGUINavigation.inst.DisplayMainGUI());
	}
	public virtual  void ShutterPressed( )
	{
		// Pauses game time; the frame yields below still advance because they wait on frames, not
		// on scaled time.
		Time.timeScale = 0f;
		StartCoroutine_Auto(TakeScreenshot());
	}
	private  IEnumerator TakeScreenshot( )
	{
		// Frame and GUI are hidden before the capture, so they are not in the photo.
		cameraFrame.active = false;
		cameraGUI.SetActiveRecursively(false);
		ScreenshotHandler.inst.TakeScreenshot();
		// One frame passes before the flash, and one more before the photo is shown.
		yield return null;
		cameraFlash.gameObject.active = true;
		cameraFlash.SnapToOriginalColor();
		cameraFlash.FadeFromOriginal();
		yield return null;
		DisplayImageSharing();
	}
	private  void DisplayImageSharing( )
	{
		photoDisplay.DisplayPhoto();
	}
	public virtual  void Main( )
	{}
}
