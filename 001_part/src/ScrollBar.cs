using UnityEngine;
using System.Collections;

/// <summary>
/// A button dragged along one axis between anchors. On release it snaps to the nearest anchor and
/// sends that anchor's index to recipient.
/// </summary>
[System.Serializable]

public class ScrollBar : MonoBehaviour
 {

	// variables available to inspector
	public GameObject recipient;										// the owner of the script...
	/// <summary>
	/// Sent through SendMessage with an int argument, so recipient needs a method of this name that
	/// takes an int.
	/// </summary>
	public string message;												// call the owner of the scroller with a message when a node has been sticked too...
	
	public Transform scrollButton;										// hover over this button and press along...
	/// <summary>
	/// Expected in ascending order along scrollAxis. Clamping uses the first and last anchors, and
	/// the scroller path lerps between [0] and [1].
	/// </summary>
	public Transform[] scrollAnchors;									// stick to these points...
	/// <summary>
	/// Its integer value is used as a Vector3 component index, so it must be 0, 1 or 2 (x, y, z).
	/// </summary>
	public ScrollBarScrollAxis scrollAxis;  							// which axis to press along on....  see below
	public ScrollGUIElements scroller;									// needed to check scroller connectivity and scrolling or not...
	
	
	// 'private' variables (not shown in the editor)
	int targetAnchor;	
	Vector3 targetPosition;
	bool scrolling;

	public float lerpSpeed;												// how fast to keep up the lerping towards the picked item...   
	public float autoScrollSpeed;										// how the speed at which this will scroll to the item when user lifts the mouse...
	bool autoScrolling;													// when user lifts the mouse, let the mothership decide which item to be swung to...
	float autoScrollTimer;												// timer for infinite loop...
	bool locked; 				 											// don't hammer the message system with tons of clicks, give it enough time to report back to us for user inputs



	public virtual void Update()
	{
		if(scrolling)																						// if scrolling (meaning scrollbutton's position being altered), 
		{	
			Vector3 v = new Vector3();								   										// we could directly transform.position = GetItemAlignment(), but that supresses swifts on quick presses...

			v = scrollButton.localPosition;    										   						// get the local position
			// The world-space touch coordinate is written into a local coordinate. This assumes
			// the button's parent has no offset or scale along this axis.
			v[((int)scrollAxis)] = UIManager.inst.GetTouchWorldPosition()[((int)scrollAxis)];		  		// stick to the axis picked, along a certain axis...						
			// t is a fraction per frame. lerpSpeed 10 at 60 fps covers about 1/6 of the remaining
			// gap each frame. Lerp clamps t, so a very high speed simply jumps.
			scrollButton.localPosition = Vector3.Lerp(scrollButton.localPosition, v, lerpSpeed * Time.deltaTime);   
			
			KeepButtonWithinScroller();
		}



		if(autoScrolling)																					// if auto scroll is on...since scrolling will be off once this function is executed...
		{
			// t grows each frame and the lerp starts from the current position, so the motion
			// eases in. With autoScrollSpeed 2 it lands in about 0.5 s.
			autoScrollTimer += Time.deltaTime * autoScrollSpeed;											// we keep adding the time units of a frame to this variable with a multiplier actor that we can adjust in editor (to purposefully speed up or slowdown the counting prematurely)
			scrollButton.localPosition = Vector3.Lerp(scrollButton.localPosition, targetPosition, autoScrollTimer);	// and try to stick to the targetposition from the current manual position
		
			// Once t passes 1 the clamped Lerp has placed the button exactly on target, so
			// snapping stops.
			if(autoScrollTimer > 1)																			// stick to the point precisely after we achieve the maximum task
				autoScrolling = false;																		// forget...		
		}



		if(scroller)																						// if a scroller has been assigned to this object in editor
		{										
			// This runs after the drag and snap code, so when scroller is set its position wins
			// each frame. NaN hides the button. Lerp clamps the value to 0..1.
			float positionPercentage = -scroller.GetPositionPercentage();	     						        // if the button is between 0 and 1 (inclusive), we shall get the percentage from the alignment script...							
			
			if(!float.IsNaN(positionPercentage))       												    		// if button is on the scroller's background, find out the percentage leap and go on lerping...where non-number is seen when
			{																						// just display the button in right place...
				scrollButton.localPosition = Vector3.Lerp(scrollAnchors[0].localPosition, scrollAnchors[1].localPosition, positionPercentage);		// in the right place...
				if(!scrollButton.active)														// if button has been invisible before, then show it now!
					scrollButton.active = true;
			} 
			
			else if(scrollButton.active)																	// and if the button is invisible, probably it needs to be...
				scrollButton.active = false;		
		}
	}




	/// <summary>
	/// Ignored entirely while locked. The message is sent only when the index changes, but the snap
	/// target is recomputed every time.
	/// </summary>
	public virtual void GoToAnchor(int n)
	{
		if(!locked)																							// if it's not locked by timer...
		{
			if(targetAnchor != n)																			// if user hammered on the same item multiple times in the beginning, don't bother reporting results to eror
			{
				targetAnchor = n;																			// set anchor parameters...				
				recipient.SendMessage(message, targetAnchor);												// if the qty has been changed then push the message to the mothership...use this as auto stepper or feedback for hard results
			
				StartCoroutine(LockBar());																	// lock it for a while...
			}
		
			targetPosition = scrollButton.localPosition;   					    							// but only focus on a particular axis as instructed...									
			// Only the scroll-axis component changes; the other two keep the button's current
			// values.
			targetPosition[((int)scrollAxis)] = scrollAnchors[targetAnchor].localPosition[((int)scrollAxis)];  			// and glue...
		
			autoScrollTimer = 0;   										      								// count from the very beginning...
			autoScrolling = true;																			// initiate the count down...
		
		}

	}



	IEnumerator LockBar()   						   														// locks the bar for a while...
	{
		locked = true;
		
		// The lock lasts as long as the snap's timer takes to reach 1: with speed 2 that is 0.5 s.
		// autoScrollSpeed must be non-zero, or the wait never ends.
		yield return new WaitForSeconds(1 / autoScrollSpeed);
		
		locked = false;
	}




		// below methods serve as 'callbacks' for when the scroller is pressed and lifted, so that we can figure out which anchor the button is nearest to and glue it there...
	
	public virtual void TouchDown()  											// informed when the scroller has been clicked...
	{
		scrolling = true;
		// Stopping the snap keeps it from fighting the drag.
		autoScrolling = false;													// don't autoscroll while trying to drag at the same time...
	}



	public virtual void TouchLifted()  											// informed when the scroller is lifted...
	{
		scrolling = false;															// don't scroll..
		GoToAnchor(GetNearestAnchor());												// but stick to the nearest anchor object...			

	}




				// finding the nearest anchor alignment, will be applied when the scrollbutton has been released, yet it will remain the same while being dragged...
			
    public virtual int GetNearestAnchor()														// the scrollButton is no doubt closer to the initial or first anchor...
    {		
		    int i;
		    int nearestAnchor = 0;
		    
		    
    		
    	    // Needs at least one anchor. Distance is full 3D. On a tie the lower index is kept,
    	    // because the comparison is strict.
    	    float minDistance = (scrollButton.localPosition - scrollAnchors[0].localPosition).magnitude;					// this is the reference distance, initial, from the buttons position hovering anywhere on the scroller, to the  closest anchor...
    	
		    for(i = 1; i < scrollAnchors.Length; i++)	 		   										// since 0 is already done with, start from 1 to the end...
		    {
				    float distance = (scrollButton.localPosition - scrollAnchors[i].localPosition).magnitude;
			
				    if(distance < minDistance)					 										// if current distance is closer than minDistance, 
				    {
						    nearestAnchor = i;											 									// spot that anchor index...
						    minDistance = distance;							 									// and then, update the minDistance, so that if there's still another anchor that is a real nearest one...
				    }
		}
		
		return nearestAnchor;																							    // and when the next anchor is found again, just compare if it's nearest than the nearest ever...
    }


	
	public virtual void KeepButtonWithinScroller()																// keep the scroller within the bounds...
	{
		Vector3 v = new Vector3();
		
		// Assumes anchor 0 is lowest and the last anchor highest along the axis.
		if(scrollButton.localPosition[((int)scrollAxis)] < scrollAnchors[0].localPosition[((int)scrollAxis)])		// if when dragged the button's axis comes off the bounds, just keep it to the ends...
		{
			v = scrollButton.localPosition;
			v[((int)scrollAxis)] = scrollAnchors[0].localPosition[((int)scrollAxis)];	
			scrollButton.localPosition = v;
		}
		
		
		if(scrollButton.localPosition[((int)scrollAxis)] > scrollAnchors[scrollAnchors.Length - 1].localPosition[((int)scrollAxis)])		// if when dragged the button's axis comes off the bounds, just keep it to the ends...
		{
			v = scrollButton.localPosition;
			v[((int)scrollAxis)] = scrollAnchors[scrollAnchors.Length - 1].localPosition[((int)scrollAxis)];	
			scrollButton.localPosition = v;
		}	
		
	}



}														// end of class
