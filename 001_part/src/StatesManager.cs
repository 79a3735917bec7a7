/*
 * Runs the character as a state machine whose states are components added to this same game object
 * in Start. Each frame, Update lets the current state update itself. When the seconds since
 * lastUpdate reach timerTick, it runs a tick: the current state's Execute, a happiness
 * recalculation from the controller's stats, and timerTick moved on by timerLapse. The first tick
 * also applies the cycles elapsed since the stored last-update time, and so does each resume from
 * pause after that. ChangeState exits the old state, enters the new one, saves some states and
 * restarts the tick timer. The ChangeStateAfterCheck overloads may first route a change through
 * ReturnAndChangeState or a walk to a waypoint.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;

[System.Serializable]
public class StatesManager : MonoBehaviour
{
	/// <summary>
	/// Threshold in seconds, compared against the time since lastUpdate. Update fires a tick once
	/// that time reaches it, and ResetTimeTick or a catch-up sets it back to the current elapsed
	/// time.
	/// </summary>
	public float timerTick = 0f;
	/// <summary>
	/// Seconds per simulated cycle. It is both the step added to timerTick after each tick and the
	/// divisor that turns elapsed seconds into cycles.
	/// </summary>
	public float timerLapse = 0f;
	public Controller charControl; // access to character controller
    public bool verbose = true;
	
	// all states
	[System.NonSerialized]
	public Idle idle;
	[System.NonSerialized]
	public Eat eat;
	[System.NonSerialized]
	public Sleep sleep;
	[System.NonSerialized]
	public WakeUpTired wakeUpTired;
	[System.NonSerialized]
	public WakeUpFresh wakeUpFresh;
	[System.NonSerialized]
	public Drag drag;
	[System.NonSerialized]
	public Fall fall;
	[System.NonSerialized]
	public Land land;
	[System.NonSerialized]
	public Shower shower;
	[System.NonSerialized]
	public WalkTo walkTo;
	[System.NonSerialized]
	public PokedHead pokedHead;
	[System.NonSerialized]
	public PokedBelly pokedBelly;
	[System.NonSerialized]
	public Hifive hifive;
	[System.NonSerialized]
	public Tickled tickled;
	[System.NonSerialized]
	public Stagger stagger;
	[System.NonSerialized]
	public ScreenBump screenBump;
	[System.NonSerialized]
	public Satisfied satisfied;
	[System.NonSerialized]
	public NotSatisfied notSatisfied;
	[System.NonSerialized]
	public Slide slide;
	[System.NonSerialized]
	public GetUp getUp;
	[System.NonSerialized]
	public FallBack fallBack;
	[System.NonSerialized]
	public ScreenBack screenBack;
	[System.NonSerialized]
	public ChangeClothes changeClothes;
	[System.NonSerialized]
	public JumpRope jumpRope;
	[System.NonSerialized]
	public Feedback feedback;
	[System.NonSerialized]
	public SitOnCouch sitOnCouch;
	[System.NonSerialized]
	public RunInMachine runInMachine;
	[System.NonSerialized]
	public PlayComputer playComputer;
	[System.NonSerialized]
	public SitOnChair sitOnChair;
	[System.NonSerialized]
	public ReadBook readBook;
	[System.NonSerialized]
	public Dance dance;
	[System.NonSerialized]
	public PlayConsole playConsole;
	[System.NonSerialized]
	public WatchTV watchTV;
	[System.NonSerialized]
	public LoseBalance loseBalance;
	[System.NonSerialized]
	public GoForJob goForJob;
	[System.NonSerialized]
	public Peek peek;
	[System.NonSerialized]
	public JumpTrampoline jumpTrampoline;
	[System.NonSerialized]
	public AerialMove aerialMove;
	

	[System.NonSerialized]
	public BaseState currentState; // current state
	[System.NonSerialized]
	public BaseState previousState; // previous state
	[System.NonSerialized]
	public BaseState nextState; // queued state
	
	/// <summary>
	/// Filled by SetLastSessionState, and null when the id has no matching state.
	/// </summary>
	public BaseState lastSessionState;
	
	private HappinessClass happiness;

	// jumprope
	public Transform skipRope;
	public Vector3 skipRopeOffset = new Vector3(1.08f,-0.03f, -0.16f);
	public float skipRopeSpeed = 1000f;

	// readbook
	public Transform book;
	public Transform openBook;
	public Transform news;
	public Transform openNews;
	public Transform magazine;
	public Transform openMagazine;

	// sleep
	public Transform pillow;

	// play console
	public Transform consoleController;

	// eat
	public GameObject currentDrink;
	public int currentDrinkID;

	private float dbUpdateTime = 10;
	private float dbUpdateLapse = 10;
	
	[System.NonSerialized]
    public static StatesManager instance;

	public BaseRoom currentRoom;
    
	public void Awake()
	{
		instance = this;
        
		happiness = new HappinessClass();
		// Seven weights are passed in the same order that UpdateValues later takes the stats:
		// sleep, hunger, hygiene, entertainment, fitness, smart, social.
		happiness.Init(0.1f, 0.1f, 0.1f, 0.18f, 0.1f, 0.17f, 0.25f);
		
		// lastUpdate is still 0 here, so timerTick starts at the full current Unix time and no
		// tick fires until Start, once the saved stats are read, or a state change resets it.
		ResetTimeTick();
		lastUpdate = UnixTime.GetUnixTime();
	}
	
	public IEnumerator Start()
	{               
		charControl = (Controller) GetComponent(typeof(Controller));

		// create all states and add them to the game object
		idle = (Idle)gameObject.AddComponent(typeof(Idle));
		eat = (Eat)gameObject.AddComponent(typeof(Eat));
		// A local named sleep is declared further down in this method, and a C# local's scope
		// covers the whole block. The field therefore has to be reached through this.sleep.
		this.sleep = (Sleep)gameObject.AddComponent(typeof(Sleep));
		wakeUpTired = (WakeUpTired)gameObject.AddComponent(typeof(WakeUpTired));
		wakeUpFresh = (WakeUpFresh)gameObject.AddComponent(typeof(WakeUpFresh));
		drag = (Drag)gameObject.AddComponent(typeof(Drag));
		fall = (Fall)gameObject.AddComponent(typeof(Fall));
		land = (Land)gameObject.AddComponent(typeof(Land));
		shower = (Shower)gameObject.AddComponent(typeof(Shower));
		walkTo = (WalkTo)gameObject.AddComponent(typeof(WalkTo));
		pokedHead = (PokedHead)gameObject.AddComponent(typeof(PokedHead));
		pokedBelly = (PokedBelly)gameObject.AddComponent(typeof(PokedBelly));
		hifive = (Hifive)gameObject.AddComponent(typeof(Hifive));
		tickled = (Tickled)gameObject.AddComponent(typeof(Tickled));
		stagger = (Stagger)gameObject.AddComponent(typeof(Stagger));
		screenBump = (ScreenBump)gameObject.AddComponent(typeof(ScreenBump));
		satisfied = (Satisfied)gameObject.AddComponent(typeof(Satisfied));
		notSatisfied = (NotSatisfied)gameObject.AddComponent(typeof(NotSatisfied));
		slide = (Slide)gameObject.AddComponent(typeof(Slide));
		getUp = (GetUp)gameObject.AddComponent(typeof(GetUp));
		fallBack = (FallBack)gameObject.AddComponent(typeof(FallBack));
		screenBack = (ScreenBack)gameObject.AddComponent(typeof(ScreenBack));
		changeClothes = (ChangeClothes)gameObject.AddComponent(typeof(ChangeClothes));	
		jumpRope = (JumpRope)gameObject.AddComponent(typeof(JumpRope));	
		feedback = (Feedback)gameObject.AddComponent(typeof(Feedback));	
		sitOnCouch = (SitOnCouch)gameObject.AddComponent(typeof(SitOnCouch));	
		runInMachine = (RunInMachine)gameObject.AddComponent(typeof(RunInMachine));	
		playComputer = (PlayComputer)gameObject.AddComponent(typeof(PlayComputer));		
		sitOnChair = (SitOnChair)gameObject.AddComponent(typeof(SitOnChair));		
		readBook = (ReadBook)gameObject.AddComponent(typeof(ReadBook));		
		dance = (Dance)gameObject.AddComponent(typeof(Dance));		
		playConsole = (PlayConsole)gameObject.AddComponent(typeof(PlayConsole));		
		watchTV = (WatchTV)gameObject.AddComponent(typeof(WatchTV));		
		loseBalance = (LoseBalance)gameObject.AddComponent(typeof(LoseBalance));		
		goForJob = (GoForJob)gameObject.AddComponent(typeof(GoForJob));		
		peek = (Peek)gameObject.AddComponent(typeof(Peek));		
		jumpTrampoline = (JumpTrampoline)gameObject.AddComponent(typeof(JumpTrampoline));		
		aerialMove = (AerialMove)gameObject.AddComponent(typeof(AerialMove));
		

		// The states are added at runtime and get no inspector references of their own, so the
		// manager hands over the prefab references assigned on itself.
		jumpRope.skipRopePF = skipRope;

		readBook.bookPF = book;
		readBook.openBookPF = openBook;
		readBook.newsPF = news;		
		readBook.openNewsPF = openNews;

		readBook.magazinePF = magazine;		
		readBook.openMagazinePF = openMagazine;

		this.sleep.pillowPF = pillow;

		playConsole.consoleControllerPF = consoleController;

		// Copied once here, so a later drink choice has to go through SetCurrentDrink to reach the
		// eat state.
		eat.drinkPF = currentDrink;

		// set the initial state to idle
		currentState = idle;
		previousState = null;
		// Makes GoToNextState fall back to idle until some other state is queued.
		nextState = idle;
		
		// One second's delay before reading saved stats, enabling the minimum-happiness check and
		// starting the ticks; a state change can start them earlier, with happiness still on its
		// initial values.
		yield return new WaitForSeconds(1);
		
		// The saved stat values come from garsadex.inst and are pushed into the shared
		// HappinessClass instance.
		var sleep = garsadex.inst.Get( stats.sleep );
		var hunger = garsadex.inst.Get( stats.hunger );
		var hygiene = garsadex.inst.Get( stats.hygiene );
		var entertainment = garsadex.inst.Get( stats.entertainment );
		var fitness = garsadex.inst.Get( stats.fitness );
		var smart = garsadex.inst.Get( stats.smart );
		var social = garsadex.inst.Get( stats.social );
	                        
	   	HappinessClass.instance.UpdateValues( sleep, hunger, hygiene, entertainment, fitness, smart, social );
	   	HappinessClass.instance.AllowCheckForMinHappiness();
	   	// Sets timerTick to the current elapsed time, which makes the next Update run a tick right
	   	// away.
	   	ResetTimeTick();
	}
	
	public BaseState GetStateFromID(int id)
	{
		// give me the associated state for this id
		switch (id)
		{
			// Ids 0 and 1 both map to idle. Any id outside 0–38 logs a message and returns null.
			case 0:
				return idle;
			case 1:
				return idle;
			case 2:
				return eat;
			case 3:
				return sleep;
			case 4:
				return drag;	
			case 5:
				return fall;
			case 6:
				return fallBack;
			case 7:
				return getUp;
			case 8:
				return hifive;
			case 9:
				return land;
			case 10:
				return notSatisfied;
			case 11:
				return pokedHead;
			case 12:
				return pokedBelly;
			case 13:
				return satisfied;
			case 14:
				return screenBump;
			case 15:
				return shower;
			case 16:
				return slide;
			case 17:
				return stagger;
			case 18:
				return tickled;
			case 19:
				return wakeUpFresh;
			case 20:
				return wakeUpTired;
			case 21:
				return walkTo;
			case 22:
				return screenBack;
			case 23:
				return changeClothes;
			case 24:
				return jumpRope;
			case 25:
				return feedback;	
			case 26:
				return sitOnCouch;
			case 27:
				return runInMachine;
			case 28:
				return playComputer;
			case 29:
				return sitOnChair;
			case 30:
				return readBook;
			case 31:
				return dance;
			case 32:
				return playConsole;
			case 33:
				return watchTV;
			case 34:
				return loseBalance;
			case 35:
				return goForJob;
			case 36:
				return peek;
			case 37:
				return jumpTrampoline;
			case 38:
				return aerialMove;
			default:
				Debug.Log("state correspondant to id " + id + " couldn't be found");
				return null;
		}
	}
	
	public void SetLastSessionState(int id)
	{	
		// Stores null when the id is unknown, because GetStateFromID returns null for it.
		lastSessionState = GetStateFromID(id);
	}

	public void Update()
	{
		if (currentState != null)
		{
			currentState.UpdateCurrentState();
		}
		
		// lastUpdate changes only in Awake and on resume, so delta keeps growing between ticks
		// while timerTick climbs by timerLapse.
		float delta = UnixTime.GetUnixTime() - lastUpdate;
		if (delta >= timerTick) 
		{	
			// The offline catch-up runs once, on the first tick. It reads the stored last-update
			// time, so it has to come before SetLastUpdate just below.
			if (!elapsedTimeSet)
			{
				Controller.instance.UpdateFromLastPlay( GetCyclesFromLastPlay(), true ); // true to animate or false to update silently
				elapsedTimeSet = true;
			}			
			garsadex.inst.SetLastUpdate();
			
			// Cycles missed since the previous tick, measured from previousDelta, the delta seen
			// last time. Example: timerLapse 5, previous delta 10, delta now 27 gives (27-10)/5 = 3
			// cycles.
			cyclesPassed = (int) ((delta - previousDelta) / timerLapse);
			// The fractional part is dropped, so the next cycle count is measured from a
			// whole-second delta.
			previousDelta = (int) delta;
				
			if (cyclesPassed==0)
				cyclesPassed = 1;// some times this happens too fast. means we missed less than a second but the game still has to be updated for at least one cycle
			else if (cyclesPassed>1) // this happens when QUIT > HOME > RELAUNCH so reset the loop
				timerTick = delta;

			if (currentState != null)
			{
				// Execute runs on every tick. Only the happiness recalculation is skipped while
				// showering.
				currentState.Execute();
				if (CanUpdateHappiness()) happiness.UpdateValues(charControl.sleep, charControl.hunger, charControl.hygiene, charControl.entertainment, charControl.fitness, charControl.smart, charControl.social);
			}
			
			// After a catch-up, timerTick was just set to delta, so the next tick lands one lapse
			// from now instead of firing again every frame. Example: lapse 5, delta 27, old
			// timerTick 12 gives timerTick 27, then 32.
			timerTick += timerLapse;
		}
	}

	private bool CanUpdateHappiness()
	{
		// Keeps happiness frozen for as long as the shower state is current.
		return GetCurrentState() != shower;
	}

	public void  OnApplicationPause(bool pause)
	{
		// Ignored until the first tick has applied the offline cycles, so an early pause cannot
		// apply them twice.
		if (elapsedTimeSet)
		{
			if (!pause) 
			{
				Debug.Log("coming back from pause");
				// Restarts elapsed time from now. timerTick then becomes about 0, so the next
				// Update ticks immediately.
				lastUpdate = UnixTime.GetUnixTime(); // refresh lastupdatetime based on current time
				timerTick = UnixTime.GetUnixTime() - lastUpdate;
	
				// Passing false applies the missed cycles without animation, unlike the first
				// tick.
				Controller.instance.UpdateFromLastPlay(GetCyclesFromLastPlay(), false);
			}
			else Debug.Log (">>> stats at pausing: "+"hygiene:"+Controller.instance.hygiene+", sleep:"+Controller.instance.sleep+", hunger:"+Controller.instance.hunger+", fitness:"+Controller.instance.fitness+", entertainment:"+Controller.instance.entertainment+", smart:"+Controller.instance.smart );
		}
	}
	
	public void SimulateUpdateStats(int numOfSeconds)
	{
		Debug.Log("--------------------------------");
		Debug.Log("Simulating update: "+Controller.instance.ConvertToDateFormat(numOfSeconds)+". Total cycles: "+totalCyclesSinceLastPlay + " cycles");
		// The fraction is truncated. Example: 125 seconds with a lapse of 10 gives 12 cycles.
		int cyclesToPass = (int) (numOfSeconds / GetTimerLapse() );
		Controller.instance.UpdateFromLastPlay(cyclesToPass, false );
		Debug.Log("--------------------------------");
	}
	
	public int totalCyclesSinceLastPlay;
	
	public int stat_currentTime; // display purposes only
	public int stat_lastTime; // display purposes only
	public int stat_elapsedTime; // display purposes only
	public int stat_cycles; // display purposes only
	public string stat_timeStr; // display purposes only

	public int GetCyclesFromLastPlay()
	{
		int currentTime = UnixTime.GetUnixTime();
		stat_currentTime = currentTime;
			
		int lastTime = garsadex.inst.GetLastUpdate(); // get unix timestamp for last update
		stat_lastTime = lastTime;
			
		int elapsedTime = currentTime - lastTime;
		// stat_elapsedTime keeps the raw difference, even when it is negative and gets clamped
		// below.
		stat_elapsedTime = elapsedTime;
			
		if (elapsedTime<0) 
			elapsedTime=0; // cap it if something went wrong		
		
		// Example: 95 seconds elapsed with a lapse of 10 gives 9.5, truncated to 9 cycles.
		int cycles = (int) (elapsedTime / GetTimerLapse());
		stat_cycles = cycles;
			
		Debug.Log("Time passed since last play: "+Controller.instance.ConvertToDateFormat(elapsedTime)+". Total cycles: "+cycles + " cycles");
		stat_timeStr = Controller.instance.ConvertToDateFormat(elapsedTime);
		return cycles;
	}
	
	public int GetCycles()
	{
		return 1;
	}

	public float GetCurrentHappiness()
	{
		// Returns -1 when happiness is missing, which is the case before Awake has created it.
		if (happiness!=null) return happiness.currentHappiness;
		else 
		{
			Debug.Log("StatesManager/happiness.currentHappiness couldn't be found");
			return -1;
		}
	}
	
	private int lastUpdate;
	private int previousDelta;
	private int cyclesPassed;
	private bool elapsedTimeSet = false;
	
	public void ResetTimeTick()
	{
		// Makes the threshold equal to the current elapsed time, so the next Update's delta >=
		// timerTick check passes at once and restarts the tick rhythm from now.
		timerTick = UnixTime.GetUnixTime() - lastUpdate;
	}
	
	public void SetNextState(BaseState st)
	{
		nextState = st;
	}
	
	public bool IsBehindFrontLine()
	{
		// These six states appear in both this check and the one before ChangeStateAfterCheck
		// switches states. Leaving them goes through the state's own ReturnAndChangeState rather
		// than an immediate switch.
		return ( currentState==watchTV || currentState==sitOnCouch || currentState==runInMachine || currentState==playComputer || currentState==sitOnChair || currentState==readBook );
	}
	
	public void ChangeStateAfterCheck(BaseState newState)
	{
		Debug.Log("StatesManager/ChangeStateAfterCheck: state changed to "+newState);
		
		if ( IsBehindFrontLine() ) 
		{
			// The requested state is queued first, so it is in place when ReturnAndChangeState
			// runs.
			SetNextState (newState);
			currentState.ReturnAndChangeState();
		}
		else ChangeState(newState);
	}

	public void ChangeStateAfterCheck(BaseState newState, string waypoint)
	{
		Debug.Log("StatesManager/ChangeStateAfterCheck: state changed to "+newState + " from: " + GetCurrentState());

		// hack
		if (GetCurrentState() == feedback) 
		{
			// While feedback is running, the request also replaces what feedback moves to next.
			feedback.nextState = newState;
		}

		if (IsBehindFrontLine() || newState == shower || newState == jumpRope) // hack to avoid behind the couch for some states
		{
			// Already in the initial position, so the state can be entered directly without a
			// walk.
			if (charControl.IsInInitPosition())
			{
				ChangeState(newState);
			}
			else
			{
				// waypoint must name an active scene object, since GameObject.Find returns null
				// otherwise.
				Vector3 seatWaypoint = GameObject.Find(waypoint).transform.position;
				walkTo.SetDestination(seatWaypoint);
				
				// Holds the requested state while walkTo is queued as the next state.
				altNextState = newState;
				SetNextState (walkTo);
				currentState.ReturnAndChangeState();
			}
		}		
		else ChangeState(newState);
	}

	public void ChangeState(BaseState newState)
	{
		// On the very first change there is no previous state to exit.
		if (currentState != null)
			currentState.Exit();
		
		previousState = currentState;
		currentState = newState;
		// newState must not be null, because Enter is called on it.
		currentState.Enter();

		SaveLastStateInDB(newState);
		// Restarting the tick means each state change is followed at once by an Execute of the new
		// state.
		ResetTimeTick();
	}

	private bool SaveThisState(BaseState st)
	{
		// Only these seven states are written as the current action. Any other state leaves the
		// stored value unchanged.
		return ( st == idle || st == sleep || st == sitOnCouch || st == sitOnChair || st == readBook || st == watchTV || st == playConsole );
	}

	public void SaveLastStateInDB(BaseState st)
	{
		if (SaveThisState(st)) garsadex.inst.Set(stats.currentAction , st.id );
	}

	public void RunFeedbackState(string type, BaseState nextState)
	{
		// Feedback's fields are set before the change, so they are already in place when its Enter
		// runs.
		feedback.celebrationType = type;
		feedback.nextState = nextState;
		ChangeState(feedback);
	}

	public void RunFeedbackState(Transform dest, string type, BaseState nextState)
	{
		feedback.celebrationType = type;
		feedback.nextState = nextState;
		// Feedback is queued behind walkTo, so the character walks to dest before the celebration.
		SetNextState(feedback);

		walkTo.SetDestination(dest.position);
		ChangeState(walkTo);
	}

	public void GoToPreviousState()
	{
		// previousState stays null until the first ChangeState, so at least one change has to
		// happen before this is used.
		ChangeState(previousState);
	}

	public void GoToNextState()
	{
		ChangeState(nextState);
	}

	public float GetTimerLapse()
	{
		return timerLapse;
	}

	public BaseState GetNextState()
	{
		return nextState;
	}

	public BaseState GetCurrentState()
	{
		return currentState;
	}

	public BaseState GetPreviousState()
	{
		return previousState;
	}

	public void SetCurrentDrink(int id, GameObject go)
	{
		currentDrinkID = id;
		currentDrink = go;
		// Also updates the eat state's copy, which Start only filled once.
		eat.drinkPF = currentDrink;
	}

	public void GetDrink()
	{
	}

	public void LeaveDrink()
	{
	}
	
	public void GetChair()
	{
	}
	
	public void LeaveChair()
	{
	}
		
	public void GetBookFromShelf()
	{
	}
		
	public void OpenBook()
	{
	}
		
	public void CloseBook()
	{
	}
	
	public void ThrowBook()
	{
	}
	
	public void Main() {}

	public BaseState altNextState;

	public string queuedFeedback = string.Empty;
}
