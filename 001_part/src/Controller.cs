/*
 * Drives one physics-based character in a Unity scene by turning mouse taps and drags, device tilt
 * and a set of need stats into state changes on a StatesManager. Awake publishes the singleton and
 * builds a 17-entry food list. Start caches the camera, bones and components, loads saved stats,
 * outfit and room one frame later, and after a second restores the normal outfit unless
 * HappinessClass reports IsGarsadexSad. Each Update places the head plane, starts
 * CheckInteraction, resolves scene taps on release, keeps the body grounded or physical, and
 * forwards tilt and yaw to the current state. The Action_* setters change one stat, clamp it to
 * 0..100 and persist it through garsadex.inst; UseItem applies inventory items, and many helpers
 * drive sounds, particles and facial expressions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;


[Serializable]
public class Controller : MonoBehaviour
{

	/// <summary>
	/// Cached from Camera.main in Start and used for the tap and touch raycasts in Update and
	/// CheckInteraction; if no main camera exists it stays null and only a log line is written.
	/// </summary>
	private Camera mainCamera;

	/// <summary>
	/// Name of the collider hit on the first frame of a press. CheckInteraction latches it once and
	/// Update clears it on release, so the whole press counts for one body part even if the pointer
	/// slides onto another.
	/// </summary>
	private string tempClickedCollider = string.Empty;

	/// <summary>
	/// Hit point from the previous CheckInteraction pass; its distance to the new hit point, kept
	/// in tempDist, separates a rub (over 0.1 units) from a still press.
	/// </summary>
	private Vector3 tempHitPos;

	private float tempDist;

	private Vector2 mouseInit;

	private float tempYawAng;

	/// <summary>
	/// The need stats start at 100. The Action_* setters clamp each one to 0..100, while
	/// Action_UpdateAllValues, Action_UpdateFood and the debug keys in Update write them without
	/// clamping.
	/// </summary>
	[NonSerialized]
	public float hunger = 100;

	[NonSerialized]
	public float sleep = 100;

	[NonSerialized]
	public float smart = 100;

	[NonSerialized]
	public float fitness = 100;

	[NonSerialized]
	public float hygiene = 100;

	[NonSerialized]
	public float entertainment = 100;

	/// <summary>
	/// Starts at 25, unlike the other stats, and only Action_Social changes it.
	/// </summary>
	[NonSerialized]
	public float social = 25;

	[NonSerialized]
	public StatesManager stMng;

	[NonSerialized]
	public string garsadexSays = "...";

	/// <summary>
	/// Drag displacement of the last moved frame, stored as old position minus new position; on
	/// release Action_DragGarsadex turns it into the throw velocity. It is zeroed behind the front
	/// line, so no throw happens there.
	/// </summary>
	[NonSerialized]
	public Vector3 lastDragMove = Vector3.zero;

	/// <summary>
	/// The four direction vectors are the body's local axes in world space, captured once in Start;
	/// SetBodyRotation looks along one of them.
	/// </summary>
	[NonSerialized]
	public Vector3 rightDirection;

	[NonSerialized]
	public Vector3 leftDirection;

	[NonSerialized]
	public Vector3 forwardDirection;

	[NonSerialized]
	public Vector3 backwardDirection;

	/// <summary>
	/// Target orientation. Update slerps toward it only on grounded frames, and
	/// SetInstantBodyRotation also snaps to it at once.
	/// </summary>
	[NonSerialized]
	public Quaternion bodyRotation;

	/// <summary>
	/// False after Awake. It gates CheckInteraction, CheckTilt, dragging, scene actions and several
	/// sound methods; UseFoodOrDrinkItem sets it true.
	/// </summary>
	public bool canInteract;

	/// <summary>
	/// Changed only through DetectPlayer; CheckInteraction ignores body touches while it is false.
	/// </summary>
	private bool detectPlayerInteractions;

	private HeadController headController;

	/// <summary>
	/// Lets the head-drag start (OnMouseClick) fire once per press: CheckInteraction clears it and
	/// the release branch of Update sets it again.
	/// </summary>
	private bool mouseActive = true;

	private DateTime currentTime;

	/// <summary>
	/// Debug arrow-key direction (-1, 0 or 1). It is kept across frames, so CheckTilt keeps
	/// stepping the angle for as long as a key stays down.
	/// </summary>
	private int keyPressed;

	private int keyYawPressed;

	/// <summary>
	/// Smoothed roll in degrees applied while dragging; it is limited to -60..60 and reset to 0 on
	/// release.
	/// </summary>
	private float rotX;

	private float mouseXOffset;

	private float tempMouseX;

	[NonSerialized]
	public FoodItem currentFoodItem;

	/// <summary>
	/// Lowest y a drag may move the body to. SetGarsadexDBValues overwrites it with the body's y
	/// two frames after Start, so the inspector value only applies before that.
	/// </summary>
	public float dragDist = 1.0f;

	public float comeBackDist = 1.0f;

	/// <summary>
	/// Food energy not yet eaten. SetCurrentFoodEnergy fills it and Action_UpdateFood drains it at
	/// five units per cycle.
	/// </summary>
	[NonSerialized]
	public float foodAvailable;

	/// <summary>
	/// CreateFakeInventory fills it with 17 FoodItem entries during Awake.
	/// </summary>
	public UnityScript.Lang.Array foodInventory = new UnityScript.Lang.Array();

	public bool showFoodInventory;

	/// <summary>
	/// Side tilt from the accelerometer or the debug keys. CheckTilt clamps it to
	/// -tiltMax..tiltMax, and values beyond tiltLose make the IsFalling checks report a fall.
	/// </summary>
	[NonSerialized]
	public float tiltAngle;

	/// <summary>
	/// Tilt beyond which balance is lost. With the defaults (0.2 here and a 0.3 clamp), angles from
	/// 0.2 to 0.3 count as falling.
	/// </summary>
	public float tiltLose = 0.2f;

	public float tiltMax = 0.3f;

	/// <summary>
	/// Forward and back tilt, clamped to -yawMax..yawMax. Update passes its change per frame to the
	/// current state as yawDisp.
	/// </summary>
	[NonSerialized]
	public float yawAngle;

	public float yawMax = 0.5f;

	/// <summary>
	/// Action_LoseVerBalance compares the absolute angle it receives against this threshold.
	/// </summary>
	public float yawSensitivity = 0.5f;

	/// <summary>
	/// Length of the downward ray in IsGrounded and of the debug line drawn in Update.
	/// </summary>
	public float distanceToGround = 1f;

	/// <summary>
	/// Height that IsGrounded snaps the body to whenever its ray hits anything; on the trampoline
	/// trampolineHeightOffset is added.
	/// </summary>
	public float groundedPositionY = -0.22f;

	/// <summary>
	/// Repositioned every Update between the neck bone and the camera: distFromBone.x is the offset
	/// toward the camera and distFromBone.y the vertical offset.
	/// </summary>
	public Transform headPlane;

	public Transform neckBone;

	public Vector2 distFromBone;

	/// <summary>
	/// Per-cycle rates. Losses are applied with a negative factor and gains with a positive one,
	/// and UpdateFromLastPlay scales them by updateWhileClosedFactor.
	/// </summary>
	public float hungerLoss = 0.09f;

	public float sleepLoss = 0.03f;

	public float sleepGain = 0.06f;

	public float smartLoss = 0.003f;

	public float smartGain = 0.05f;

	public float fitnessLoss = 0.0008f;

	public float fitnessGain = 0.0069f;

	public float hygieneLoss = 0.07f;

	public float hygieneGain = 2.2f;

	public float entLoss = 0.07f;

	public float entGain = 0.05f;

	/// <summary>
	/// Scale for offline cycles. For example, 1000 cycles of hungerLoss give 0.09 * -0.1 * 1000 =
	/// -9 hunger.
	/// </summary>
	public float updateWhileClosedFactor = 0.1f;

	public FoodItem[] foodInInventory;

	[NonSerialized]
	public bool showOutfitInventory;

	public OutfitItem[] outfitInventory;

	public BookItem[] bookInventory;

	public FurnitureItem[] furnitureInventory;

	[NonSerialized]
	public Transform rightHandCollider;

	[NonSerialized]
	public Transform leftHandCollider;

	[NonSerialized]
	public Transform rightHand;

	[NonSerialized]
	public Transform leftHandHolder;

	/// <summary>
	/// Assigned in Awake, so the last Controller to wake owns it.
	/// </summary>
	[NonSerialized]
	public static Controller instance;

	public bool debugDB;

	/// <summary>
	/// Makes sure initPos is recorded only on the first grounded frame.
	/// </summary>
	private bool initPositionSet;

	/// <summary>
	/// First grounded position. Update fades the color back once the body is more than 1.5 units
	/// away from it, and respawns the body with its y and z after a fall below y -5.
	/// </summary>
	public Vector3 initPos;

	private bool selectedObject;

	private ParticleSystem sparkParticles;

	/// <summary>
	/// Found by name in Start. IsVisibleInScreen expects the right bound to sit at a smaller x than
	/// the left bound.
	/// </summary>
	private Transform screenBound_Right;

	private Transform screenBound_Left;

	public Transform smellyPartGO;

	private ParticleSystem smellyPartSystem;

	public Transform[] smellyParticles;

	public Transform dustPartGO;

	private ParticleSystem dustPartComponent;

	private ParticleManager particleManager;

	/// <summary>
	/// Must be true for the name-based sound methods to play anything.
	/// </summary>
	[NonSerialized]
	public bool startSounds;

	public Transform waypointLeft;

	public Transform waypointRight;

	public Transform bellyCollider;

	public string stateContext = "Default";

	/// <summary>
	/// True between GoForJob and ReturnFromJob. It blocks scene actions, dragging, the head-drag
	/// start and JumpAtRoomChange.
	/// </summary>
	public bool wentForJob;

	/// <summary>
	/// False until the first GetRecoveryMultiplier call, which returns 1 and then sets it true.
	/// </summary>
	public bool firstSession;

	public float timeSinceLastSession;

	/// <summary>
	/// Time.time reference from which GetRecoveryMultiplier measures the rest period.
	/// </summary>
	public float timeAtSessionFinish;

	public AudioClip drumRoll;

	/// <summary>
	/// True from construction until four seconds into Start, and again while BlockGarsadexSounds
	/// runs. It suppresses random and stored clips and stops UseItem from capturing an item's clip.
	/// </summary>
	private bool blockGarsadexSounds = true;

	public bool debugMode;

	/// <summary>
	/// Extra offset added to the head plane and hat positions; ResetHeadPosTweaker sets it to zero,
	/// not back to this default.
	/// </summary>
	private Vector3 headPositionTweaker = new Vector3(0f, 0f, -0.05f);

	/// <summary>
	/// Name hit at mouse release; a scene action runs only when it equals sceneCollider from the
	/// press.
	/// </summary>
	private string mouseUpCollider = string.Empty;

	private bool goJob = true;

	public TrampolineControl tControl;

	private bool leftLandscape = true;

	/// <summary>
	/// Counts Action_Tickle calls; it is reset on release and after it triggers.
	/// </summary>
	private int ticklingCounter;

	/// <summary>
	/// Counts pokes for CountPoking, which acts on every third call.
	/// </summary>
	public int pokingTimes;

	public string sceneCollider = string.Empty;

	/// <summary>
	/// Last scene object acted on; it is cleared one second later, so repeat taps on it within that
	/// second are ignored.
	/// </summary>
	public string lastActionSelected = string.Empty;

	private bool xpKnockedHorAdded;

	private bool xpKnockedFrontAdded;

	private bool xpKnockedBackAdded;

	/// <summary>
	/// Previous frame's yawAngle, from which yawDisp is derived.
	/// </summary>
	private float tempYaw;

	[NonSerialized]
	public float yawDisp;

	public GarsadexSound[] garsadexSounds;

	/// <summary>
	/// Seconds of rest that give a recovery multiplier of exactly 1.
	/// </summary>
	[NonSerialized]
	public float fullRecoveryTime = 5f;

	/// <summary>
	/// Returned by EnvironmentControlIsSet. When false, the calls it guards (room changes,
	/// curtains, shower, poke sounds, room ID) are skipped.
	/// </summary>
	public bool environmentControlset = true;

	/// <summary>
	/// Last outfit applied; ChangeGarsadexOutfit returns at once when asked for it again.
	/// </summary>
	private OutfitItem currentOutfit;

	private FootAudioControl footAudioControl;

	/// <summary>
	/// Random clip taken from an item's AudioHolder in UseItem. It is handed to the book reader, or
	/// played once by PlayStoredAudioClip, which then clears it.
	/// </summary>
	private AudioClip storedAudioClip;

	/// <summary>
	/// Previous SelectRdmAlt result, shared across all clip names.
	/// </summary>
	private string lastRdmSelection = string.Empty;

	/// <summary>
	/// When false, each Action_* setter writes its stat to the database at once. When true, the
	/// stats are written only by UpdateGarsadexDatabase.
	/// </summary>
	public bool updateDBFromActions;

	/// <summary>
	/// Added to groundedPositionY when IsGrounded hits the trampoline; for example -0.22 + 0.8
	/// gives 0.58.
	/// </summary>
	public float trampolineHeightOffset = 0.8f;

	/// <summary>
	/// Start sets it to bookInventory[1], so that array needs at least two entries.
	/// </summary>
	public BookItem currentBook;

	public virtual void Main()
	{
	}

	/// <summary>
	/// Repeats the field initializer values. For serialized public fields, Unity then applies the
	/// values saved on the component.
	/// </summary>
	public Controller()
	{
		garsadexSays = "...";
		hunger = 100;
		sleep = 100;
		smart = 100;
		fitness = 100;
		hygiene = 100;
		entertainment = 100;
		social = 25;
		lastDragMove = Vector3.zero;
		mouseActive = true;
		dragDist = 1f;
		comeBackDist = 1f;
		foodInventory = new UnityScript.Lang.Array();
		tiltLose = 0.2f;
		tiltMax = 0.3f;
		yawMax = 0.5f;
		yawSensitivity = 0.5f;
		distanceToGround = 1f;
		groundedPositionY = -0.22f;
		hungerLoss = 0.09f;
		sleepLoss = 0.03f;
		sleepGain = 0.06f;
		smartLoss = 0.003f;
		smartGain = 0.05f;
		fitnessLoss = 0.0008f;
		fitnessGain = 0.0069f;
		hygieneLoss = 0.07f;
		hygieneGain = 2.2f;
		entLoss = 0.07f;
		entGain = 0.05f;
		updateWhileClosedFactor = 0.1f;
		stateContext = "Default";
		blockGarsadexSounds = true;
		headPositionTweaker = new Vector3(0f, 0f, -0.05f);
		goJob = true;
		leftLandscape = true;
		sceneCollider = string.Empty;
		lastActionSelected = string.Empty;
		fullRecoveryTime = 5f;
		environmentControlset = true;
		lastRdmSelection = string.Empty;
		trampolineHeightOffset = 0.8f;
	}

	public virtual void Awake()
	{
		// Set in Awake, so the singleton exists before any scene object's Start runs.
		Controller.instance = this;
		// Reads foodInInventory.Length, so that array must be assigned before Awake.
		CreateFakeInventory();
		// Interaction stays off until canInteract is set again, for example by UseFoodOrDrinkItem.
		canInteract = false;
	}

	public virtual IEnumerator Start()
	{
		mainCamera = Camera.main;
		if (mainCamera == null)
		{
			Debug.Log("Controller not able to find the main camera.");
		}
		// Only one touch is tracked, so the Input.mouse* calls see a single pointer.
		Input.multiTouchEnabled = false;
		screenBound_Right = GameObject.Find("ScreenBoundRight").transform;
		screenBound_Left = GameObject.Find("ScreenBoundLeft").transform;
		if (screenBound_Right == null || screenBound_Left == null)
		{
			Debug.Log("Controlled/Start: Screen bounds couldn't be found");
		}
		GetParticleComponents();
		// These Transform.Find paths must match the armature hierarchy exactly; a path that does
		// not match gives null.
		footAudioControl = (FootAudioControl)transform.Find("FootAudioSource").GetComponent(typeof(FootAudioControl));
		rightHandCollider = transform.Find("garsadex_armature/Root/Spine_1/Spine_2/Spine_3/Spine_4/Right_shoulder/Right_arm/Right_forearm/Right_hand/HandCollider_Right");
		leftHandCollider = transform.Find("garsadex_armature/Root/Spine_1/Spine_2/Spine_3/Spine_4/Left_shoulder/Left_arm/Left_forearm/Left_hand/HandCollider_Left");
		rightHand = transform.Find("garsadex_armature/Root/Spine_1/Spine_2/Spine_3/Spine_4/Right_shoulder/Right_arm/Right_forearm/Right_hand");
		leftHandHolder = transform.Find("garsadex_armature/Root/Spine_1/Spine_2/Spine_3/Spine_4/Left_shoulder/Left_arm/Left_forearm/Left_hand/Left_drinkHolder");
		SetupAnimations();
		stMng = (StatesManager)GetComponent(typeof(StatesManager));
		headController = (HeadController)GetComponent(typeof(HeadController));
		// position + dir - position leaves only the world-space axis. A body facing world +Z, for
		// example, gets (0, 0, 1) as forwardDirection.
		forwardDirection = transform.position + transform.TransformDirection(Vector3.forward) - transform.position;
		backwardDirection = transform.position + transform.TransformDirection(-Vector3.forward) - transform.position;
		rightDirection = transform.position + transform.TransformDirection(Vector3.right) - transform.position;
		leftDirection = transform.position + transform.TransformDirection(-Vector3.right) - transform.position;
		// Sets only the target; Update turns the body toward it on grounded frames.
		SetBodyRotation("forward");
		// Loading is deferred one frame inside SetGarsadexDBValues, so the other singletons it
		// reads have finished their own setup.
		StartCoroutine_Auto(SetGarsadexDBValues());
		SetCurrentBook(bookInventory[1]);
		// After one second HappinessClass is asked about sadness; if it reports sadness,
		// SwitchToNormalMode is not started.
		yield return new WaitForSeconds(1f);
		if (!HappinessClass.instance.IsGarsadexSad())
		{
			StartCoroutine_Auto(SwitchToNormalMode());
		}
		// Together with the first wait, sounds stay blocked for four seconds after Start begins.
		yield return new WaitForSeconds(3f);
		blockGarsadexSounds = false;
	}

	public virtual void Update()
	{
		// Debug keys: h empties and u fills the six need stats, without the clamp, particles or
		// database write of the Action_* setters.
		if (Input.GetKeyDown("h"))
		{
			hunger = 0f;
			sleep = 0f;
			smart = 0f;
			fitness = 0f;
			hygiene = 0f;
			entertainment = 0f;
		}
		if (Input.GetKeyDown("u"))
		{
			hunger = 100f;
			sleep = 100f;
			smart = 100f;
			fitness = 100f;
			hygiene = 100f;
			entertainment = 100f;
		}
		// Horizontal mouse movement since the last frame, in pixels. Action_DragGarsadex uses it to
		// roll the body while dragging.
		mouseXOffset = Input.mousePosition.x - tempMouseX;
		tempMouseX = Input.mousePosition.x;
		// The head plane gets a fixed -180 degree yaw and is placed distFromBone.x along the
		// neck-to-camera direction, distFromBone.y up, plus the tweaker. The hat sits 0.35 units
		// farther toward the camera with a fixed rotation of 90, -180.
		headPlane.rotation = Quaternion.Euler(0f, -180f, 0f);
		Vector3 toCamera = Vector3.Normalize(Camera.main.transform.position - neckBone.position);
		headPlane.position = neckBone.position + toCamera * distFromBone.x + new Vector3(0f, distFromBone.y, 0f) + headPositionTweaker;
		headController.SetHatPosition(neckBone.position + toCamera * (distFromBone.x + 0.35f) + headPositionTweaker, Quaternion.Euler(90f, -180f, 0f));
		// A new CheckInteraction coroutine starts every frame. The first frame of a press also
		// waits 0.045 s, so several runs can be active at once.
		StartCoroutine_Auto(CheckInteraction());
		Ray ray;
		RaycastHit hitInfo;
		// Press: remember the object under the pointer, but only outside the lower-left button
		// zone; a miss clears it.
		if (Input.GetMouseButtonDown(0))
		{
			ray = mainCamera.ScreenPointToRay(Input.mousePosition);
			hitInfo = default(RaycastHit);
			if (Physics.Raycast(ray, out hitInfo, 100f))
			{
				if (IsOutVerticalButtonZone())
				{
					sceneCollider = hitInfo.transform.name;
				}
			}
			else
			{
				sceneCollider = string.Empty;
			}
		}
		// Release: re-enable physics, then treat the press as a tap on a scene object only if
		// press and release hit objects with the same name and no GUI is in use.
		if (Input.GetMouseButtonUp(0))
		{
			rigidbody.WakeUp();
			rigidbody.isKinematic = false;
			tempClickedCollider = string.Empty;
			Tracker.instance.Log("Click obj on scene");
			if (Physics.Raycast(mainCamera.ScreenPointToRay(Input.mousePosition), out hitInfo, 100f))
			{
				mouseUpCollider = hitInfo.transform.name;
			}
			if (sceneCollider == mouseUpCollider)
			{
				if (!UIManager.inst.GetInteractingWithGUI())
				{
					SelectActionFromObjectScene(sceneCollider);
					lastActionSelected = sceneCollider;
				}
			}
			// Per-press state is reset whether or not a tap fired, which re-enables the head-drag
			// start and clears the tickle count.
			mouseActive = true;
			rotX = 0f;
			ticklingCounter = 0;
			selectedObject = false;
			sceneCollider = string.Empty;
			mouseUpCollider = string.Empty;
		}
		// First grounded frame fixes initPos. While grounded, physics is frozen and the body turns
		// toward bodyRotation by 5 * deltaTime each frame; in the air the rigidbody is woken and
		// simulated.
		if (IsGrounded())
		{
			if (!initPositionSet)
			{
				initPos = transform.position;
				initPositionSet = true;
			}
			rigidbody.isKinematic = true;
			transform.rotation = Quaternion.Slerp(transform.rotation, bodyRotation, Time.deltaTime * 5f);
		}
		else
		{
			rigidbody.WakeUp();
			rigidbody.isKinematic = false;
		}
		// Screen orientation decides the sign of the tilt handed to the state below.
		SetLeftLandscape(Screen.orientation == ScreenOrientation.LandscapeLeft);
		CheckTilt(debugMode);
		// Yaw change since last frame; for example 0.12 followed by 0.15 gives 0.03.
		yawDisp = yawAngle - tempYaw;
		if (stMng.currentState != null)
		{
			// Tilt is forwarded only while the front curtains are open.
			if (EnvControl.instance.FrontCurtainsOpen())
			{
				stMng.currentState.StartCoroutine_Auto(stMng.currentState.OnVerticalTilt(yawDisp));
			}
		}
		tempYaw = yawAngle;
		if (stMng.currentState != null)
		{
			if (EnvControl.instance.FrontCurtainsOpen())
			{
				float angle = default(float);
				// Outside LandscapeLeft the angle is negated before the state receives it.
				if (leftLandscape)
				{
					angle = tiltAngle;
				}
				else
				{
					angle = -tiltAngle;
				}
				stMng.currentState.StartCoroutine_Auto(stMng.currentState.OnHorizontalTilt(angle));
			}
		}
		if (debugMode)
		{
			if (Input.GetKeyDown("space"))
			{
				// Debug only: space asks StatesManager to simulate stats for 72 * 60 * 60 =
				// 259200.
				stMng.SimulateUpdateStats(72 * 60 * 60);
			}
		}
		Debug.DrawLine(transform.position, transform.position + -Vector3.up * distanceToGround, Color.red);
		// More than 1.5 units from initPos, a fade back to the default color starts on both body
		// and head, and again on every such frame.
		if (!(Vector3.Distance(initPos, transform.position) <= 1.5f))
		{
			StartCoroutine_Auto(FadeToDefaultColor());
			headController.StartCoroutine_Auto(headController.FadeToDefaultColor());
		}
		// Below y -5 the body is put back at x -7, at the height and depth of initPos.
		if (!(transform.position.y >= -5f))
		{
			transform.position = new Vector3(-7f, initPos.y, initPos.z);
		}
	}

	public virtual bool IsInInitPosition()
	{
		// Looks up the init waypoint by path on every call and reports whether the body is less
		// than 0.3 units from it.
		float minDist = 0.3f;
		float distToInitWp = Vector3.Distance(transform.position, GameObject.Find("Waypoints/WaypointInit").transform.position);
		Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("minDist: ", minDist), ", distToInitWp: "), distToInitWp));
		return distToInitWp < minDist;
	}

	public virtual bool IsDepressed()
	{
		// Happiness below 0.2 counts as depressed, but never while the front curtains are closed.
		bool result = stMng.GetCurrentHappiness() < 0.2f;
		if (EnvControl.instance.FrontCurtainsClosed())
		{
			result = false;
		}
		return result;
	}

	public virtual void SwitchToDepressedMode()
	{
		// The loaded suit is instantiated and moved to y -1000; only its mesh and material are
		// copied onto the character.
		GameObject depressedSuit = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("clothing/Depressed"));
		Vector3 position = depressedSuit.transform.position;
		position.y = -1000;
		depressedSuit.transform.position = position;
		// With changeState false only the look changes, and no clothes-change state runs.
		ChangeGarsadexOutfit(new OutfitItem(0, "Depressed", ((MeshFilter)depressedSuit.GetComponent(typeof(MeshFilter))).mesh, depressedSuit.renderer.material, depressedSuit), false);
		// The mask prefab goes to the head controller without being instantiated, and any hat is
		// removed.
		GameObject depressedHead = (GameObject)Resources.Load("clothing/Depressed Head");
		headController.ImplementMask(depressedHead);
		headController.RemoveHat();
	}

	public virtual IEnumerator SwitchToNormalMode()
	{
		// Reads the saved outfit, hat and mask IDs and resolves each to a loaded instance; only
		// the suit's name is read from InventoryDB.
		int currentSuitID = (int)garsadex.inst.Get(stats.currentOutfit);
		GameObject currentSuit = InventoryControl.inst.GetInstanceFromID(currentSuitID);
		string currentSuitName = null;
		currentSuitName = InventoryDB.inst.GetValue(currentSuitID, InventoryFields.name, currentSuitName);
		int currentHatID = (int)garsadex.inst.Get(stats.currentHat);
		GameObject currentHat = InventoryControl.inst.GetInstanceFromID(currentHatID);
		int currentMaskID = (int)garsadex.inst.Get(stats.currentMask);
		GameObject currentMask = InventoryControl.inst.GetInstanceFromID(currentMaskID);
		// An ID above 0 means the slot is worn. The loop polls AssetBundleHandler.inst.instances
		// once per frame until a live object exists for that ID.
		if (currentSuitID > 0)
		{
			while (true)
			{
				if(!(bool)currentSuit){
					yield return null;
					currentSuit = AssetBundleHandler.inst.instances[currentSuitID];
				}
				else{
					break;
				}
			}
		}
		if (currentHatID > 0)
		{
			while (true)
			{
				if(!(bool)currentHat){
					yield return null;
					currentHat = AssetBundleHandler.inst.instances[currentHatID];
				}
				else{
					break;
				}
			}
		}
		if (currentMaskID > 0)
		{
			while (true)
			{
				if(!(bool)currentMask){
					yield return null;
					currentMask = AssetBundleHandler.inst.instances[currentMaskID];
				}
				else{
					break;
				}
			}
		}
		if ((bool)currentSuit)
		{
			ChangeGarsadexOutfit(new OutfitItem(0, currentSuitName, ((MeshFilter)currentSuit.GetComponent(typeof(MeshFilter))).mesh, currentSuit.renderer.material, currentSuit), false);
		}
		// RemoveMask runs before the stored mask is applied, which takes off the depressed mask
		// set by SwitchToDepressedMode.
		headController.RemoveMask();
		if ((bool)currentHat)
		{
			headController.ImplementHat(currentHat);
		}
		if ((bool)currentMask)
		{
			headController.ImplementMask(currentMask);
		}
	}

	private bool IsOutVerticalButtonZone()
	{
		// False only when the pointer is inside the rectangle x < 130, y < 210 pixels from the
		// bottom-left corner. For example (100, 300) lies outside it and returns true, while (100,
		// 150) returns false.
		bool result = true;
		if (!(Input.mousePosition.x >= 130f))
		{
			if (!(Input.mousePosition.y >= 210f))
			{
				result = false;
			}
		}
		return result;
	}

	public virtual void DoTrampolineBounce(string type)
	{
		// Only the "SMALL" type does anything, and only when a TrampolineControl is assigned.
		if (tControl != null)
		{
			if (type == "SMALL")
			{
				tControl.DoSmallJump();
			}
		}
	}

	public virtual void SetLeftLandscape(bool isLeftLandscape)
	{
		leftLandscape = isLeftLandscape;
	}

	public virtual IEnumerator GoForJob()
	{
		// Queues goForJob after the treadmill state as well as requesting it directly; after three
		// seconds a drum roll plays and the curtains close with "normal".
		wentForJob = true;
		Debug.Log("Controller > wentForJob: " + wentForJob);
		stMng.runInMachine.nextState = stMng.goForJob;
		stMng.ChangeStateAfterCheck(stMng.goForJob);
		yield return new WaitForSeconds(3f);
		AudioHandler.inst.PlayAudio(drumRoll, 1f);
		Action_CloseCurtains("normal");
	}

	public virtual void ReturnFromJob(bool success)
	{
		wentForJob = false;
		Debug.Log("Controller > wentForJob: " + wentForJob);
		// The result reaches the current state as a "Succeed_At_Job" or "Not_Succeed_At_Job"
		// message.
		if (success)
		{
			stMng.GetCurrentState().StartCoroutine_Auto(stMng.GetCurrentState().HandleMessage("Succeed_At_Job"));
		}
		else
		{
			stMng.GetCurrentState().StartCoroutine_Auto(stMng.GetCurrentState().HandleMessage("Not_Succeed_At_Job"));
		}
	}

	/// <summary>
	/// Runs every frame. First it enables the body collider only when the character is in front of
	/// the front line and not in the fallBack state. Touches count only while interaction is on,
	/// the curtains are open and player detection is on. The ray must hit the object named
	/// "Garsadex".
	/// </summary>
	private IEnumerator CheckInteraction()
	{
		string actionSelected = string.Empty;
		// The body collider is on only in front of the front line and outside the fallBack state;
		// otherwise taps and touches pass through it.
		collider.enabled = !stMng.IsBehindFrontLine() && stMng.GetCurrentState() != stMng.fallBack;
		if (Input.GetMouseButton(0) && canInteract && EnvControl.instance.FrontCurtainsOpen() && detectPlayerInteractions)
		{
			Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = default(RaycastHit);
			if (Physics.Raycast(ray, out hit, 100f) && hit.transform.name == "Garsadex")
			{
				// First frame of a press: latch the part touched. A head touch is reported at
				// once; the press is then marked as a poke and, after 0.045 s, reported again by
				// the poking branch below with the hit from that first frame.
				if (tempClickedCollider == string.Empty)
				{
					tempClickedCollider = hit.collider.gameObject.name;
					if (tempClickedCollider == "HeadCollider")
					{
						stMng.currentState.OnColliderClick(tempClickedCollider);
					}
					actionSelected = "poking";
					yield return new WaitForSeconds(0.045f);
				}
				UnityEngine.Debug.DrawLine(mainCamera.transform.position, hit.point, Color.red);
				// Head press that has not yet started a drag: jump forward first if behind the
				// front line, start the state's OnMouseClick and record the start point.
				if (mouseActive && tempClickedCollider == "HeadCollider" && !wentForJob)
				{
					if (stMng.IsBehindFrontLine())
					{
						JumpAtRoomChange();
					}
					stMng.currentState.StartCoroutine_Auto(stMng.currentState.OnMouseClick());
					tempHitPos = hit.point;
					mouseActive = false;
				}
				// If the hit point moved more than 0.1 units since the last check and the body is
				// grounded, the press counts as tickling and replaces a pending poke; for example
				// a slide from x 0.00 to 0.15 calls OnRub.
				tempDist = Vector3.Distance(tempHitPos, hit.point);
				if (!(tempDist <= 0.1f))
				{
					if (IsGrounded())
					{
						actionSelected = "tickling";
					}
				}
				tempHitPos = hit.point;
				if (actionSelected != string.Empty)
				{
					if (actionSelected == "poking")
					{
						stMng.currentState.OnColliderClick(tempClickedCollider);
					}
					else if (actionSelected == "tickling")
					{
						stMng.currentState.OnRub();
					}
					actionSelected = string.Empty;
				}
			}
		}
	}

	public virtual void ResetPoking()
	{
		pokingTimes = 0;
	}

	public virtual void CountPoking()
	{
		// Calls one and two raise the count to 1 and 2. Call three resets it to 0 and, if the body
		// is left of x 4, changes to fallBack.
		if (pokingTimes < 2)
		{
			pokingTimes++;
		}
		else
		{
			pokingTimes = 0;
			if (!(transform.position.x >= 4f))
			{
				stMng.ChangeState(stMng.fallBack);
			}
		}
	}

	public virtual void MenuClosed()
	{
		// Closing the menu also forgets the last tapped object, so the same object can be tapped
		// again at once.
		lastActionSelected = string.Empty;
		SetAllAudioVolume(1f);
	}

	public virtual void MenuOpen()
	{
		SetAllAudioVolume(0);
	}

	/// <summary>
	/// Sets the volume of the character, foot and environment audio sources; MenuOpen mutes them
	/// and MenuClosed restores full volume.
	/// </summary>
	private void SetAllAudioVolume(float vol)
	{
		((AudioSource)GetComponent(typeof(AudioSource))).volume = vol;
		((AudioSource)transform.Find("FootAudioSource").GetComponent(typeof(AudioSource))).volume = vol;
		((AudioSource)GameObject.Find("EnvironmentGO").GetComponent(typeof(AudioSource))).volume = vol;
	}

	private void SelectActionFromObjectScene(string objectName)
	{
		// No scene actions while away at a job.
		if (wentForJob)
		{
			return;
		}
		Debug.Log("Action from object selected: " + objectName);
		// The timer is started and stopped by its string name, so each tap restarts the one-second
		// reset.
		StopCoroutine("ResetLastColliderSelected");
		// A repeat tap on the same object within a second only restarts the timer. The shower and
		// trampoline are the exceptions and may be tapped again at once.
		if (objectName != "Shower" && objectName != "TrampolineCollider" && lastActionSelected == objectName)
		{
			Debug.Log("Controller/SelectActionFromObjectScene > same action selected");
			StartCoroutine("ResetLastColliderSelected");
		}
		else
		{
			StartCoroutine("ResetLastColliderSelected");
			// Any other tap turns off the welcome, even if the interaction or curtain checks below
			// then stop the action.
			EnvControl.instance.canWelcome = false;
			if (!canInteract)
			{
				return;
			}
			if (EnvControl.instance.FrontCurtainsClosed())
			{
				return;
			}
			// Several objects share one action: chair, desk and computer start GoPlayComputer, and
			// TV and sofa start GoWatchTV. Names without a case do nothing.
			switch (objectName)
			{
				case "BookCaseGO":
				{
					ShopInventoryControl.inst.DisplayShopInventory();
					ShopInventoryControl.inst.TurnInventoryCategoriesOn();
					InventoryControl.inst.LibraryPressed();
					break;
				}
				case "ComputerChairGO":
					{
						ActionsHandler.instance.GoPlayComputer();
						break;
					}
				case "DeskGO":
					{
						ActionsHandler.instance.GoPlayComputer();
						break;
					}
				case "ComputerCollider":
					{
						ActionsHandler.instance.GoPlayComputer();
						break;
					}
				case "TvGO":
					{
						ActionsHandler.instance.GoWatchTV();
						break;
					}
				case "SofaGO":
					{
						ActionsHandler.instance.GoWatchTV();
						break;
					}
				case "TreadMillCollider":
					{
						ActionsHandler.instance.GoRunInMachine();
						break;
					}
				case "TrampolineCollider":
					{
						ActionsHandler.instance.GoJumpTrampoline();
						break;
					}
				case "RopeGO":
					{
						ActionsHandler.instance.GoJumpRope();
						break;
					}
				case "Shower":
					{
						EnvControl.instance.StartCoroutine_Auto(EnvControl.instance.ShowerOut());
						stMng.ChangeState(stMng.idle);
						break;
					}
			}
		}
	}

	private IEnumerator ResetLastColliderSelected()
	{
		yield return new WaitForSeconds(1f);
		lastActionSelected = string.Empty;
	}

	private void CheckTilt(bool debug)
	{
		// Tilt is not read at all while interaction is off, so both angles keep their last values.
		if (!canInteract)
		{
			return;
		}
		float tiltStep = 0.01f;
		float yawStep = 0.01f;
		// Debug mode steps each angle by 0.01 per frame while an arrow key is held.
		if (debug)
		{
			if (Input.GetKeyDown(KeyCode.RightArrow))
			{
				keyPressed = 1;
			}
			if (Input.GetKeyDown(KeyCode.LeftArrow))
			{
				keyPressed = -1;
			}
			if (Input.GetKeyDown(KeyCode.UpArrow))
			{
				keyYawPressed = 1;
			}
			if (Input.GetKeyDown(KeyCode.DownArrow))
			{
				keyYawPressed = -1;
			}
			if (Input.GetKeyUp(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.LeftArrow))
			{
				keyPressed = 0;
			}
			if (Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.DownArrow))
			{
				keyYawPressed = 0;
			}
			tiltAngle += tiltStep * (float)keyPressed;
			yawAngle += yawStep * (float)keyYawPressed;
		}
		else
		{
			// Accelerometer mode maps -acceleration.y to tilt and acceleration.x to yaw,
			// normalized when longer than 1. Example: (0.6, -0.9) gives (0.9, 0.6), length 1.08,
			// so tilt 0.832 and yaw 0.555, which the clamps below cut to 0.3 and 0.5.
			Vector3 reading = Vector3.zero;
			reading.x = 0f - Input.acceleration.y;
			reading.z = Input.acceleration.x;
			if (!(reading.sqrMagnitude <= 1f))
			{
				reading.Normalize();
			}
			tiltAngle = reading.x;
			yawAngle = reading.z;
		}
		// Checked before the clamp, so the one-time XP is granted on the first reading beyond
		// tiltLose.
		if (!(Mathf.Abs(tiltAngle) <= tiltLose))
		{
			if (!xpKnockedHorAdded)
			{
				XPHelper.instance.AddXPFirstTimeOnly("HasKnockedLeftOrRight", XPHelper.instance.xp_knockLeftOrRight);
				xpKnockedHorAdded = true;
			}
		}
		tiltAngle = Mathf.Clamp(tiltAngle, -tiltMax, tiltMax);
		yawAngle = Mathf.Clamp(yawAngle, -yawMax, yawMax);
	}

	/// <summary>
	/// Splits seconds with integer division. Example: 90061 gives 1 day (leaving 3661), 1 hour
	/// (leaving 61), 1 min and 1 second.
	/// </summary>
	public virtual string ConvertToDateFormat(int s)
	{
		string text = string.Empty;
		int days = (int)Mathf.Floor(s / 86400);
		s -= days * 60 * 60 * 24;
		int hours = (int)Mathf.Floor(s / 3600);
		s -= hours * 60 * 60;
		int mins = (int)Mathf.Floor((float)(s / 60));
		s -= mins * 60;
		text = days + " days," + hours + " hours," + mins + " mins," + s + " seconds";
		return text;
	}

	private void CreateFakeInventory()
	{
		// Builds 17 items with ids 0..16. Entries covered by foodInInventory copy its fields and
		// the rest become a default apple; with three configured items, for example, ids 3..16 are
		// apples.
		int count = 0;
		for (int i = 0; i < 17; i++)
		{
			count++;
			string type = null;
			string name = null;
			int value = default(int);
			int quantity = default(int);
			float changePerCycle = default(float);
			if (count - 1 < foodInInventory.Length)
			{
				type = foodInInventory[count - 1].type;
				name = foodInInventory[count - 1].name;
				value = foodInInventory[count - 1].value;
				quantity = foodInInventory[count - 1].num;
				changePerCycle = foodInInventory[count - 1].changePerCycle;
			}
			else
			{
				type = "food";
				name = "Apple";
				value = 5;
				quantity = 1;
				changePerCycle = 5f;
			}
			FoodItem item = new FoodItem(count - 1, type, name, value, true, changePerCycle);
			item.num = quantity;
			foodInventory.Add(item);
		}
	}

	private IEnumerator SetGarsadexDBValues()
	{
		yield return null;
		if (debugDB)
		{
			Debug.Log(RuntimeServices.op_Addition(">>> DB last state: ", garsadex.inst.Get(stats.currentAction)));
		}
		// The saved action becomes the last-session state that UpdateFromLastPlay compares
		// against.
		stMng.SetLastSessionState((int)garsadex.inst.Get(stats.currentAction));
		// Stats are assigned directly, skipping the Action_* setters, so there is no clamp,
		// smelly-particle update or database write here.
		hygiene = garsadex.inst.Get(stats.hygiene);
		sleep = garsadex.inst.Get(stats.sleep);
		hunger = garsadex.inst.Get(stats.hunger);
		fitness = garsadex.inst.Get(stats.fitness);
		entertainment = garsadex.inst.Get(stats.entertainment);
		smart = garsadex.inst.Get(stats.smart);
		if (debugDB)
		{
			Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(">>> DB last stats: hygiene:", hygiene), ", sleep:"), sleep), ", hunger:"), hunger), ", fitness:"), fitness), ", entertainment:"), entertainment), ", smart:"), smart));
		}
		// The change-clothes performance is turned off before the three UseInventoryItem
		// coroutines re-equip outfit, hat and mask from the saved IDs.
		stMng.changeClothes.SetPlayPerformance(false);
		InventoryControl.inst.StartCoroutine_Auto(InventoryControl.inst.UseInventoryItem((int)garsadex.inst.Get(stats.currentOutfit)));
		InventoryControl.inst.StartCoroutine_Auto(InventoryControl.inst.UseInventoryItem((int)garsadex.inst.Get(stats.currentHat)));
		InventoryControl.inst.StartCoroutine_Auto(InventoryControl.inst.UseInventoryItem((int)garsadex.inst.Get(stats.currentMask)));
		if (debugDB)
		{
			Debug.Log(RuntimeServices.op_Addition(">>> DB last room: ", garsadex.inst.Get(stats.currentScene)));
		}
		if (EnvironmentControlIsSet())
		{
			EnvControl.instance.ChangeRoomFromID((int)garsadex.inst.Get(stats.currentScene));
		}
		if (debugDB)
		{
			Debug.Log(">>> DB last level: not set yet");
		}
		float db_xp = garsadex.inst.Get(stats.xp);
		if (debugDB)
		{
			Debug.Log(RuntimeServices.op_Addition(">>> DB last xp: ", db_xp));
		}
		XPHelper.instance.SetCurrentXP(db_xp);
		// One more frame, then the body's current y becomes the lowest height a drag may reach.
		yield return null;
		dragDist = transform.position.y;
	}

	private void SetupAnimations()
	{
		// Every clip name used here must exist on the Animation component; the indexer gives null
		// for an unknown name and the property access after it throws. Landing_get_up is set
		// twice, so its final speed is 2.
		animation["Idle_Loop"].speed = 0.5f;
		animation["Idle_Loop"].wrapMode = WrapMode.Loop;
		animation["Walk"].speed = 2f;
		animation["Walk"].wrapMode = WrapMode.Loop;
		animation["Dragging"].wrapMode = WrapMode.Loop;
		animation["Dragging_2"].wrapMode = WrapMode.Loop;
		animation["High_five_part_1"].wrapMode = WrapMode.Once;
		animation["High_five_part_1"].speed = 2f;
		animation["Landing_get_up"].wrapMode = WrapMode.Once;
		animation["Landing_get_up"].speed = 1.5f;
		animation["Tickling"].wrapMode = WrapMode.Loop;
		animation["Eating_1"].wrapMode = WrapMode.Loop;
		animation["Landing_get_up"].wrapMode = WrapMode.Once;
		animation["Landing_get_up"].speed = 2f;
		animation["Get_up_right"].wrapMode = WrapMode.Once;
		animation["Get_up_right"].speed = 1.5f;
		animation["Get_up_left"].wrapMode = WrapMode.Once;
		animation["Get_up_left"].speed = 1.5f;
		animation["Stagger_right"].speed = 1.5f;
		animation["Stagger_left"].speed = 1.5f;
		animation["Stagger_right"].wrapMode = WrapMode.Loop;
		animation["Stagger_left"].wrapMode = WrapMode.Loop;
		animation["Wobble_right"].wrapMode = WrapMode.ClampForever;
		animation["Wobble_left"].wrapMode = WrapMode.ClampForever;
		animation["Wobble_right"].speed = 1.5f;
		animation["Wobble_left"].speed = 1.5f;
		animation["Fall_right"].wrapMode = WrapMode.Once;
		animation["Fall_forwards"].wrapMode = WrapMode.Loop;
		animation["Falling_state"].wrapMode = WrapMode.Loop;
		animation["Idle_gesture_2"].wrapMode = WrapMode.Once;
		animation["Idle_gesture_3"].wrapMode = WrapMode.Once;
		animation["Jump_rope"].wrapMode = WrapMode.Loop;
		animation["Walk_to_couch"].wrapMode = WrapMode.Default;
		animation["Walk_to_couch"].speed = 2f;
		animation["Walk_from_couch"].wrapMode = WrapMode.Default;
		animation["Walk_from_couch"].speed = 2f;
		animation["Walk_to_machine"].wrapMode = WrapMode.Default;
		animation["Walk_to_machine"].speed = 2f;
		animation["Walk_from_machine"].wrapMode = WrapMode.Default;
		animation["Walk_from_machine"].speed = 2f;
		animation["Walk_to_computer_edit"].wrapMode = WrapMode.Default;
		animation["Walk_to_computer_edit"].speed = 2f;
		animation["Walk_from_computer_edit"].wrapMode = WrapMode.Default;
		animation["Walk_from_computer_edit"].speed = 2f;
		animation["Walk_to_chair"].wrapMode = WrapMode.Default;
		animation["Walk_to_chair"].speed = 2f;
		animation["Walk_from_chair"].wrapMode = WrapMode.Default;
		animation["Walk_from_chair"].speed = 2f;
		animation["Picking_up_book"].wrapMode = WrapMode.Default;
		animation["Picking_up_book"].speed = 1.5f;
		animation["Putting_down_book"].wrapMode = WrapMode.Default;
		animation["Putting_down_book"].speed = 1.5f;
		animation["Shower"].wrapMode = WrapMode.Loop;
		animation["Damce"].wrapMode = WrapMode.Loop;
		animation["Start_Dance"].wrapMode = WrapMode.ClampForever;
		animation["End_Dance"].wrapMode = WrapMode.ClampForever;
		animation["Dance"].wrapMode = WrapMode.Loop;
		animation["Playing_games_console"].wrapMode = WrapMode.Loop;
		animation["Sit_on_couch"].wrapMode = WrapMode.Loop;
		animation["Tired_after_excercise"].wrapMode = WrapMode.Loop;
		animation["Pike_Jump"].wrapMode = WrapMode.Default;
		animation["Pike_Jump"].speed = 0.7f;
		animation["Pose_Jump"].wrapMode = WrapMode.Default;
		animation["Pose_Jump"].speed = 0.5f;
		animation["Starjump"].wrapMode = WrapMode.Default;
		animation["Starjump"].speed = 0.5f;
		animation["Spin_Jump"].wrapMode = WrapMode.Default;
		animation["Spin_Jump"].speed = 1.2f;
		animation["Idle_Bounce"].wrapMode = WrapMode.Loop;
		animation["Land"].wrapMode = WrapMode.Default;
		animation["Land"].speed = 1.5f;
	}

	private void UseFoodOrDrinkItem(FoodItem item)
	{
		Debug.Log(RuntimeServices.op_Addition("selected item type: " + item.type + ", value: " + item.value + ", cycle", item.changePerCycle));
		// Stores the item for the eat state and loads its value as food energy, which also
		// requests the eat state; it then grants a one-time XP, hides the food inventory and turns
		// interaction on.
		currentFoodItem = item;
		stMng.eat.currentFoodItem = currentFoodItem;
		SetCurrentFoodEnergy(item.value);
		XPHelper.instance.AddXPFirstTimeOnly("HasEatOrDrink", XPHelper.instance.xp_eatOrDrink);
		showFoodInventory = false;
		canInteract = true;
	}

	private OutfitItem GetOutfitFromId(int id)
	{
		// Linear search returning the first outfit whose id matches, or null when none does.
		OutfitItem outfitItem = null;
		OutfitItem[] array = outfitInventory;
		for (int i = 0; i < array.Length; i++)
		{
			OutfitItem outfit = array[i];
			if (outfit.id == id)
			{
				outfitItem = outfit;
				break;
			}
		}
		return outfitItem;
	}

	private void ChangeGarsadexOutfit(OutfitItem newOutfit, bool changeState)
	{
		// Compared with Boo runtime equality against the last outfit applied; a match leaves
		// everything unchanged, particles included.
		if (RuntimeServices.EqualityOperator(newOutfit, currentOutfit))
		{
			return;
		}
		headController.PlayNewItemParticles();
		// Swaps mesh and material on the child renderer named "garsadex"; the outfit's object only
		// supplies both.
		SkinnedMeshRenderer skinnedMeshRenderer = (SkinnedMeshRenderer)transform.Find("garsadex").GetComponent(typeof(SkinnedMeshRenderer));
		skinnedMeshRenderer.sharedMesh = newOutfit.mesh;
		skinnedMeshRenderer.material = newOutfit.material;
		currentOutfit = newOutfit;
		if (!changeState)
		{
			return;
		}
		// With a state change requested, a body behind the front line jumps out and winks on
		// landing. Otherwise the change-clothes state runs, followed by idle.
		if (stMng.IsBehindFrontLine())
		{
			stMng.land.feedbackAfterlanding = "wink";
			JumpAtRoomChange();
			return;
		}
		stMng.changeClothes.SetNewOutfit(newOutfit);
		stMng.SetNextState(stMng.idle);
		stMng.ChangeState(stMng.changeClothes);
	}

	public virtual void UpdateFromLastPlay(int totalCycles, bool checkLastSavedState)
	{
		// Sleep branch: offline cycles first restore sleep at sleepGain * 0.1 each. Below 90 the
		// character stays asleep, and when checkLastSavedState is set the sleep state is resumed.
		if (stMng.lastSessionState == stMng.sleep || stMng.GetCurrentState() == stMng.sleep)
		{
			Action_Sleep(sleepGain, updateWhileClosedFactor, totalCycles);
			if (!(sleep >= 90f))
			{
				Debug.Log("Garsadex went to sleep");
				if (checkLastSavedState)
				{
					stMng.ChangeState(stMng.sleep);
				}
			}
			else
			{
				// At 90 or more, the cycles left after reaching full are charged as awake time.
				// Example: sleep 88 and 1000 cycles give 94; sleepToFull 6, cyclesToFull 100,
				// awake 900, so 94 - 0.03 * 0.1 * 900 = 91.3.
				float sleepToFull = 100f - sleep;
				float cyclesToFull = sleepToFull / sleepGain;
				float awakeCycles = totalCycles - cyclesToFull;
				Action_Sleep(sleepLoss, 0f - updateWhileClosedFactor, (int)awakeCycles);
			}
		}
		else
		{
			Debug.Log("garsadex was awake for " + totalCycles + " cycles.");
			Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("sleepLoss: ", sleepLoss), ", updateWhileClosedFactor: "), updateWhileClosedFactor));
			Action_Sleep(sleepLoss, 0f - updateWhileClosedFactor, totalCycles);
		}
		if (checkLastSavedState)
		{
			// A session that ended at the computer or on the chair resumes there: the library room
			// is set up, the body is moved to that waypoint and the state restarts.
			if (stMng.lastSessionState == stMng.playComputer)
			{
				if (EnvironmentControlIsSet())
				{
					EnvControl.instance.ActivateRoomSetup(EnvControl.instance.libraryRoom);
				}
				transform.position = GameObject.Find("Wp_PlayComputer").transform.position;
				stMng.ChangeState(stMng.playComputer);
			}
			else if (stMng.lastSessionState == stMng.sitOnChair)
			{
				if (EnvironmentControlIsSet())
				{
					EnvControl.instance.ActivateRoomSetup(EnvControl.instance.libraryRoom);
				}
				transform.position = GameObject.Find("Wp_SitOnChair").transform.position;
				stMng.ChangeState(stMng.sitOnChair);
			}
		}
		// All other stats drain for every offline cycle, whatever the sleep outcome.
		Action_Hygiene(hygieneLoss, 0f - updateWhileClosedFactor, totalCycles);
		Action_Food(hungerLoss, 0f - updateWhileClosedFactor, totalCycles);
		Action_Fitness(fitnessLoss, 0f - updateWhileClosedFactor, totalCycles);
		Action_Smart(smartLoss, 0f - updateWhileClosedFactor, totalCycles);
		Action_Entertainment(entLoss, 0f - updateWhileClosedFactor, totalCycles);
		Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(">>> Update from last play: hygiene:", hygiene), ", sleep:"), sleep), ", hunger:"), hunger), ", fitness:"), fitness), ", entertainment:"), entertainment), ", smart:"), smart));
	}

	public virtual void AcknowledgeMessage()
	{
		// Message feedback runs only with the curtains open and outside the feedback and sleep
		// states, and returns to idle afterwards.
		if (EnvControl.instance.FrontCurtainsOpen() && stMng.GetCurrentState() != stMng.feedback && stMng.GetCurrentState() != stMng.sleep)
		{
			stMng.RunFeedbackState("message", stMng.idle);
		}
	}

	public virtual float CalculateFitnessGain()
	{
		// Weighted sum of the current fitness, sleep and hunger plus a 0.4 base, times 25 and the
		// recovery multiplier, at least 10. Example: fitness 50, sleep and hunger 100, multiplier
		// 1 gives 0.05 + 0.25 + 0.25 + 0.4 = 0.95, gain 23.75, result 73.75.
		float fitnessPart = 0.1f * (fitness / 100f);
		float sleepPart = 0.25f * (sleep / 100f);
		float hungerPart = 0.25f * (hunger / 100f);
		float weightedSum = fitnessPart + sleepPart + hungerPart + 0.4f;
		float recoveryMultiplier = GetRecoveryMultiplier();
		float gain = 25f * weightedSum * recoveryMultiplier;
		if (!(gain >= 10f))
		{
			gain = 10f;
		}
		float result = fitness + gain;
		result = Mathf.Clamp(result, 0f, 100f);
		Debug.Log(RuntimeServices.op_Addition("fitnessTotalGain: ", result));
		return result;
	}

	public virtual float GetRecoveryMultiplier()
	{
		float result = default(float);
		// The first call returns 1. Later calls divide the seconds since timeAtSessionFinish by
		// fullRecoveryTime; 2.5 s gives 0.5, and fitness gain falls to 11.875 in the example
		// above.
		if (!firstSession)
		{
			result = 1f;
			firstSession = true;
		}
		else
		{
			timeSinceLastSession = Time.time - timeAtSessionFinish;
			result = timeSinceLastSession / fullRecoveryTime;
		}
		return result;
	}

	public virtual bool EnvironmentControlIsSet()
	{
		return environmentControlset;
	}

	public virtual void UseItem(int itemID, ItemTypes itemType, int subType, int itemValue, float itemCycle, GameObject go)
	{
		string defaultValue = default(string);
		// ID 0 means no item and is ignored.
		if (itemID != 0)
		{
			int currentSceneID = (int)garsadex.inst.Get(stats.currentScene);
			// While sounds are allowed, an item with an AudioHolder supplies a random clip for
			// later; an item without one clears the stored clip.
			if (!blockGarsadexSounds)
			{
				if ((bool)go)
				{
					AudioHolder audioHolder = go.GetComponent(typeof(AudioHolder)) as AudioHolder;
					if ((bool)audioHolder)
					{
						storedAudioClip = audioHolder.GetRandomClip();
					}
					else
					{
						storedAudioClip = null;
					}
				}
			}
			switch (itemType)
			{
				case ItemTypes.food:
					{
						// Food and drink both go through UseFoodOrDrinkItem; a drink is also
						// handed to the state manager with its object.
						FoodItem item = new FoodItem(0, itemType.ToString(), "Some item", itemValue, true, itemCycle);
						UseFoodOrDrinkItem(item);
						break;
					}
				case ItemTypes.drink:
					{
						stMng.SetCurrentDrink(itemID, go);
						FoodItem item = new FoodItem(0, itemType.ToString(), "Some item", itemValue, true, itemCycle);
						UseFoodOrDrinkItem(item);
						break;
					}
				case ItemTypes.clothing:
					{
						// Clothing is ignored while depressed. Each slot saves its ID first; a hat
						// or mask then winks in place, or jumps forward with a wink on landing
						// when behind the front line.
						if (itemType == ItemTypes.clothing && !IsDepressed())
						{
							switch (subType)
							{
							case (int)ClothingSubTypes.outfit:
								{
									string itemName = InventoryDB.inst.GetValue(itemID, InventoryFields.name, defaultValue);
									garsadex.inst.Set(stats.currentOutfit, itemID);
									ChangeGarsadexOutfit(new OutfitItem(itemID, itemName, ((MeshFilter)go.GetComponent(typeof(MeshFilter))).mesh, go.renderer.material, go), true);
									break;
								}
							case (int)ClothingSubTypes.hat:
								{
									string itemName = InventoryDB.inst.GetValue(itemID, InventoryFields.name, defaultValue);
									garsadex.inst.Set(stats.currentHat, itemID);
									headController.ImplementHat(go, itemID, itemName);
									if (!stMng.IsBehindFrontLine())
									{
										stMng.RunFeedbackState("wink", stMng.idle);
									}
									else
									{
										stMng.land.feedbackAfterlanding = "wink";
										JumpAtRoomChange();
									}
									break;
								}
							case (int)ClothingSubTypes.mask:
								{
									string itemName = InventoryDB.inst.GetValue(itemID, InventoryFields.name, defaultValue);
									garsadex.inst.Set(stats.currentMask, itemID);
									headController.ImplementMask(go, itemID, itemName);
									if (!stMng.IsBehindFrontLine())
									{
										stMng.RunFeedbackState("wink", stMng.idle);
									}
									else
									{
										stMng.land.feedbackAfterlanding = "wink";
										JumpAtRoomChange();
									}
									break;
								}
							}
						}
						break;
					}
				case ItemTypes.livingRoomFurniture:
					{
						// Furniture is placed and its modifier set from the item value; the
						// one-time XP is granted and the view goes to that room with a
						// celebration.
						LivingRoomFurnitureTypes livingRoomFurnitureTypes = (LivingRoomFurnitureTypes)subType;
						Debug.Log("Controller/livingRoomFurnitureType: " + livingRoomFurnitureTypes);
						EnvControl.instance.SetFurnitureFromDB(livingRoomFurnitureTypes, go);
						EnvControl.instance.SetItemModifier(livingRoomFurnitureTypes, itemValue);
						XPHelper.instance.AddXPFirstTimeOnly("StageObjectChanged", XPHelper.instance.xp_stageObjectChange);
						IsInFurnitureRoom(EnvControl.instance.livingRoom);
						break;
					}
				case ItemTypes.gymFurniture:
					{
						GymFurnitureTypes gymFurnitureTypes = (GymFurnitureTypes)subType;
						EnvControl.instance.SetFurnitureFromDB(gymFurnitureTypes, go);
						EnvControl.instance.SetItemModifier(gymFurnitureTypes, itemValue);
						XPHelper.instance.AddXPFirstTimeOnly("StageObjectChanged", XPHelper.instance.xp_stageObjectChange);
						IsInFurnitureRoom(EnvControl.instance.gymRoom);
						break;
					}
				case ItemTypes.studyFurniture:
					{
						StudyFurnitureTypes studyFurnitureTypes = (StudyFurnitureTypes)subType;
						EnvControl.instance.SetFurnitureFromDB(studyFurnitureTypes, go);
						EnvControl.instance.SetItemModifier(studyFurnitureTypes, itemValue);
						XPHelper.instance.AddXPFirstTimeOnly("StageObjectChanged", XPHelper.instance.xp_stageObjectChange);
						IsInFurnitureRoom(EnvControl.instance.libraryRoom);
						break;
					}
				case ItemTypes.book:
					{
						// A book needs a MaterialsHandler on its object, whose first material
						// texture becomes the cover. It takes any clip UseItem stored.
						string bookName = InventoryDB.inst.GetValue(itemID, InventoryFields.name, defaultValue);
						MaterialsHandler materialsHandler = go.GetComponent("MaterialsHandler") as MaterialsHandler;
						StatesManager.instance.readBook.SetAudioClip(storedAudioClip);
						// Subtype 0 is a book, and 1 and 2 are both magazines; any other subtype
						// keeps the previous type.
						switch (subType)
						{
						case 0:
							{
								stMng.readBook.bookCurrentType = ReadBook.BookTypes.book;
								break;
							}
						case 1:
							{
								stMng.readBook.bookCurrentType = ReadBook.BookTypes.magazine;
								break;
							}
						case 2:
							{
								stMng.readBook.bookCurrentType = ReadBook.BookTypes.magazine;
								break;
							}
						}
						Texture2D bookTexture = (Texture2D)materialsHandler.GetMaterial(0).mainTexture;
						SetCurrentBook(new BookItem(itemID, bookName, bookTexture, itemValue));
						// In the study room reading starts at once; elsewhere the room changes and
						// reading is queued through actionAfterSet.
						if (EnvControl.instance.currentRoom.id == (int)RoomTypes.studyRoom)
						{
							ActionsHandler.instance.GoReadBook();
						}
						else
						{
							EnvControl.instance.actionAfterSet = ButtonActions.readImmediately;
							EnvControl.instance.ChangeRoomFromID((int)RoomTypes.studyRoom);
						}
						break;
					}
				case ItemTypes.decoration:
					{
						// Room decorations look up their slot before the call. IsInFurnitureRoom
						// runs as an argument, so any room switch and celebration it starts happen
						// before SetDecorationFromDB.
						int slot = default(int);
						if (slot != -1)
						{
							switch (subType)
							{
							case (int)DecorationTypes.livingRoom:
								slot = DecorationControlDB.inst.GetDecorationSlotForItem((DecorationTypes)subType, itemID);
								EnvControl.instance.SetDecorationFromDB("LOUNGE", go, slot, IsInFurnitureRoom(EnvControl.instance.livingRoom));
								break;
							case (int)DecorationTypes.gym:
								slot = DecorationControlDB.inst.GetDecorationSlotForItem((DecorationTypes)subType, itemID);
								EnvControl.instance.SetDecorationFromDB("GYM", go, slot, IsInFurnitureRoom(EnvControl.instance.gymRoom));
								break;
							case (int)DecorationTypes.study:
								slot = DecorationControlDB.inst.GetDecorationSlotForItem((DecorationTypes)subType, itemID);
								EnvControl.instance.SetDecorationFromDB("STUDY", go, slot, IsInFurnitureRoom(EnvControl.instance.libraryRoom));
								break;
							// Wallpaper and floor items make the same three calls, all for the
							// current scene ID.
							case (int)DecorationTypes.wallpaper:
								DecorationControlDB.inst.AssignWallpaper(itemID, (DecorationTypes)subType, currentSceneID);
								EnvControl.instance.ChangeWallpaper(go, (RoomTypes)currentSceneID);
								EnvControl.instance.ChangeFloor(go, (RoomTypes)currentSceneID);
								break;
							case (int)DecorationTypes.floor:
								DecorationControlDB.inst.AssignWallpaper(itemID, (DecorationTypes)subType, currentSceneID);
								EnvControl.instance.ChangeWallpaper(go, (RoomTypes)currentSceneID);
								EnvControl.instance.ChangeFloor(go, (RoomTypes)currentSceneID);
								break;
							}
						}
						break;
					}
			}
		}
	}

	private bool IsInFurnitureRoom(BaseRoom cr)
	{
		// Returns true only when the curtains are open and the given room is already current,
		// after starting a celebration there. Otherwise it queues the celebration and switches
		// room, or does nothing with the curtains closed.
		bool result = false;
		if (EnvControl.instance.FrontCurtainsClosed())
		{
			return false;
		}
		if (EnvControl.instance.currentRoom == cr)
		{
			stMng.RunFeedbackState("celebration1", stMng.idle);
			result = true;
		}
		else
		{
			EnvControl.instance.feedbackAfterSet = "celebration1";
			if (cr == EnvControl.instance.livingRoom)
			{
				EnvControl.instance.ChangeRoomFromID((int)RoomTypes.livingRoom);
			}
			else if (cr == EnvControl.instance.gymRoom)
			{
				EnvControl.instance.ChangeRoomFromID((int)RoomTypes.gymRoom);
			}
			else if (cr == EnvControl.instance.libraryRoom)
			{
				EnvControl.instance.ChangeRoomFromID((int)RoomTypes.studyRoom);
			}
		}
		return result;
	}

	public virtual void PlayStepSound()
	{
		// Step and page-flip sounds play only with the curtains open and interaction on.
		if (EnvControl.instance.FrontCurtainsOpen() && canInteract)
		{
			footAudioControl.StartCoroutine_Auto(footAudioControl.PlayFootAudioClip());
		}
	}

	public virtual void PlayPageflipSound()
	{
		if (EnvControl.instance.FrontCurtainsOpen() && canInteract)
		{
			EnvControl.instance.StartCoroutine_Auto(EnvControl.instance.PlayFXAudio("pageTurn", false, 0));
		}
	}

	public virtual void PlayJumpingSound()
	{
		if (EnvControl.instance.FrontCurtainsOpen() && canInteract)
		{
			PlayAudioClip("jumping");
		}
	}

	public virtual void PlayGarsadexSound(string st)
	{
		PlayAudioClip(st);
	}

	public virtual void PlayFXSound(string st)
	{
		if (EnvControl.instance.FrontCurtainsOpen())
		{
			EnvControl.instance.StartCoroutine_Auto(EnvControl.instance.PlayFXAudio(st, false, 0));
		}
	}

	public virtual void PlayRdmAudioClip(string clipName, int numAlt, int startFrom)
	{
		// Picks a variant name that differs from the previous pick and plays every garsadexSounds
		// entry with that name; each Play restarts the source, so the last match is the one heard.
		if (!startSounds)
		{
			return;
		}
		if (!canInteract)
		{
			return;
		}
		if (blockGarsadexSounds)
		{
			return;
		}
		string variantName = SelectRdmAlt(clipName, numAlt, startFrom);
		GarsadexSound[] array = garsadexSounds;
		foreach (GarsadexSound garsadexSound in array)
		{
			if (!(garsadexSound.name != variantName))
			{
				audio.loop = false;
				audio.clip = garsadexSound.sound;
				audio.Play();
			}
		}
	}

	public virtual void PlayStoredAudioClip()
	{
		// Plays the stored clip once and clears it, unless sounds are blocked.
		if ((bool)storedAudioClip && !blockGarsadexSounds)
		{
			audio.loop = false;
			audio.clip = storedAudioClip;
			audio.Play();
			storedAudioClip = null;
		}
	}

	public virtual bool HasCustomSound()
	{
		return (bool)storedAudioClip;
	}

	public virtual IEnumerator BlockGarsadexSounds(float timeDelay)
	{
		// Blocks, waits, then unblocks. With overlapping calls, the first one to finish unblocks.
		blockGarsadexSounds = true;
		yield return new WaitForSeconds(timeDelay);
		blockGarsadexSounds = false;
	}

	public virtual string SelectRdmAlt(string clipName, int numAlt, int startFrom)
	{
		// Appends a random number to the clip name and rerolls while the result equals the
		// previous pick. For example "hop" with numAlt 3 and startFrom 1 gives names such as
		// "hop1" to "hop3".
		int variant = (int)(Mathf.Floor(UnityEngine.Random.value * numAlt) + startFrom);
		string variantName = clipName + variant;
		while (variantName == lastRdmSelection)
		{
			variant = (int)(Mathf.Floor(UnityEngine.Random.value * numAlt) + startFrom);
			variantName = clipName + variant;
		}
		lastRdmSelection = variantName;
		return variantName;
	}

	public virtual IEnumerator PlayAudioClip(string clipName, bool doLoop, int waitTime)
	{
		// Same gates as the plain overload. For each matching entry the loop mode and clip are
		// set, the coroutine waits waitTime seconds if positive, and only then calls Play.
		if (!startSounds)
		{
			yield break;
		}
		if (!canInteract)
		{
			yield break;
		}
		GarsadexSound[] array = garsadexSounds;
		foreach (GarsadexSound garsadexSound in array)
		{
			if (garsadexSound.name == clipName)
			{
				if (doLoop)
				{
					audio.loop = true;
				}
				else
				{
					audio.loop = false;
				}
				audio.clip = garsadexSound.sound;
				if (waitTime > 0)
				{
					yield return new WaitForSeconds(waitTime);
				}
				audio.Play();
			}
		}
	}

	public virtual void PlayAudioClip(string clipName)
	{
		// Every entry named clipName is assigned and played in turn, so the last match wins; an
		// unknown name plays nothing.
		if (!startSounds)
		{
			return;
		}
		if (!canInteract)
		{
			return;
		}
		GarsadexSound[] array = garsadexSounds;
		foreach (GarsadexSound garsadexSound in array)
		{
			if (!(garsadexSound.name != clipName))
			{
				audio.loop = false;
				audio.clip = garsadexSound.sound;
				audio.Play();
			}
		}
	}

	public virtual void PlayAudioClip(AudioClip audioClip)
	{
		// Plays the given clip with none of the startSounds, canInteract or block gates.
		audio.loop = false;
		audio.clip = audioClip;
		audio.Play();
	}

	public virtual AudioClip GetAudioClip(string clipName)
	{
		// Returns the last entry with a matching name, or null.
		AudioClip result = null;
		GarsadexSound[] array = garsadexSounds;
		foreach (GarsadexSound garsadexSound in array)
		{
			if (garsadexSound.name == clipName)
			{
				result = garsadexSound.sound;
			}
		}
		return result;
	}

	public virtual void SetBodyRotation(string dir)
	{
		// Sets only the target rotation; an unknown direction leaves it unchanged.
		switch (dir)
		{
			case "forward":
				bodyRotation = Quaternion.LookRotation(forwardDirection);
				break;
			case "backward":
				bodyRotation = Quaternion.LookRotation(backwardDirection);
				break;
			case "right":
				bodyRotation = Quaternion.LookRotation(rightDirection);
				break;
			case "left":
				bodyRotation = Quaternion.LookRotation(leftDirection);
				break;
		}
	}

	public virtual void SetInstantBodyRotation(string dir)
	{
		switch (dir)
		{
			case "forward":
				bodyRotation = Quaternion.LookRotation(forwardDirection);
				break;
			case "backward":
				bodyRotation = Quaternion.LookRotation(backwardDirection);
				break;
			case "right":
				bodyRotation = Quaternion.LookRotation(rightDirection);
				break;
			case "left":
				bodyRotation = Quaternion.LookRotation(leftDirection);
				break;
		}
		transform.rotation = bodyRotation;
	}

	public virtual void Action_Sleep(float value, float factor, int cycles)
	{
		// The sign of cycles is dropped by Mathf.Abs, so only the sign of factor decides whether
		// sleep rises or falls. The same rule holds for the other Action_* setters.
		sleep += value * Mathf.Abs(cycles) * factor;
		sleep = Mathf.Clamp(sleep, 0f, 100f);
		if (!updateDBFromActions)
		{
			garsadex.inst.Set(stats.sleep, sleep);
		}
	}

	public virtual void Action_Food(float value, float factor, int cycles)
	{
		hunger += value * factor * Mathf.Abs(cycles);
		hunger = Mathf.Clamp(hunger, 0f, 100f);
		if (!updateDBFromActions)
		{
			garsadex.inst.Set(stats.hunger, hunger);
		}
	}

	public virtual void Action_Hygiene(float value, float factor, int cycles)
	{
		hygiene += value * factor * Mathf.Abs(cycles);
		hygiene = Mathf.Clamp(hygiene, 0f, 100f);
		// Below 20 hygiene the smelly particles start, and at 20 or more they stop.
		if (!(hygiene >= 20f))
		{
			if (!smellyPartSystem.isPlaying)
			{
				smellyPartSystem.Play();
			}
		}
		else if (smellyPartSystem.isPlaying)
		{
			smellyPartSystem.Stop();
		}
		if (!updateDBFromActions)
		{
			garsadex.inst.Set(stats.hygiene, hygiene);
		}
	}

	public virtual void Action_Smart(float value, float factor, int cycles)
	{
		smart += value * factor * Mathf.Abs(cycles);
		smart = Mathf.Clamp(smart, 0f, 100f);
		if (!updateDBFromActions)
		{
			garsadex.inst.Set(stats.smart, smart);
		}
	}

	public virtual void Action_Fitness(float value, float factor, int cycles)
	{
		fitness += value * factor * Mathf.Abs(cycles);
		fitness = Mathf.Clamp(fitness, 0f, 100f);
		if (!updateDBFromActions)
		{
			garsadex.inst.Set(stats.fitness, fitness);
		}
	}

	public virtual void Action_Entertainment(float value, float factor, int cycles)
	{
		entertainment += value * factor * Mathf.Abs(cycles);
		entertainment = Mathf.Clamp(entertainment, 0f, 100f);
		if (!updateDBFromActions)
		{
			garsadex.inst.Set(stats.entertainment, entertainment);
		}
	}

	public virtual void Action_Social(float value, float factor, int cycles)
	{
		social += value * factor * Mathf.Abs(cycles);
		social = Mathf.Clamp(social, 0f, 100f);
		if (!updateDBFromActions)
		{
			garsadex.inst.Set(stats.social, social);
		}
	}

	public virtual void UpdateGarsadexDatabase()
	{
		if (updateDBFromActions)
		{
			garsadex.inst.Set(stats.sleep, sleep);
			garsadex.inst.Set(stats.hunger, hunger);
			garsadex.inst.Set(stats.hygiene, hygiene);
			garsadex.inst.Set(stats.smart, smart);
			garsadex.inst.Set(stats.fitness, fitness);
			garsadex.inst.Set(stats.entertainment, entertainment);
			garsadex.inst.Set(stats.social, social);
		}
	}

	public virtual IEnumerator Action_DragGarsadex()
	{
		// Ignored while the food inventory is shown, interaction is off or the character is away
		// at a job. Starting a drag resets the trampoline state.
		if (showFoodInventory || !canInteract || wentForJob)
		{
			yield break;
		}
		stMng.jumpTrampoline.ResetState();
		// The offset keeps the point grabbed under the pointer, at the body's depth on screen.
		Vector3 screenSpace = UnityEngine.Camera.main.WorldToScreenPoint(transform.position);
		Vector3 offset = transform.position - UnityEngine.Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));
		mouseInit = Input.mousePosition;
		while (Input.GetMouseButton(0))
		{
			// Behind the front line the grab offset becomes one unit down and no throw is
			// recorded.
			if (stMng.IsBehindFrontLine())
			{
				lastDragMove = Vector3.zero;
				offset = new Vector3(0f, -1f, 0f);
			}
			rigidbody.isKinematic = true;
			Vector3 curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z);
			Vector3 curPosition = UnityEngine.Camera.main.ScreenToWorldPoint(curScreenSpace) + offset;
			// Leaving the ground switches to the drag state once.
			if (!IsGrounded() && stMng.GetCurrentState() != stMng.drag)
			{
				stMng.ChangeState(stMng.drag);
			}
			// A target below dragDist does not move the body; in the drag state physics is
			// re-enabled so it can fall.
			if (!(curPosition.y >= dragDist))
			{
				if (stMng.GetCurrentState() == stMng.drag)
				{
					rigidbody.isKinematic = false;
				}
			}
			else
			{
				int rotDirection = 1;
				// Roll eases toward the pixel movement of the pointer since the last frame, then
				// is limited to -60..60 degrees.
				rotX = Mathf.Lerp(rotX, mouseXOffset * (float)rotDirection, Time.deltaTime * 10f);
				rotX = Mathf.Clamp(rotX, -60f, 60f);
				Vector3 currentRot = transform.rotation.eulerAngles;
				if (!stMng.IsBehindFrontLine())
				{
					lastDragMove = transform.position - curPosition;
				}
				transform.position = curPosition;
				transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(currentRot.x, -180f, rotX), Time.deltaTime * 5f);
			}
			yield return null;
		}
		// Release throws the body along its last drag step, ten times reversed and capped at 5.
		// Example: a step of 0.2 to the right gives lastDragMove (-0.2, 0, 0) and velocity (2, 0,
		// 0); a step of 1.0 would give 10, capped to 5.
		rigidbody.WakeUp();
		rigidbody.isKinematic = false;
		rigidbody.velocity = Vector3.ClampMagnitude(lastDragMove * -10f, 5f);
	}

	public virtual void Action_UpdateAllValues(BaseRoom cr)
	{
		// Adds the room's modifiers without clamping, so stats can leave 0..100 until an Action_*
		// setter clamps them.
		hunger += cr.varMod.food;
		sleep += cr.varMod.sleep;
		smart += cr.varMod.smart;
		fitness += cr.varMod.fit;
		hygiene += cr.varMod.hyg;
		entertainment += cr.varMod.ent;
	}

	public virtual void Action_LoseHorBalance(float ang)
	{
		// An angle outside -tiltLose..tiltLose faces the body forward and enters loseBalance,
		// unless already in it.
		if (ang > tiltLose || !(ang >= 0f - tiltLose))
		{
			SetBodyRotation("forward");
			if (stMng.currentState != stMng.loseBalance)
			{
				stMng.ChangeState(stMng.loseBalance);
			}
		}
	}

	public virtual void Action_LoseVerBalance(float ang)
	{
		// Unlike horizontal balance, this changes to screenBump on every call over the threshold.
		if (!(Mathf.Abs(ang) <= yawSensitivity))
		{
			SetBodyRotation("forward");
			stMng.ChangeState(stMng.screenBump);
		}
	}

	public virtual void Action_UpdateFood(int tc)
	{
		// Eats five units per cycle. Example: 12 available and tc 2 give a portion of 10, so
		// hunger +10, 2 left and the eat state. The next call's portion of 10 exceeds 2, so hunger
		// +2 and nothing left, with no state change.
		if (!(foodAvailable <= 0f))
		{
			float portion = (float)tc * 5f;
			if (!(portion <= foodAvailable))
			{
				hunger += foodAvailable;
				foodAvailable = 0f;
			}
			else
			{
				hunger += portion;
				foodAvailable -= portion;
				stMng.ChangeState(stMng.eat);
			}
		}
	}

	public virtual void Action_Tickle()
	{
		// The eleventh call enters the tickled state and resets the count.
		ticklingCounter++;
		if (ticklingCounter > 10)
		{
			stMng.ChangeState(stMng.tickled);
			ticklingCounter = 0;
		}
	}

	public virtual void Action_CloseCurtains(string str)
	{
		if (EnvironmentControlIsSet())
		{
			EnvControl.instance.StartCoroutine_Auto(EnvControl.instance.CloseCurtains(str));
		}
	}

	public virtual void Action_SelectBodyClick(string str)
	{
		// Head and belly pokes get their own states and a poke sound; either hand gives a high
		// five, and either foot starts a dance.
		switch (str)
		{
			case "HeadCollider":
				{
					stMng.ChangeState(stMng.pokedHead);
					if (EnvironmentControlIsSet())
					{
						EnvControl.instance.StartCoroutine_Auto(EnvControl.instance.PlayFXAudio("poke", false, 0));
					}
					break;
				}
			case "HandCollider_Right":
				{
					stMng.ChangeState(stMng.hifive);
					break;
				}
			case "HandCollider_Left":
				{
					stMng.ChangeState(stMng.hifive);
					break;
				}
			case "BellyCollider":
				{
					stMng.ChangeState(stMng.pokedBelly);
					if (EnvironmentControlIsSet())
					{
						EnvControl.instance.StartCoroutine_Auto(EnvControl.instance.PlayFXAudio("poke", false, 0));
					}
					break;
				}
			case "FootCollider_Left":
				{
					ActionsHandler.instance.GoDance();
					break;
				}
			case "FootCollider_Right":
				{
					ActionsHandler.instance.GoDance();
					break;
				}
		}
	}

	private void GetParticleComponents()
	{
		// The smelly and dust particles are stopped at once, so they play only when asked.
		particleManager = (ParticleManager)GetComponent(typeof(ParticleManager));
		if (particleManager == null)
		{
			Debug.Log("No ParticleManager component found");
		}
		smellyPartSystem = (ParticleSystem)smellyPartGO.GetComponent(typeof(ParticleSystem));
		smellyPartSystem.Stop();
		dustPartComponent = (ParticleSystem)dustPartGO.GetComponent(typeof(ParticleSystem));
		dustPartComponent.Stop();
		sparkParticles = (ParticleSystem)transform.Find("WHead/SparklesParticles").GetComponent(typeof(ParticleSystem));
		if (!sparkParticles)
		{
			Debug.Log("Controller.js: No sparkles particles found");
		}
	}

	public virtual void Action_LowShower()
	{
		if (EnvironmentControlIsSet())
		{
			EnvControl.instance.StartCoroutine_Auto(EnvControl.instance.ShowerIn());
		}
	}

	public virtual void SetCurrentFoodEnergy(float foodEnergy)
	{
		// Filling the food energy also requests the eat state through the checked change.
		foodAvailable = foodEnergy;
		stMng.ChangeStateAfterCheck(stMng.eat);
	}

	public virtual bool IsGrounded()
	{
		// ~256 keeps every layer except the one with bit 256 set.
		int layerMask = ~256;
		RaycastHit hitInfo = default(RaycastHit);
		if (Physics.Raycast(transform.position, -Vector3.up, out hitInfo, distanceToGround, layerMask))
		{
			if (hitInfo.transform.name.Equals("TrampolineCollider"))
			{
				Vector3 position = transform.position;
				position.y = groundedPositionY + trampolineHeightOffset;
				transform.position = position;
			}
			else
			{
				Vector3 position = transform.position;
				position.y = groundedPositionY;
				transform.position = position;
			}
			// Only the floor collider and the trampoline report grounded; other hits still snap
			// the height.
			if (hitInfo.transform.name.Equals("ColliderBottom") || hitInfo.transform.name.Equals("TrampolineCollider"))
			{
				return true;
			}
		}
		return false;
	}

	public virtual bool IsCloserThan(Vector3 pos, float dist)
	{
		return Vector3.Distance(transform.position, pos) < dist;
	}

	public virtual void SetFaceFromRotation(Transform bone, float offset)
	{
		// The bone's world yaw picks the facing; the front view uses the idle state's happiness
		// face.
		float y = bone.transform.rotation.eulerAngles.y;
		string direction = FacingDirection(y, offset);
		switch (direction)
		{
			case "front":
				SendMessage("SetFacialExpression", GetCurrentFacialExpression(), SendMessageOptions.DontRequireReceiver);
				break;
			case "back":
				SendMessage("SetFacialExpression", "back", SendMessageOptions.DontRequireReceiver);
				break;
			case "right":
				SendMessage("SetFacialExpression", "walkRight", SendMessageOptions.DontRequireReceiver);
				break;
			case "left":
				SendMessage("SetFacialExpression", "walkLeft", SendMessageOptions.DontRequireReceiver);
				break;
		}
	}

	public virtual string GetCurrentFacialExpression()
	{
		return stMng.idle.currentHappinessFace;
	}

	private string FacingDirection(float ang, float offset)
	{
		// A single 360 correction brings the angle into range. With offset 20, for example, 200 is
		// back, 300 is left, 90 is right, and 350 or 10 is front; back is tested first where it
		// overlaps left.
		if (!(ang <= 360f))
		{
			ang -= 360f;
		}
		else if (!(ang >= 0f))
		{
			ang += 360f;
		}
		string direction = string.Empty;
		if (!(ang >= 270f - offset) && !(ang <= 180f - offset))
		{
			direction = "back";
		}
		else if (!(ang >= 360f - offset) && !(ang <= 180f + offset))
		{
			direction = "left";
		}
		else if (!(ang >= 180f - offset) && !(ang <= offset))
		{
			direction = "right";
		}
		else
		{
			direction = "front";
		}
		return direction;
	}

	public virtual void JumpAtRoomChange()
	{
		// Does nothing with the curtains closed or while away at a job. Otherwise the body is
		// lifted 0.5 units and launched up at 10 in the drag state.
		if (EnvControl.instance.FrontCurtainsClosed())
		{
			return;
		}
		if (wentForJob)
		{
			return;
		}
		Vector3 position = transform.position;
		position.y = transform.position.y + 0.5f;
		transform.position = position;
		rigidbody.isKinematic = false;
		rigidbody.velocity = new Vector3(0f, 10f, 0f);
		stMng.ChangeState(stMng.drag);
	}

	public virtual void Jump(Vector3 addPos, Vector3 jumpForce, BaseState jumpState)
	{
		// Moves the body by addPos, then hands it to physics with jumpForce as velocity and enters
		// jumpState.
		transform.position += addPos;
		rigidbody.isKinematic = false;
		rigidbody.velocity = jumpForce;
		stMng.ChangeState(jumpState);
	}

	public virtual void FadeToBlack()
	{
		// Started by name so FadeToDefaultColor can stop it by that name.
		StartCoroutine("FadeToBlackCoroutine");
	}

	private IEnumerator FadeToBlackCoroutine()
	{
		Transform garsadexGO = transform.Find("garsadex");
		Color currentColor = garsadexGO.renderer.material.color;
		// Moves a fraction of 2 * deltaTime toward black each frame until the color equals black.
		while (currentColor != Color.black)
		{
			currentColor = Color.Lerp(currentColor, Color.black, Time.deltaTime * 2f);
			garsadexGO.renderer.material.color = currentColor;
			yield return null;
		}
	}

	public virtual IEnumerator FadeToDefaultColor()
	{
		// Cancels a running fade to black first, then eases toward white at 5 * deltaTime per
		// frame.
		StopCoroutine("FadeToBlackCoroutine");
		Transform garsadexGO = transform.Find("garsadex");
		Color currentColor = garsadexGO.renderer.material.color;
		while (currentColor != Color.white)
		{
			currentColor = Color.Lerp(currentColor, Color.white, Time.deltaTime * 5f);
			garsadexGO.renderer.material.color = currentColor;
			yield return null;
		}
	}

	public virtual void LookFront()
	{
		SendMessage("SetFacialExpression", GetCurrentFacialExpression(), SendMessageOptions.DontRequireReceiver);
	}

	public virtual void LookFrontTired()
	{
		SendMessage("SetFacialExpression", "tired", SendMessageOptions.DontRequireReceiver);
	}

	public virtual void LookBack()
	{
		SendMessage("SetFacialExpression", "back", SendMessageOptions.DontRequireReceiver);
	}

	public virtual void LookRight()
	{
		SendMessage("SetFacialExpression", "walkRight", SendMessageOptions.DontRequireReceiver);
	}

	public virtual void LookLeft()
	{
		SendMessage("SetFacialExpression", "walkLeft", SendMessageOptions.DontRequireReceiver);
	}

	public virtual void SetExpressionFromString(string st)
	{
		SendMessage("SetFacialExpression", st, SendMessageOptions.DontRequireReceiver);
	}

	public virtual bool TooTiredOrHungry()
	{
		// Below 20 in either hunger or sleep counts as too tired or hungry.
		return hunger < 20f || sleep < 20f;
	}

	public virtual void SetCharacterFeedback(string str)
	{
		garsadexSays = str;
	}

	public virtual int GetCurrentRoomID()
	{
		// -1 when environment control is off.
		return (!EnvironmentControlIsSet()) ? (-1) : EnvControl.instance.currentRoom.id;
	}

	public virtual void SetCurrentBook(BookItem newBook)
	{
		currentBook = newBook;
	}

	public virtual void PlaySparkParticles()
	{
		sparkParticles.Play();
	}

	public virtual bool IsFallingRight()
	{
		// Falling right means a tilt below -tiltLose and falling left a tilt above tiltLose.
		return tiltAngle < 0f - tiltLose;
	}

	public virtual bool IsFallingLeft()
	{
		return tiltAngle > tiltLose;
	}

	public virtual bool IsFalling()
	{
		return tiltAngle < 0f - tiltLose || tiltAngle > tiltLose;
	}

	public virtual bool IsVisibleInScreen()
	{
		// True when the body's x lies between the right bound's x and the left bound's x; with
		// bounds at -5 and 5, for example, x 0 is visible.
		return !(transform.position.x > screenBound_Left.position.x || transform.position.x < screenBound_Right.position.x);
	}

	public virtual float GetLivingFurnitureValue(int item)
	{
		int defaultValue = default(int);
		int id = FurnitureControl.inst.GetCurrentFurniture(ItemTypes.livingRoomFurniture, item);
		int value = InventoryDB.inst.GetValue(id, InventoryFields.value, defaultValue);
		// Integer division before the float return; a value of 25, for example, gives 2, not 2.5.
		return value / 10;
	}

	public virtual float GetStudyFurnitureValue(int item)
	{
		int defaultValue = default(int);
		int id = FurnitureControl.inst.GetCurrentFurniture(ItemTypes.studyFurniture, item);
		int value = InventoryDB.inst.GetValue(id, InventoryFields.value, defaultValue);
		return value / 10;
	}

	public virtual float GetGymFurnitureValue(int item)
	{
		int defaultValue = default(int);
		int id = FurnitureControl.inst.GetCurrentFurniture(ItemTypes.gymFurniture, item);
		int value = InventoryDB.inst.GetValue(id, InventoryFields.value, defaultValue);
		return value / 10;
	}

	public virtual IEnumerator GoPeek()
	{
		// After one second, unless already peeking, the body walks to the peek waypoint and then
		// peeks.
		yield return new WaitForSeconds(1f);
		if (stMng.GetCurrentState() != stMng.peek)
		{
			stMng.SetNextState(stMng.peek);
			stMng.walkTo.SetDestination(GameObject.Find("Wp_Peek").transform.position);
			stMng.ChangeState(stMng.walkTo);
		}
	}

	public virtual IEnumerator EndPeek()
	{
		// Half a second later the peek ends, but only if the peek state is still current.
		yield return new WaitForSeconds(0.5f);
		if (stMng.GetCurrentState() == stMng.peek)
		{
			stMng.peek.StartCoroutine_Auto(stMng.peek.EndPeeking());
		}
	}

	public virtual void SetHeadPosTweaker(Vector3 v3)
	{
		headPositionTweaker = v3;
	}

	public virtual void ResetHeadPosTweaker()
	{
		headPositionTweaker = Vector3.zero;
	}

	public virtual void PlayDustParticles()
	{
		dustPartComponent.Play();
	}

	public virtual void PlayParticleEffect(int effect)
	{
		// Effect numbers are passed straight to the ParticleManager found in Start.
		particleManager.PlayEffect(effect);
	}

	public virtual void StopParticleEffect(int effect)
	{
		particleManager.StopEffect(effect);
	}

	public virtual string GetCurrentExpression()
	{
		return headController.GetCurrentExpression();
	}

	public virtual void DetectPlayer(bool detect)
	{
		// Turns body-touch detection in CheckInteraction on or off.
		detectPlayerInteractions = detect;
	}

	public virtual bool GetPlayerDetection()
	{
		return detectPlayerInteractions;
	}
}
