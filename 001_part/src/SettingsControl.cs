/*
 * Drives the settings menu. Awake publishes the instance and activates the scaler objects, and
 * Start sets the sound button materials and then shows the iPhone panel for a quarter second.
 * Opening and closing the Android panel are paired with MainGUINavigation menu notifications, and
 * closing waits for the scale-down to finish. Resetting data needs two confirmations in one popup,
 * counted in timesResetRequested, before ClearData wipes PlayerPrefs and the database file. Other
 * handlers toggle audio, log out of and later re-initialise social networks, replay tutorial tips
 * and open external pages.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Collections;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;
using Boo.Lang;
using System.Collections.Generic;

[Serializable]
public class SettingsControl : MonoBehaviour
{
	[NonSerialized]
	public static SettingsControl inst;
	
	public GameObject thisGUIAndroid;
	
	public GameObject thisGUIiPhone;
	
	public GameObject overlay;
	
	public ScaleUpDown scaleriPhone;
	
	public ScaleUpDown scalerAndroid;
	
	public GUIStretchToScreen settingsScreenStretch;
	
	public string dbName;
	
	public ButtonUI soundButton;
	
	public Material[] soundOnMaterials;
	
	public Material[] soundOffMaterials;
	
	public PopupWindow resetDataConfirmationControl;
	
	/// <summary>
	/// Counts confirmations of the current reset request. It is zeroed whenever the reset button
	/// opens the popup.
	/// </summary>
	private int timesResetRequested;
	
	public virtual void Awake()
	{
		inst = this;
		scaleriPhone.gameObject.active = true;
		scalerAndroid.gameObject.active = true;
		settingsScreenStretch.gameObject.active = true;
	}
	
	public virtual IEnumerator Start()
	{
		// Defers one frame before reading AudioHandler.inst to pick the sound materials.
		yield return null;
		AssignSoundButtonMaterials();
		thisGUIiPhone.SetActiveRecursively(true);
		yield return new WaitForSeconds(0.25f);
		thisGUIiPhone.SetActiveRecursively(false);
	}
	
	public virtual void DisplaySettings()
	{
		MainGUINavigation.inst.MenuOpened();
		thisGUIAndroid.SetActiveRecursively(true);
		// Snapping first gives the scale-up a fixed starting point instead of wherever an earlier
		// hide left it.
		scalerAndroid.SnapToTargetScale();
		scalerAndroid.ScaleToOriginal();
	}
	
	public virtual void Hide()
	{
		MainGUINavigation.inst.MenuClosed();
		StartCoroutine_Auto(DelayHide());
	}
	
	public virtual IEnumerator DelayHide()
	{
		scalerAndroid.ScaleFromOriginal();
		// Waiting scaleTime seconds means the panel is deactivated only after the shrink animation
		// has run.
		yield return new WaitForSeconds(scalerAndroid.scaleTime);
		thisGUIAndroid.SetActiveRecursively(false);
		MainGUINavigation.inst.MenuClosed();
	}
	
	public virtual IEnumerator ClearData()
	{
		Tracker.instance.Log("ResetDataCalled");
		// The path is joined with no separator, so the documents path must already end with one.
		string filePath = ApplicationPath.GetDocumentsPath() + Statics.dbName;
		PlayerPrefs.DeleteAll();
		if (File.Exists(filePath))
		{
			LoadingScreen.inst.Display();
			// Yields a frame so the loading screen can draw before the file delete and scene
			// reload.
			yield return null;
			File.Delete(filePath);
			// The level reloads only when the file existed. Otherwise PlayerPrefs are still
			// cleared but the scene stays.
			Application.LoadLevel(0);
			
		}
		else
		{
			Debug.Log("When trying to delete database, file - *" + dbName + "* not found");
			
		}
	}
	
	public virtual void SoundButtonPressed()
	{
		AudioHandler.inst.ToggleAudio();
		AssignSoundButtonMaterials();
	}
	
	public virtual void SharePressed()
	{
		SharingControl.inst.Display();
		// The overlay stays hidden while sharing. ShareClosed restores it only if the Android
		// panel is still active.
		overlay.active = false;
	}
	
	public virtual void ShareClosed()
	{
		if (thisGUIAndroid.active)
		{
			overlay.active = true;
		}
	}
	
	public virtual void PlayTutorial()
	{
		Hide();
		MainGUINavigation.inst.HideMainGUI();
		// Zeroing these flags lets each tutorial tip be displayed again.
		PlayerPrefs.SetInt("DisplayedIntroductionTip", 0);
		PlayerPrefs.SetInt("DisplayedInventory", 0);
		PlayerPrefs.SetInt("DisplayedShop", 0);
		PlayerPrefs.SetInt("DisplayedActions", 0);
		PlayerPrefs.SetInt("DisplayedRooms", 0);
		PlayerPrefs.SetInt("DisplayedPhone", 0);
		StartCoroutine_Auto(CloseAndOpenCurtains());
	}
	
	public virtual IEnumerator CloseAndOpenCurtains()
	{
		// The curtains start closing, and four seconds later they start opening.
		EnvControl.instance.StartCoroutine_Auto(EnvControl.instance.CloseCurtains("normal"));
		yield return new WaitForSeconds(4f);
		EnvControl.instance.StartCoroutine_Auto(EnvControl.instance.OpenCurtains());
	}
	
	public virtual void ShowPurchaseHistory()
	{
		TipsHandler.inst.DisplayTip(TipTypes.availableSoon);
	}
	
	public virtual void ShowReportABug()
	{
		Debug.Log("Attempting to report bug");
		Debug.Log("Calling the android mail composer");
		EtceteraAndroid.showEmailComposer("developer@studio.example", "Pocket Campus Bug", string.Empty, false);
	}
	
	private void AssignSoundButtonMaterials()
	{
		// Slots 0 and 1 of materialStates take elements 0 and 1 of the chosen array, so both
		// arrays need at least two entries.
		if (AudioHandler.inst.GetAudioOn())
		{
			soundButton.gameObject.renderer.material = soundOnMaterials[0];
			soundButton.materialStates[0] = soundOnMaterials[0];
			soundButton.materialStates[1] = soundOnMaterials[1];
			
		}
		else
		{
			soundButton.gameObject.renderer.material = soundOffMaterials[0];
			soundButton.materialStates[0] = soundOffMaterials[0];
			soundButton.materialStates[1] = soundOffMaterials[1];
		}
	}
	
	public virtual void LogoutSocialNetworking()
	{
		if (FacebookAndroid.isSessionValid())
		{
			FacebookAndroid.logout();
		}
		if (TwitterAndroid.isLoggedIn())
		{
			TwitterAndroid.logout();
		}
		TipsHandler.inst.DisplayTip(TipTypes.socialNetworkLogout);
		// Both networks are initialised again 2.5 seconds after logout.
		StartCoroutine_Auto(ReinitialiseSocialNetworking());
	}
	
	private IEnumerator ReinitialiseSocialNetworking()
	{
		yield return new WaitForSeconds(2.5f);
		FacebookAndroid.init(Statics.facebookAppID);
		TwitterAndroid.init(Statics.twitterKey, Statics.twitterSecret);
	}
	
	public virtual void ResetDataButtonPressed()
	{
		resetDataConfirmationControl.Display();
		resetDataConfirmationControl.mainText.Text = "Are you sure you would like to delete all your progress and start again?";
		timesResetRequested = 0;
	}
	public virtual void ResetDataRequested()
	{
		timesResetRequested++;
		// Example: after the button, the first confirm makes the count 1 and re-shows the popup,
		// and the second makes it 2 and clears data. Any later confirm also clears.
		if (timesResetRequested == 1)
		{
			StartCoroutine_Auto(DisplayResetConfirmAgain());
		}
		else
		{
			StartCoroutine_Auto(ClearData());
		}
	}
	public virtual void CancelResetData()
	{
		resetDataConfirmationControl.Hide();
	}
	public virtual IEnumerator DisplayResetConfirmAgain()
	{
		// After 0.3 seconds the same popup is reused with a stronger warning.
		yield return new WaitForSeconds(0.3f);
		resetDataConfirmationControl.Display();
		resetDataConfirmationControl.mainText.Text = "Clearing data will delete all your game progress and shop purchases. Are you sure you want to continue and clear all data?";
	}
	
	public virtual void TermsAndConditionsPressed()
	{
		Tracker.instance.Log("TermsAndConditionsCalled");
		Application.OpenURL("http://apps.example/game/services/terms");
	}
	
	public virtual void CreditsPressed()
	{
		Tracker.instance.Log("CreditsCalled");
		CreditsControl.inst.StartCoroutine_Auto(CreditsControl.inst.DisplayCredits());
	}
	
	public virtual void QuitGame()
	{
		StartCoroutine_Auto(DelayQuit());
	}
	
	private IEnumerator DelayQuit()
	{
		// The loading screen shows for half a second before the application quits.
		LoadingScreen.inst.Display();
		yield return new WaitForSeconds(0.5f);
		Application.Quit();
	}
	
	public virtual void MoreGames()
	{
		Application.OpenURL("http://games.example/news/");
	}
}
