using UnityEngine;

/// <summary>
/// Routes touches: it raycasts from cam against cullingMask and tracks one ButtonUI at a time by
/// instance ID. It delivers press, drag-off, drag-back and release to that button.
/// </summary>
[System.Serializable]             									// so that it can be seen inside the editor

public class UIManager : MonoBehaviour 
{
	// 'static' used below is a type of a 'global' variable, it's the same across the entire game (only one instance)
	// it allows us to call UIManager.inst.PublicFunction() so that we don't need to link the script in the editor or find it with GetComponent
    [System.NonSerialized]
	public static UIManager inst;									// static allows us to call this script from another script without referring in the inspector or getting with tagging...

		// variables available in the inspector as public (w/o being asked or needed to be referred)
	public Camera cam;
	public LayerMask cullingMask;

		// 'private' variables (not shown in the editor)	
	bool buttonHit;
	bool overHitButton;
	ButtonUI currentButton;															// hit...
	/// <summary>
	/// -1 means no button is tracked. It is reset in Awake and in DropAllButtonLinks.
	/// </summary>
	int buttonInstanceID;
	Vector3 hitPosition;
	/// <summary>
	/// Marks a press as already handled, so a held press isn't treated as a new one every frame. It
	/// is cleared once button 0 is no longer held.
	/// </summary>
	bool mouseDown;  																// see lateupdate function	


	public virtual void Awake()																	// assign the reference to the script we want to call from outside as global variable (see notes above)
	{
			inst = this;
			buttonInstanceID = -1;																	// initial instanceID of a button that's hit...
	}



	public virtual void Start ()
	{
		// Relies on GUICam.inst already being set when cam is left empty in the inspector.
		if(!cam)																					// if a gui camera hasn't been assigned in inspector, find it
			cam = GUICam.inst.gameObject.camera;									
	}



	/// <summary>
	/// Also called by an onPress ButtonUI from inside CheckForButtonHit. After that, the rest of
	/// that touch reaches no button.
	/// </summary>
	public virtual void DropAllButtonLinks()													// this function is public so that this function can be called from another class... 
	{
		if(currentButton)																		// if hit a button in previous update, tell it that the mouse isn't up now anymore cz the user has already dragged the mouse away...
		{
			currentButton.ButtonNotPressed();													// NOT pressed now...
			currentButton = null;		
		}
	
		buttonHit = false;																		// make sure all states, including the ones that check if a button has been hit, are refreshed...
		overHitButton = false;
		buttonInstanceID = -1;
	}



	public virtual bool GetInteractingWithGUI()
	{
		return buttonHit;
	}


