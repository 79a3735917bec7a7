using UnityEngine;

[System.Serializable]
public class ScrollGUIElements : MonoBehaviour
{
	public bool running;
	
	public int startElementSnapTo;
	public ScrollDir scrollDir;
	private Vector3 dir = new Vector3(1, 0, 0);
	public GameObject[] buttons;
	public float buttonSpace;
	public bool manuallySpaceButtons;
	public float[] manualButtonSpaces;
	public bool reverseFingerMovement = true;
	private int swipeDirection;
	private int axis;
	public float movementSensitivity = 0.035f;
	public float outsideLimit;
	public float buttonsAwayFromEndToReachStart;
	private bool manualScrolling;
	private bool autoScrolling;
	public bool allowMomentum = true;
	public float momentumDamping = 1.0f;
	public bool allowSnapToElements = true;
	public float autoScrollSpeed = 6;
	
	private ScaleUpDown[] buttonScalers;
	
	private int closestButton;
	
	//vars for scale
	public int currentElement;
		
	//a boolean allows us to turn on or off the animation
	public bool allowScaling;
	//a value that allows us to manipulate the acceleration of the effect
	public float scaleDamping;
	//a boolean allows us to turn on or off the animation
	public bool allowFading;
	// the start and end fade boundry for the buttons
	public Vector2 fadeBoundary;
	
	public float buttonPressThreshold;
	public float buttonMoveThreshold;
	
	public AreaPressed areaPressed;
	
	
	//new gui scroll system
	private Vector2 startTouchPos;
	private Vector2 touchMovement;
	private Vector3 lastFramePos;
	
	private bool scrollerHasMovedEnoughToDisableButtons;
	
	// the amount of momentum to apply to the scroller after release 
	private float momentumSpeed = 0;
	private Vector3 startOffset;
	private Vector3 startPos;
	private Vector3 startLocalPos;
	private Vector3 offset;
	
	// automated movement vars
	private float autoScrollTimer;
	private Vector3 targetAutoLerpPos;
	private Vector3 startAutoLerpPos;
	
	public Vector2 outsideLimits;
	
	private Vector3[] originalButtonScales;
	
	private float scrollWidth;
	
	private float positionPercentage;
	
	public void Awake () 
	{
		//save a value for easy reset
		startLocalPos = transform.localPosition;
		buttonScalers = new ScaleUpDown[0];
		RunSetup();
	}

	public void RunSetup () 
	{
		//check dir enum and setup - this only makes the transform and button movements easier, and could be based off local/world
		switch (scrollDir)
		{
			case ScrollDir.horizontal :									
				dir = Vector3.right;
				axis=0;
			break;
			case ScrollDir.vertical :									
				dir = -Vector3.up;						
				axis=1;
			break;
		}
		
		//just to make sure the Scroller is back in position, pretty important to have when you can mess around with the values above
		transform.localPosition = startLocalPos;
		int i=0;
		
		//if allowing scaling then initialize the vector3 scales used later to apply scaling;
		if (allowScaling)
		{
			originalButtonScales = new Vector3[buttons.Length];
			i=0;
			for (;i<originalButtonScales.Length;++i)
			{
				originalButtonScales[i]=buttons[i].transform.localScale;
			}
		}
		//calculate whether to adjust the direction for manual movement - stored so we don't have to test for it during Update
		if (reverseFingerMovement) swipeDirection = 1;else swipeDirection = -1;
		
		//just to prevent errors for the tutorials
		if (buttons.Length>0)
		{
			//initialization
			startPos = transform.position;					
			
			//compile a threshold of the buttons sides, and a boundary to dictate when they get culled from the scroll area
			outsideLimits = new Vector2(-(startLocalPos.x+((buttonSpace)*(buttons.Length-1))+outsideLimit)+(buttonsAwayFromEndToReachStart*buttonSpace),startLocalPos.x+outsideLimit);
			//if the driection is negative reverse the boundaries
			if (dir[axis]<0)
			{
				// For vertical the limits are swapped because dir points down. The example becomes
				// (1, -9).
				if (outsideLimits.x>0)outsideLimits.x=0;
				outsideLimits = new Vector2(outsideLimits.y,outsideLimits.x);
			}
			// Negative after the vertical swap. The horizontal example gives 10.
			scrollWidth = outsideLimits.y-outsideLimits.x;
						
		}//end buttons.length
		
		//retrieve the ScaleUpDown components from the buttons, make sure they have it, can also be used to limit the affected buttons
		if (buttons.Length>0)
		{
			buttonScalers = new ScaleUpDown[buttons.Length];
			i=0;
			for (;i<buttons.Length;++i)
			{
				buttonScalers[i]=buttons[i].GetComponent("ScaleUpDown") as ScaleUpDown;
				// Button i lands i*buttonSpace along dir from the scroller's origin, however often
				// this runs.
				if (!manuallySpaceButtons)buttons[i].transform.localPosition= buttonSpace*i*dir;
			}
			// Needs buttonScalers filled first. SnapToElement below runs it again for the start
			// element.
			DisableInactiveComponents();
			
			//start fading
			if (allowFading)FadeButtons();
						
			//set the first element set by Scroller
			SnapToElement(startElementSnapTo);
			
		}//end buttons.length		
	}

