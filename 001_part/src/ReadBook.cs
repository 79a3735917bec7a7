/*
 * Runs the character's book-reading activity: it picks up a book, reads it for a time set by the
 * book's value, then puts it down and hands off to a feedback state. Enter spawns hidden closed
 * and open book models on the hand colliders and copies the current book's texture, value and id.
 * UpdateCurrentState waits for the pickup animation, switches to the reading loop and starts the
 * on-screen timer; when that timer runs out it grants smart and entertainment, records the book as
 * read and starts ReturnAndGiveFeedback. Exit clears the per-visit flags and destroys the spawned
 * models. Start must run before Enter, which uses the hand transforms and animation speeds it
 * caches.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class ReadBook : BaseState {

#region Local Variables
	// Transform that serves as a reference to move the teddy bear with the mouse click
	private Transform bellyBone;
	// The animation already has the speed setup, since changing the speed in the animation tab undoes the coordinate setup
	private float in_animation_speed;
	private float out_animation_speed;
	// The time for the transition state in the animations to change to the main state (Use Values)
	private float transitionTime;
	private float startAnimationTime;
	// Helper bool to know if we already changed state (to avoid more calls to the new state)
	private bool hasChangedState;
	
	public enum BookTypes {
		book = 1,
		news = 2,
		magazine = 3
	};
	/// <summary>
	/// Chooses which closed/open prefab pair Enter spawns.
	/// </summary>
	public BookTypes bookCurrentType = BookTypes.book;
	
	private AudioClip bookAudioClip;
	/// <summary>
	/// Keeps PlaySoundIntermitenly from queuing another sound while one is pending or still
	/// playing.
	/// </summary>
	private bool blockNewAudioCalls = false;
	/// <summary>
	/// At 0 the stored clip plays first; every later iteration plays a random "reading_alt" clip
	/// instead.
	/// </summary>
	int currentSoundIteration = 0;
	private int bookID;

	private string in_animation = "Picking_up_book";
	private string state_animation = "Reading";
	private string out_animation = "Putting_down_book";

	/// <summary>
	/// Expression names that AnimateExpressions steps through while reading; the order here is the
	/// display order.
	/// </summary>
	private UnityScript.Lang.Array readFaceTex = new UnityScript.Lang.Array();

	/// <summary>
	/// Counts Execute calls during this visit and is passed as the cycle count for the
	/// entertainment reward.
	/// </summary>
	int cyclesCounter = 0;

	/// <summary>
	/// Absolute time of the next expression step; Enter sets it to three seconds ahead and each
	/// step adds its lapse.
	/// </summary>
	private float animTimer = 0.5f;
	private int count;

	/// <summary>
	/// True from the start of the reading loop until the reward or an interrupt, and gates
	/// expression cycling.
	/// </summary>
	public bool playReadingAnimation;

	// To know if we entered the state while already sitting at the chair
	public bool enterAtChair = false;
	/// <summary>
	/// Multiplies the entertainment gain given when reading finishes.
	/// </summary>
	public float chair_mod = 1;
	public float desk_mod = 1;
	public float bookCase_mod = 1;
	/// <summary>
	/// Used both as the reading duration in seconds and as the smart gain.
	/// </summary>
	private float bookValue;

	public Transform bookPF;
	public Transform openBookPF;
	public Transform newsPF;
	public Transform openNewsPF;
	public Transform magazinePF;
	public Transform openMagazinePF;

	/// <summary>
	/// When set, ReturnAndGiveFeedback comes back to this state after the feedback instead of going
	/// to idle.
	/// </summary>
	[HideInInspector]
	public bool anotherBookCalled = false;


	private Transform rightHand;
	private Transform leftHand;
	private Transform closedBook;
	private Transform openBook;
	private float timeStart;
	/// <summary>
	/// Absolute end time of reading; reset to Time.time + bookValue when the reading loop begins.
	/// </summary>
	private float timeReading;
	private float smartAtStart;
	private float smartUpdate;

	#endregion

	public override void Start ()
	{
		id = 30;
		base.InitComponents();
		bellyBone = transform.Find("garsadex_armature/Root/Spine_1/BellyCollider");
		// Cached so transition waits can divide clip length by speed.
		in_animation_speed = animation[in_animation].speed;
		out_animation_speed = animation[out_animation].speed;

		// initialize other refs

		rightHand = control.rightHandCollider;
		leftHand = control.leftHandCollider;

		readFaceTex.Push("reading");
		readFaceTex.Push("lookingDown_1");
		readFaceTex.Push("lookingDown_2");

	} 
	
	public override void Enter()
	{
		// For playing audio
		currentSoundIteration = 0;
		
		// Let the fsm for execute calls
		hasChangedState = false;
		
		// Play the pickup book animation 
		animation.CrossFade(in_animation);
		// Absolute end of the pickup animation, e.g. a 2 s clip at speed 0.5 ends 4 s from now.
		transitionTime = Time.time+animation[in_animation].clip.length/in_animation_speed;
		startAnimationTime = Time.time + 0.5f;
		
		// Pick the prefabs for the current book type
		Transform closedPF = null;
		Transform openPF = null;
		switch(bookCurrentType)
		{
		case BookTypes.book:
			closedPF = bookPF;
			openPF = openBookPF;
			break;
		case BookTypes.news:
			closedPF = newsPF;
			openPF = openNewsPF;
			break;
		case BookTypes.magazine:
			closedPF = magazinePF;
			openPF = openMagazinePF;
			break;
		}

				// The closed model follows the right hand and the open one the left; both start
				// hidden and are shown by GetBookFromShelf or OpenBook.
				closedBook = (Transform)GameObject.Instantiate( closedPF, rightHand.position, rightHand.rotation);
				closedBook.parent = rightHand;
				closedBook.gameObject.SetActiveRecursively(false);

openBook = (Transform)GameObject.Instantiate( openPF, leftHand.position, leftHand.rotation );
// Turns the open mesh 180 degrees about Y relative to the spawned orientation.
openBook.Find("OpenMesh").transform.rotation *= Quaternion.Euler(0, 180, 0);
openBook.parent = leftHand;
openBook.gameObject.SetActiveRecursively(false);

		// Without a current book, bookValue and bookID keep whatever the previous visit left in
		// them.
		if(control.currentBook != null) {

		openBook.Find("OpenMesh").renderer.material.mainTexture = control.currentBook.bookTexture;
				closedBook.Find("ClosedMesh").renderer.material.mainTexture = control.currentBook.bookTexture;

		bookValue = control.currentBook.value;
		bookID = control.currentBook.id;
		timeStart = Time.time;
		timeReading = Time.time + 1000;
		smartAtStart = control.smart;
		smartUpdate = bookValue;
		}

		// Expression cycling starts three seconds after entering.
		animTimer = Time.time+3;

		// Seated entry: 0.5 is an absolute time already in the past, so the reading loop starts on
		// the next update, and the open book shows at once.
		if(enterAtChair) {
			transitionTime = 0.5f;
			OpenBook();
		}
	} 
	
	public override void Execute()
	{
		// Decay values
		cyclesCounter++;
		control.Action_Sleep(control.sleepLoss, -StatMods.na, stMng.GetCycles());
		control.Action_Food(control.hungerLoss, -StatMods.na, stMng.GetCycles());
		control.Action_Hygiene(control.hygieneLoss, -StatMods.na, stMng.GetCycles());
		control.Action_Fitness(control.fitnessLoss, -StatMods.na, stMng.GetCycles());
	}
	
	public override void UpdateCurrentState()
	{
		// Position the bear
		transform.position = GameObject.Find("Waypoints/Wp_ReadBook").transform.position;
		
		if(playReadingAnimation){
			// Each step waits a random 1 to 3 seconds before the next expression.
			AnimateExpressions(readFaceTex,(UnityEngine.Random.value*2)+1,true,false);
		}
		
		// Once the reward is given or an interrupt began, nothing below runs again.
		if(hasChangedState) return;
		
		if(Time.time > transitionTime)
		{
			// Play the reading animation 
			animation.CrossFade(state_animation);
			// CrossFade is repeated every frame, but this guard sets the deadline and starts the
			// timer only once; e.g. a bookValue of 30 ends reading 30 s later.
			if(!playReadingAnimation) {
				timeReading = Time.time + bookValue;
				ActionTimerControl.inst.StartTimer(Time.time, timeReading);
				playReadingAnimation = true;
			}
		}
		
		// Reading is over: give rewards once, mark the book read, then put the book down.
		if(playReadingAnimation && Time.time >= timeReading) {
			hasChangedState = true;
			
			// smart, gained from the book value
			control.Action_Smart(smartUpdate, 1, 1);
			
			// ent
			control.Action_Entertainment(control.entGain, StatMods.tiny*chair_mod, cyclesCounter);
			
			ReadBooksControl.inst.ReadBook(bookID);
			
			StartCoroutine("ReturnAndGiveFeedback");
		}
	}
	
	public override void Exit()
	{
		// Resets the flags Enter does not reset, so the next visit starts clean.
		anotherBookCalled = false;
		enterAtChair = false;
		cyclesCounter = 0;
		playReadingAnimation = false;
		ActionTimerControl.inst.HideTimer();
		// With no current book there is no book resource to unload.
		if(control.currentBook != null)
			AssetBundleHandler.inst.UnloadResource(control.currentBook.id);
		// Stops any pending return coroutine and sound coroutine before their targets are
		// destroyed.
		StopAllCoroutines();
		if(openBook!=null)
			Destroy(openBook.gameObject);
		if(closedBook!=null)
			Destroy(closedBook.gameObject);
		
		XPHelper.instance.AddXPFirstTimeOnly("HasReadABook", XPHelper.instance.xp_readingBook);
		
		blockNewAudioCalls = false;
		bookAudioClip = null;
		currentSoundIteration = 0;

	}
	
	public override void ReturnAndChangeState ()
	{
		// Interrupt path: cancels the reward coroutine and blocks the reward check, then leaves
		// via GoToNextState with no celebration.
		StopCoroutine("ReturnAndGiveFeedback");
		hasChangedState = true;
		control.StartCoroutine_Auto(control.PlayAudioClip("all_right", false, 0));
		StartCoroutine("ReturnChangeStateCoroutine");
	}
	
	private IEnumerator ReturnChangeStateCoroutine()
	{
		ActionTimerControl.inst.HideTimer();
		playReadingAnimation = false;
		animation.CrossFade( out_animation);

		// Waits for the put-down animation at its cached speed before changing state.
		yield return new WaitForSeconds(animation["Putting_down_book"].clip.length / out_animation_speed);
		
		stMng.GoToNextState();
	}
	
	private IEnumerator ReturnAndGiveFeedback ()
	{
		ActionTimerControl.inst.HideTimer();
		playReadingAnimation = false;
		animation.CrossFade( out_animation);
		
		yield return new WaitForSeconds(animation["Putting_down_book"].clip.length / out_animation_speed);
		// Celebration runs first, then idle, or this state again when another book was requested.
		BaseState nextState = stMng.idle;
		if(anotherBookCalled)
			nextState = this;
		stMng.RunFeedbackState("bookCelebration", nextState);
	}
	
	IEnumerator PlaySoundIntermitenly() {
		// Clears the block once the previous sound has finished.
		if(blockNewAudioCalls && !control.audio.isPlaying) blockNewAudioCalls = false;
		if(!blockNewAudioCalls && control.canInteract)
		{
			blockNewAudioCalls = true;
			// After one second it checks canInteract again, since interaction may have ended
			// meanwhile.
			yield return new WaitForSeconds(1);
			if(control.canInteract)
			{
				if(currentSoundIteration==0)
				{
					if(!control.audio.isPlaying)
					{
						control.PlayStoredAudioClip();
						currentSoundIteration++;
					}
				}
				else
				{
					if(!control.audio.isPlaying)
					{
						control.PlayRdmAudioClip("reading_alt", 5, 1);
						currentSoundIteration++;
					}
				}
			}
		}
	}
	
	private void AnimateExpressions(UnityScript.Lang.Array array, float lapse, bool loop, bool randomize){
		if(Time.time>animTimer){

			StartCoroutine(PlaySoundIntermitenly());

			// With three names and loop set, count goes 0→1→2→0, so the first step shows
			// "lookingDown_1".
			if(count<array.length-1){
				count++;
			}else if(loop){
				count = 0;
			}else{
				count = array.length-1;
				playReadingAnimation = false;
				
			}

			// Adds to the previous target time rather than to now, so a late frame does not shift
			// the schedule.
			animTimer += lapse;
		
			if(randomize)SendMessage("SetFacialExpression", array[(int)Mathf.Floor(UnityEngine.Random.value*array.length)],SendMessageOptions.DontRequireReceiver);
			else SendMessage("SetFacialExpression", array[count],SendMessageOptions.DontRequireReceiver);
		}
	}

	#region Book3D control
	public override void GetBookFromShelf()
	{
		closedBook.gameObject.SetActiveRecursively(true);
	}
	
	public override void OpenBook()
	{
		if(closedBook!=null)
			closedBook.gameObject.SetActiveRecursively(false);
		if(openBook!=null)
			openBook.gameObject.SetActiveRecursively(true);
	}
	
	public override void CloseBook()
	{
		if(closedBook!=null)
			closedBook.gameObject.SetActiveRecursively(true);
		if(openBook!=null)
			openBook.gameObject.SetActiveRecursively(false);
	}
	
	public override void ThrowBook()
	{
		if(closedBook!=null)
			closedBook.gameObject.SetActiveRecursively(false);
	}
	#endregion
	
	#region Events
	public override IEnumerator OnMouseClick()
	{
		// Dragging is ignored once the state is leaving.
		if(!hasChangedState)
			control.StartCoroutine_Auto(control.Action_DragGarsadex());
		yield break;
	}
	
	public override IEnumerator OnVerticalTilt(float ang)
	{
		if(!hasChangedState) control.Action_LoseVerBalance(ang);
		yield break;
	}
	#endregion
	
	public override void SetAudioClip(AudioClip audioClip) 
	{
		bookAudioClip = audioClip;
	}

}
