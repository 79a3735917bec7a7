using UnityEngine;
using System.Collections;

/// <summary>
/// onRelease runs methodToInvoke on release. onPress runs it on press. both runs
/// otherMethodToInvoke on press and methodToInvoke on release. repeat runs methodToInvoke on press
/// and then again while held.
/// </summary>
public enum ButtonPressType{ onRelease, onPress, both, repeat };																	// button press types

/// <summary>
/// Receives ButtonPressed, ButtonNotPressed and ButtonAction from UIManager's raycasts. Actions are
/// called by name through MonoBehaviour.Invoke, so each method name must match a method on
/// scriptWithMethodToInvoke exactly.
/// </summary>
[System.Serializable] 

 public class ButtonUI : MonoBehaviour 
{										

		// variables available in editor
	public ButtonPressType buttonPressType;																							// see above
	public MonoBehaviour scriptWithMethodToInvoke;																					// which script contains the method (function) to call
	/// <summary>
	/// In seconds, and passed to every Invoke, including each repeat.
	/// </summary>
	public float invokeDelay;                   																					// wait for a certain time before invoking the function
	public string methodToInvoke;                   																				// which function to call if button (re)lease is detected
	public string otherMethodToInvoke;                   																			// which function to call if button press is detected
	/// <summary>
	/// Index 0 is restored by ButtonNotPressed and index 1 is applied by ButtonPressed. Either slot
	/// may be left empty.
	/// </summary>
	public Material[] materialStates;                       																		// the 2 different materials (1st: not pressed, 2nd: pressed)
	public float audioVolume = 0.5f;								   																// volume of all the audio
	public float repeatFrequency = 0.3f;						   																	// how quickly to repeat the the button press based method (if enabled) - only applicable for repeat mode
	public AudioClip buttonDownAudio;                       																		// the audio to play when the button is pressed
	public AudioClip buttonUpAudio;                       																			// the audio to play when the button is lifted

	
		// 'private' variables (not shown in the editor)
	AudioSource audioSource;                  																						// gameobject's audiosource required for playing the button audio
	bool buttonOver;                  																								// if the button is over the rendering button or not
	bool buttonActive;                        																						// if the mouse is down or not
	ScaleUpDown scaler;                      																						// the scale up down script attached to this gameobject that means when mouse is pressed, we can try to scale it up a bit
	/// <summary>
	/// Defaults to false, so a button starts enabled. Only ButtonPressed checks this flag.
	/// </summary>
	bool isDisabled;						  																						// whether the button has been disabled or not, always set to false at start, enableButton() function will allow us to access this script from outside and disable it
        

	public virtual void Awake()	
	{
		scaler = GetComponent("ScaleUpDown") as ScaleUpDown;																			// we need to know if the gameobject has a scaler script attached to it	
	} 


	public virtual void Start ()
	{
		// The AudioSource exists only when at least one clip is set. ButtonPressed touches it only
		// when buttonDownAudio is set, which guarantees it was created.
		if(buttonDownAudio || buttonUpAudio)																						// if audio files have been provided then...
			{
				audioSource = gameObject.AddComponent("AudioSource") as AudioSource;												// add an audiosource which we can control
				audioSource.volume = audioVolume; 																					// set the intially provided volume
			}
	}
	


	public virtual void ButtonPressed()
	{ 				
		if(!isDisabled)																												// if the button hasn't been disabled, proceed with the action
			{ 
				if(buttonDownAudio)       	        																				// if button down audio available, play it
				{                                   									
					audioSource.clip = buttonDownAudio;									                                    // load the audiosource with the clip
					audioSource.Play();																								// play the audio - we can play this sound no matter what button press mode... 
				}		
				// RepeatButton polls this flag to keep looping.
				buttonActive = true;																								// remember that the mouse is down (it can interact with the gui)
				 
				// The length check comes first, so an empty or one-entry array doesn't throw.
				if((materialStates.Length > 1) && materialStates[1])                                                              	// if the 2nd material state is available, 
					renderer.material = materialStates[1];                                                                          // change renderer's material to the corresponding state
				
				if(scaler)																											// if scaling script detected, scale up the button just a little bit
     		     	scaler.ScaleFromOriginal();						     														// scale up!

				switch(buttonPressType)
				{
					case ButtonPressType.onRelease: 																				// just play the sound above but no other action since this is a release based button
					break;	

					case ButtonPressType.onPress:																					// call the action script
							// UIManager sets currentButton before calling ButtonPressed, so
							// DropAllButtonLinks calls back into ButtonNotPressed here. That
							// resets material and scale at once, and the release of this touch
							// runs no ButtonAction.
							scriptWithMethodToInvoke.Invoke(methodToInvoke, invokeDelay); 											// inkove the method...
							if(buttonDownAudio) 																					// play button down audio (only for button press types - release and both are played else where)
								AudioHandler.inst.PlayAudio(buttonDownAudio, audioVolume);
							UIManager.inst.DropAllButtonLinks(); 																	// forget all links with the mouse or keep track that this button should be forgotten once mouse is up, since reaching this statement already well defines that we don't care if mouse is over the button or not
					break;

					case ButtonPressType.both:																						// call a different action for when mouse is down - this is seperated so that we can do anything when the mouse is down...
							ButtonActionOnPress();
					break;

					case ButtonPressType.repeat:																					// repeat the same action untill the button is released
						StartCoroutine("RepeatButton");																				// go to coroutine below...
						break;
				}	
			}		
	}