	public void LateUpdate () 
	{
		//running control boolean
		if (running)
		{
			//if a mouse click is sensed, it's a new movement
			if (!manualScrolling && Input.GetMouseButtonDown(0))
			{
				scrollerHasMovedEnoughToDisableButtons=false;
				bool test = false;
				// Without an areaPressed, any click anywhere starts a drag.
				if (areaPressed)
				{
					if (areaPressed.ButtonIsPressed())test = true;
				}else test = true;
				
				if (test)
				{
					autoScrolling = false;
					//the mouse position of the starting touch
					startOffset = transform.localPosition;
					touchMovement = new Vector2(0,0);
					startTouchPos = Input.mousePosition;
					manualScrolling = true;
				}//end if test
			}
			//if finger is currently being used
			if (manualScrolling)									
			{
				//the finger movement, axis variable used to control X and Y movements(0 and 1)															
				touchMovement = (Vector2)((Input.mousePosition-(Vector3)startTouchPos)*movementSensitivity*swipeDirection);						
				
				//record position for momentum and for disabling buttons
				offset = startOffset+touchMovement[axis]*dir;
				transform.localPosition = offset;
				//if the mouse button is released
				if (Input.GetMouseButtonUp(0))
				{
					// With momentum on, release never triggers a snap. The two modes are
					// exclusive.
					if (allowMomentum)
					{		
						momentumSpeed = (transform.localPosition-lastFramePos)[axis];
						if (axis==1)momentumSpeed=-momentumSpeed;						
					}else if (allowSnapToElements)//pull back into view, and snap to nearest element, if momentum doesn't interfere, just snap to the closest element
					{
						StartLerpToNearest();
						autoScrolling =true;
					}
					manualScrolling=false;
				}
				//remember last pos for momentum calculation on mouse up
				if (allowMomentum)lastFramePos=transform.localPosition;
				
				//disable the button script if the scroller has moved far enough using the buttonPressThreshold.
				if (!scrollerHasMovedEnoughToDisableButtons && buttonPressThreshold>0)
				{
					float newDist = Mathf.Abs(transform.localPosition[axis]-startOffset[axis]);
					if (newDist>buttonPressThreshold)
					{
						UIManager.inst.DropAllButtonLinks();
						scrollerHasMovedEnoughToDisableButtons=true;
					}
				}
			}//end if (manual scroll)								
			//pulls the scroller back into view if it went past the buttons bounds on either end
			if (transform.localPosition[axis]<outsideLimits.x*dir[axis])MovedBeforeTheStart();						
			if (transform.localPosition[axis]>outsideLimits.y*dir[axis])MovedPastTheEnd();
			
			//activate animations on the UpDownMonos, just checking for the mono component here 
			if (allowScaling)ScaleButtons();
			//fading effect
			if (allowFading)FadeButtons();
		}//end if (running)
		
		//run this even if we aren't currently running, for a smooth transition when scroller is disabled
		//if autoscrolling to an element
		if (autoScrolling)
		{
			// Speed 6 completes the lerp in about 1/6 s. Vector3.Lerp clamps t, so a timer past 1
			// lands exactly on the target.
			autoScrollTimer+=Time.deltaTime*autoScrollSpeed;
			transform.localPosition= Vector3.Lerp(startAutoLerpPos, targetAutoLerpPos, autoScrollTimer);
			if (autoScrollTimer>1)
			{
				autoScrollTimer=0;
				autoScrolling=false;
			}
			
		}//end if autoScrolling
		
		//if running momentum
		if (momentumSpeed!=0)
		{
			transform.localPosition=transform.localPosition+momentumSpeed*dir;
			// Linear decay clamped at zero instead of overshooting. At 60 fps with damping 1, a
			// speed of 0.5 stops after about 30 frames.
			if (momentumSpeed<0)
			{
				momentumSpeed+=Time.deltaTime*momentumDamping;
				if (momentumSpeed>0)momentumSpeed=0;
			}else
			{
				momentumSpeed-=Time.deltaTime*momentumDamping;
				if (momentumSpeed<0)momentumSpeed=0;
			}
		}//end if momentum
		
		if (running)CalculatePositionAsPercentage();
	}
	
