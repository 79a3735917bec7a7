/*
 * Room picker popup. TurnRoomsOn plays a sound, activates the GUI, fades in an overlay and scales
 * it up from a snapped scale. TurnRoomsOff tells MainGUINavigation the menu closed, then shrinks
 * and fades out before deactivating. Each room button closes the popup and starts
 * EnvControl.ChangeRoom with that room's RoomTypes value.
 */
using UnityEngine;
using System.Collections;

public class RoomsControl : MonoBehaviour 
{
	[System.NonSerialized] static public RoomsControl inst;
	
	public GameObject thisGUI;
	public ScaleUpDown guiScaler;
	public Renderer overlay;
	public AudioClip audioPopup;
	
	public void Awake()
	{
		inst = this;
	}
	
	public void TurnRoomsOn()
	{
		AudioHandler.inst.PlayAudio(audioPopup, .5f);
		// Cancels any pending close, so reopening quickly is not deactivated by an earlier close.
		// The name string matches the StartCoroutine call.
		StopCoroutine("DelayTurnOff");
		thisGUI.SetActiveRecursively(true);
		overlay.SendMessage("FadeToOriginal");
		guiScaler.SnapToTargetScale();
		guiScaler.ScaleToOriginal();
	}
	
	public void TipClosed()
	{
		overlay.enabled = true;
	}
	
	public void TurnRoomsOff()
	{
		MainGUINavigation.inst.MenuClosed();
		StartCoroutine("DelayTurnOff");
	}
	
	public IEnumerator DelayTurnOff()
	{
		overlay.SendMessage("FadeFromOriginalSmooth");
		guiScaler.ScaleFromOriginal();
		// Waits for the scaler's duration so deactivation comes after the shrink.
		yield return new WaitForSeconds(guiScaler.scaleTime);
		thisGUI.SetActiveRecursively(false);
	}
	
	public void GymPressed()
	{
		TurnRoomsOff();
		EnvControl.instance.StartCoroutine(EnvControl.instance.ChangeRoom(EnvControl.instance.gymRoom,(int)RoomTypes.gymRoom));
	}
	
	public void LivingRoomPressed()
	{
		TurnRoomsOff();
		EnvControl.instance.StartCoroutine(EnvControl.instance.ChangeRoom(EnvControl.instance.livingRoom,(int)RoomTypes.livingRoom));
	}
	
	public void StudyPressed()
	{
		TurnRoomsOff();
		EnvControl.instance.StartCoroutine(EnvControl.instance.ChangeRoom(EnvControl.instance.libraryRoom,(int)RoomTypes.studyRoom));
	}
}