	public virtual void ButtonNotPressed() 																							// no longer interacting with the mouse...
	{
		buttonActive = false;

		if((materialStates.Length > 0) && materialStates[0])                                                              				// if the 1st material state is available, 
			renderer.material = materialStates[0];                                                                          			// change renderer's material to the corresponding state

		if(scaler)																														// if scaling script detected, scale up the button back to original
     		scaler.ScaleToOriginal();

		// Also clears the repeat state: RepeatButton is started by name, so this stops it.
		StopCoroutine("RepeatButton");																									// dare to stop a function (by name) in running co-routine too (repeat function)... we don't need it anymore
	}



	public virtual void ButtonActionOnPress()					    																	// use it if you like!
	{
	 	if(scriptWithMethodToInvoke)																									// if the button has something to do with... perform the action...
		{
			scriptWithMethodToInvoke.Invoke(otherMethodToInvoke, invokeDelay);  														// inkove the method...
		}					

		else
			Debug.Log("Button " + gameObject.name + " has no script with method to invoke");
	}



	public virtual void ButtonAction()																									// use it if you like!
	{
		// onPress and repeat already ran methodToInvoke while pressed, so only onRelease and both
		// act here on release.
		if(buttonPressType != ButtonPressType.onPress && buttonPressType != ButtonPressType.repeat)										// if button is not onPress type audio (audio played) onPress and repeat types are played elsewhere )
			if(scriptWithMethodToInvoke)																								// if the button has something to do with... perform the action...
			{
				if(buttonUpAudio) 																										// play button up audio (only for button press types - release and both are played else where)
					AudioHandler.inst.PlayAudio(buttonUpAudio, audioVolume);
	
				scriptWithMethodToInvoke.Invoke(methodToInvoke, invokeDelay); 															// inkove the method...
			}	
			
			else
				Debug.Log("Button " + gameObject.name + " has no script with method to invoke");
	}


	
	public virtual IEnumerator RepeatButton()																							// in case we want to repeat the button action while it's held down...
	{
		scriptWithMethodToInvoke.Invoke(methodToInvoke, invokeDelay);		    														// inkove the method...	once			
		if(buttonDownAudio) 																											// play button down audio
			AudioHandler.inst.PlayAudio(buttonDownAudio, audioVolume);
		
		// The first gap is three times repeatFrequency. With 0.3 that gives a second call after
		// 0.9 s, then one every 0.3 s.
		yield return new WaitForSeconds(repeatFrequency * 3);																		// a longer first wait so that the audio can finish playing before repeating starts

		  while(buttonActive )																										// while the mouse is still over, repeat the action again
		    {
				yield return new WaitForSeconds(repeatFrequency);
				// Checked again after the wait, because the button may have been released during
				// it.
				if(buttonActive)																										// if the button is still over...	
				{				
				    scriptWithMethodToInvoke.Invoke(methodToInvoke, invokeDelay);		    											// inkove the method...	repeating in a loop			
					if(buttonDownAudio) 																								// play button down audio
		 				AudioHandler.inst.PlayAudio(buttonDownAudio, audioVolume);
				}
			}	
	}
	


	public virtual void EnableButton(bool b)																							// to enable/disable the button...
	{	
		// EnableButton(false) disables the button and EnableButton(true) re-enables it.
		isDisabled = !b;
	}

}																																	// end of class