	public void MovedBeforeTheStart () 
	{
		transform.localPosition = startLocalPos+outsideLimits.x*dir;		
		momentumSpeed=0;
	}
	
	public void MovedPastTheEnd () 
	{
		transform.localPosition = startLocalPos+outsideLimits.y*dir;		
		momentumSpeed=0;
	}

	public void CalculatePositionAsPercentage () 
	{
		// Ratio against the upper limit only. Outside the limits it leaves 0..1, and an upper
		// limit of 0 gives infinity or NaN.
		positionPercentage = transform.localPosition[axis]/outsideLimits.y;
	}
	
	public float GetPositionPercentage() 
	{
		return positionPercentage;
	}
	
	public void ScaleButtons () 
	{
		bool applyFinalScaleIncrease=true;
		for (int h=0;h<buttons.Length;++h)
		{
			// Distance from the scroller's world origin recorded at setup, on the scroll axis
			// only.
			float newDist = Mathf.Abs(buttons[h].transform.position[axis]-startPos[axis]);
			// Float division: a distance or damping of 0 gives infinity, which the cap turns into
			// 1. E.g. damping 0.5, distance 4 gives 0.5.
			float scaleModifier = 1/(newDist*scaleDamping);									
			if (scaleModifier>1)scaleModifier=1;
			if (h==currentElement)
			{
				// The ScaleUpDown extra is added only while the current element is within
				// full-scale range.
				if (scaleModifier<1)applyFinalScaleIncrease=false;
			}
			buttons[h].transform.localScale = new Vector3(scaleModifier*originalButtonScales[h].x,scaleModifier*originalButtonScales[h].y,scaleModifier*originalButtonScales[h].z);
		}
		if (applyFinalScaleIncrease)
		{
			if (buttonScalers[currentElement])buttons[currentElement].transform.localScale=buttons[currentElement].transform.localScale+buttonScalers[currentElement].GetCurrentScaleDifference();
		}
	}
	
	public void FadeButtons ()
	{
		int h=0;
		for (;h<buttons.Length;++h)
		{
			float newDist = Mathf.Abs(buttons[h].transform.position[axis]-startPos[axis]);
			Debug.Log("Fading element "+h+" "+newDist);
			if (newDist<=fadeBoundary.y)
			{
				if (newDist>fadeBoundary.x)
				{
					// E.g. boundary (2, 6) and distance 4 gives 1 - 2/4 = 0.5. Within x it stays
					// fully opaque, and beyond y it gets no value.
					float passAlpha = 1-((newDist-fadeBoundary.x)/(fadeBoundary.y-fadeBoundary.x));
					Debug.Log("Fading element "+h+" "+passAlpha);
				}
			}
		}
	}	
	
	public void SnapToElement (int n)
	{
		//set the scroller to be at the position given by the element required		
		offset = startLocalPos+-(buttonSpace*n*dir);
		transform.localPosition = offset;
		currentElement = n;
		if (gameObject.active)DisableInactiveComponents();		
	}

	public void StartAutoLerp (int n)
	{
		//SNAP
		if (n>buttons.Length-1)n=buttons.Length-1;
		if (n<0)n=0;
		//set the scroller to be at the position given by the element required		
		startAutoLerpPos = transform.localPosition;
		targetAutoLerpPos = startLocalPos+-(buttonSpace*n*dir);
		autoScrollTimer = 0;
		autoScrolling = true;	
		currentElement = n;
		DisableInactiveComponents();		
	}
	