	public virtual void LateUpdate()
	{

		if(Input.GetMouseButtonDown(0))
		{
			mouseDown = true;																	// so that it goes into the next if statement on proper set-up
			CheckForButtonHit();																// checking is not dependent on them being hit
		}


		// Catches a press that is already held but whose down frame was missed, and checks it
		// once.
		if(mouseDown == false)																	// if the mouse is still down, 
				if(Input.GetMouseButton(0)) 													// then reset the flag
				{
					mouseDown = true;	  													// so that it goes to 'mouse up' 'callback' part of the function as soon as we lift it...
					CheckForButtonHit();													// mouse over buttons...	
				}
		

		// While a button is tracked, every frame re-raycasts to follow drag-off and drag-back.
		if(buttonHit == true)																	// we need to act when it's a 'mouse up'....
		{
			CheckForButtonHit();	 															// get the buttoninstanceID that we are currently over to check if it's over a gui button anymore
			bool checkMouseUp = false;
				if(Input.GetMouseButtonUp(0))        											// not a expected results - if user taps, the tap up isn't captured by this mousebuttonup script since we're already in the button down function, this catches up the mouse up on iphone swipes for example
					checkMouseUp = true;
					
				// A release counts either through GetMouseButtonUp or by seeing that the button is
				// no longer held. A release missed in its own frame is still handled.
				if(mouseDown && !Input.GetMouseButton(0))										// this additional check catches up the expected up button results bc the previous check isn't captured by this mousebuttonup script either since we're already checking for drags on the buttons and thus checking mouse down in SEPERATE statements...
					checkMouseUp = true;
					
			if(checkMouseUp == true)   															// catching up on mouse releases... onpress type buttons can't know when mouse is back up, release works fine alone... onpress works fine alone because user isn't trying to go BACK up in a drag off fashion... both unit types depend on this check...						
			{
				mouseDown = false;																// so that the update function continues to check for buttons in the next update loop...
				buttonHit = false;			
				
				// The action runs only if the pointer is still over the pressed button, so
				// dragging off and then releasing cancels it.
				if(overHitButton)
					currentButton.ButtonAction();												// if button action type was onPress, button has already informed the word that it can be forgotten...
						

				DropAllButtonLinks();															// irrespective of reaction above or dragoff on buttons, we forget about the button...	
			}
		}

		// Clearing this lets the next press be seen as new.
		if(mouseDown == true)																	// if the mouse is still down, 
			if (!Input.GetMouseButton(0))											 			// then reset the flag again
				mouseDown = false;																// why? cz many times we're called after the buttonup check has already been missed out (depends on which is called earlier)... which means we can lose a mouseup check on buttons...
	}



	
	public virtual void CheckForButtonHit()								// check if mouse is over a button anywhere in the screen normally...
	{  
		
		
		Ray ray = cam.ScreenPointToRay(Input.mousePosition);				// with a closer far plane...
		RaycastHit hit = new RaycastHit();
		// The ray is 30 world units long and only hits layers in cullingMask.
		if(Physics.Raycast(ray, out hit, 30, cullingMask))					// not just objs of current types, but all types - our gui elements aren't going to randomly moved in out but be consistent anyways shouldn't post any issues lateron...
		{									
			// Updated on any hit, button or not. It keeps the last value when nothing is hit.
			hitPosition = hit.point;										// this hitposition can be read by other scripts (see GetTouchWorldPosition)
										
	
			// Only the first hit of a press picks a button. While one is tracked, other buttons
			// under the pointer are ignored.
			if(!buttonHit)													// if the button isn't still not hit (i.e. initially not), then mouse has been hit over the button..
			{
				ButtonUI hitButton = hit.collider.gameObject.GetComponent("ButtonUI") as ButtonUI ; 		// if hit has taken place, again check if the hit object is a functional button?
				if(hitButton) 
					{
						buttonHit = true; 										// we DO have a button and we know when to listen for button up near by mouse up events when this is true...
						overHitButton = true;
						currentButton = hitButton;			
						buttonInstanceID = hit.collider.gameObject.GetInstanceID();
						currentButton.ButtonPressed();							// and then, assign the details to here when button hit and pressed...
					}		
				
			}
			
			
			
			// Dragged back onto the same button: ButtonPressed runs again, including the onPress
			// or repeat action.
			if(buttonHit && !overHitButton)  									// if initially the button is hit, but not over the button we can now test for the hit gui object...
				if(buttonInstanceID == hit.collider.gameObject.GetInstanceID())
					{
						overHitButton = true;
						currentButton.ButtonPressed();							// and then, assign the details to here when button hit and pressed...
					}
			
				
			// Pointer is over another collider: the button is shown unpressed but stays tracked,
			// so a drag-back presses it again.
			if(buttonHit && buttonInstanceID != hit.collider.gameObject.GetInstanceID()) 	// if the hit button's id has changed too... then in drag off mode we have lost the current object...
				{
					overHitButton = false;
					currentButton.ButtonNotPressed();
				}	
				
		}
		
		else																	// no more raycast hits...
			{	
				// Nothing hit: the same drag-off handling as above.
				if(overHitButton)												// if mouse dragged off, reset back...
					{
						overHitButton = false;
						currentButton.ButtonNotPressed();
					}
			}
			
		
	}	
	
	
	
	/// <summary>
	/// World point of the last raycast hit; it is not cleared when later rays miss.
	/// </summary>
	public virtual Vector3 GetTouchWorldPosition()
	{
		
	return hitPosition;
	}



} 													// end of class
