/*
 * Runs the slide-in actions panel. One ButtonUI toggles it by swapping the method name it invokes
 * and its set of materials, and a LerpObjectPos animates the panel in and out. Update closes the
 * panel on any mouse release that ButtonPressed has not flagged, so the panel's own buttons must
 * set that flag before Update sees the release. Each room or action handler first closes the
 * panel, then hands off to EnvControl, ActionsHandler or SettingsControl.
 */
using UnityEngine;
using System.Collections;

public class ActionsControl : MonoBehaviour 
{
	static public ActionsControl inst;
	
	public LerpObjectPos lerper;
	public ButtonUI buttonUI;
	
	public Material[] buttonUpMaterials;
	public Material[] buttonDownMaterials;
	
	private bool isDisplaying = false;
	private bool buttonPressed = false;
		
	public void Awake()
	{
		inst = this;
	}
	
	public IEnumerator Start()
	{
		// The panel is activated and given one frame before being snapped to its exit position, so
		// it starts out hidden.
		lerper.gameObject.SetActiveRecursively(true);
		yield return null;
		lerper.SnapToExit();
	}

    public void Update()
	{
		if (Input.GetMouseButtonUp(0))
		{
			// An unflagged release counts as a click outside the panel. The flag is cleared on
			// every release, so it only shields one click.
			if (!buttonPressed) TurnActionsOff();
			buttonPressed = false;
		}
	}
	
	public void ButtonPressed()
	{
		buttonPressed = true;
	}
	
	public void TurnActionsOn()
	{
		isDisplaying = true;
		lerper.EnterLerp();
		buttonUI.materialStates = buttonDownMaterials;
		// Element 0 is shown at once, so both material arrays must be non-empty.
		buttonUI.gameObject.renderer.material = buttonDownMaterials[0];
		Tracker.instance.Log("Actions button pressed");
		buttonUI.methodToInvoke = "TurnActionsOff";
	}
	
	public void TurnActionsOff()
	{
		// Every handler below calls this, so the guard makes it harmless when the panel is already
		// closed.
		if (isDisplaying)
		{
			buttonPressed = false;
			isDisplaying = false;
			
			buttonUI.materialStates = buttonUpMaterials;
			buttonUI.gameObject.renderer.material = buttonUpMaterials[0];
			
			buttonUI.methodToInvoke = "TurnActionsOn";
			lerper.ExitLerp();	
		}
	}
	
	/// <summary>
	/// Hides the panel instantly. Unlike TurnActionsOff, it leaves the button's materials and
	/// invoked method as they are.
	/// </summary>
	public void SnapActionsOff()
	{
		isDisplaying = false;
		lerper.SnapToExit();
	}
	
	public void LivingRoomPressed()
	{
		TurnActionsOff();
		// The coroutine is started on EnvControl's instance, so it belongs to that component
		// rather than this one.
		EnvControl.instance.StartCoroutine(EnvControl.instance.ChangeRoom(EnvControl.instance.livingRoom,1));
	}
	
	public void StudyPressed()
	{
		TurnActionsOff();
		EnvControl.instance.StartCoroutine(EnvControl.instance.ChangeRoom(EnvControl.instance.libraryRoom,3));
	}
	
	public void GymPressed()
	{
		TurnActionsOff();
		EnvControl.instance.StartCoroutine(EnvControl.instance.ChangeRoom(EnvControl.instance.gymRoom,2));
	}
	
	public void ShowerPressed()
	{
		TurnActionsOff();
		ActionsHandler.instance.DoAction(ButtonActions.shower);
	}
	
	public void SleepPressed()
	{
		TurnActionsOff();
		ActionsHandler.instance.DoAction(ButtonActions.sleep);
	}
	
	public void SettingsPressed()
	{
		TurnActionsOff();
		SettingsControl.inst.DisplaySettings();
	}
}