	public void SetScrollPositionByPercentage (float f)
	{
		//normally just for tutorials, doesn't do anything special, just mimics a start lerp
		startAutoLerpPos = transform.localPosition;
		targetAutoLerpPos = startLocalPos-Mathf.Abs(scrollWidth)*f*dir;
		// Starting at 0.25 covers a quarter of the distance immediately.
		autoScrollTimer = 0.25f;
		autoScrolling = true;
	}
		
	public void StartLerpToNearest ()
	{
		//calculate the closest button
		bool overScrolledBeforeRelease = false;
		int lastClosest = 0;
		//test whether the finger has actually moved far enough to warrant a new button in focus
		if (Mathf.Abs(buttons[currentElement].transform.position[axis]-startPos[axis])>buttonMoveThreshold)
		{
			//test whether finger was released when the scroller was past the first element
			if (transform.localPosition[axis]<0)
			{
				//test whether finger was released when the scroller was past the last element
				if (transform.localPosition[axis]>outsideLimits.y+outsideLimit)
				{
					//set true and remember last button visited, AKA backup the closest button to the last element
					overScrolledBeforeRelease=true;
					lastClosest = closestButton;
				}
			}//this allows us to solve the distance problem when they release the scroller after they have overscrolled to the end, normally triggers the first element to be the nearest
			
		}//end ( buttonMoveThreshold )
		
		//if the last element hasn't been over scrolled
		if (!overScrolledBeforeRelease)closestButton=0;
		else
		{
			//over scrolled and the first element is nearest, work out how to deal with broken distance calculation here
			if (lastClosest==0)closestButton=1;
			else closestButton=0;
		}
		
		//otherwise start the scroller by finding the nearest element and start lerping that direction, again we use vector3.magnitude to calculate distance between the given values
		for (int j=0;j<buttons.Length;++j)
		{
			// if the button is closer than the current nearest
			if ((buttons[j].transform.position-startPos).magnitude<(buttons[closestButton].transform.position-startPos).magnitude)
			{
				//always remember that last button off if overscrolled ( "if ( buttonMoveThreshold )" is false above )
				if (!overScrolledBeforeRelease)closestButton = j;
				//if the last button is off we must ignore it when picking another button only because when the scroller is over scrolled it messes with the distance calculation
				else
				{
					//just remember the closest button
					if (lastClosest!=j)closestButton = j;					
				}
				
			}
		}
		//finally start the scroller moving
		StartAutoLerp(closestButton);
		//we pass the closestButton value a little higher to the currentElement value by running the StartAutoLerpfunction
	}
	
	public void DisableInactiveComponents () 
	{
		for (int j=0;j<buttonScalers.Length;++j)
		{
			if (buttonScalers[j])
			{
				if (currentElement==j)buttonScalers[j].EnableScaler();
				else buttonScalers[j].DisableScaler();
			}
		}
	}//end function		
	
	public bool CheckFrontButtonPressed (int n)
	{
		float move = Mathf.Abs((buttons[n].transform.position-startPos).magnitude);
		// True only when the button's 3D distance from the origin is under buttonPressThreshold.
		if (move<buttonPressThreshold)
		{
			return true;
		}
		return false;
	}//end function		
	
	public void StartScroller()
	{
		running=true;
		// Clears any drag in progress so it doesn't resume from a stale start position.
		manualScrolling = false;
	}

	public void StopScroller()
	{
		running=false;
		manualScrolling = false;
		
	}	
	
	public bool GetScrolling()
	{
		// Momentum movement isn't counted as scrolling.
		if (!manualScrolling && !autoScrolling)return false;
		else return true;
	}	
	
	public void ManuallySetEndLimit(float endLimit)
	{
		// scrollWidth isn't recomputed, so SetScrollPositionByPercentage keeps the width from
		// RunSetup.
		outsideLimits = new Vector2(startLocalPos.x+outsideLimit,endLimit);
		//these are the vertical scroller's slots; a horizontal one has them the other way round, as in RunSetup
		if (dir[axis]>0)outsideLimits = new Vector2(outsideLimits.y,outsideLimits.x);
	}	
}//end class
