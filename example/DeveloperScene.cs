using UnityEngine;

// Level 2, "Developer": the developer and prototype components (JOBS.md 24-29), each on its own
// object. Effects that only a caller starts are driven by the game's own buttons (UIManager and
// ButtonUI): a tap on the button invokes the effect's method. PerformanceTests' buttons switch the
// GUITest inventory, the prototype pet and the REST test client on and off, so their keys and
// screens don't overlap. A readout labels where the moved objects are, as a scene view would.
public static class DeveloperScene
{
	public static void Build()
	{
		GameObject mainCamera = Go("Main Camera", null, 0, 1, -10);
		Camera camera = Add<Camera>(mainCamera);
		UIManager ui = Add<UIManager>(Go("UIManager"));
		ui.cam = camera;
		ui.cullingMask = -1;
		Add<TimescaleIndependent>(Go("TimescaleIndependent"));

		// 24. The table editor: DBBasicGUI's button turns the dbinterface's display on.
		GameObject table = Go("DeveloperDB");
		dbinterface db = Add<dbinterface>(table);
		db.DatabaseName = "developer.db";
		db.TableName = "pets";
		db.fields = new[] { "petsID", "name", "age" };
		db.fieldTypes = new[] { "integer primary key", "text", "integer" };
		db.defaultValues = new[] { "NULL", "Rex", "3" };
		db.encryptionFields = new bool[3];
		DBBasicGUI browser = Add<DBBasicGUI>(Go("DBBasicGUI"));
		browser.display = true;
		browser.guiObjects = new[] { table };

		// 25. The prototype pet: its needs, the touches on its head and hands, the drag.
		GameObject pet = Touchable(Go("Garsadex"));
		Add<Rigidbody>(pet);
		Add<Animation>(pet);
		Model model = Add<Model>(pet);
		model.barBG = new Texture2D(154, 24);
		model.barFG = new Texture2D(150, 20);
		model.barFGRed = new Texture2D(150, 20);
		model.backTexture = new Texture2D(1, 1);
		model.timerTick = 1;
		model.timerLapse = 1;
		CharacterControl control = Add<CharacterControl>(pet);
		control.sideTextureRight = new Texture2D(1, 1);
		control.sideTextureLeft = new Texture2D(1, 1);
		control.frontTextureLeft = new Texture2D(1, 1);
		control.faceExpressions = new[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
		control.neckBone = Go("Neck", pet, 0, 1, 0).transform;
		control.headPlane = Go("HeadPlane", null, 0, 1.3f, -0.3f).transform;
		Add<Renderer>(Go("Plane", control.headPlane.gameObject));
		control.added = 0.3f;
		Add<CharacterInteraction>(pet);
		Touchable(Go("HeadCollider", pet, 0, 1.3f, 0));
		Touchable(Go("HandColliderRight", pet, -0.5f, 0.8f, 0));
		Touchable(Go("HandColliderLeft", pet, 0.5f, 0.8f, 0));
		// The floor it stands on, its top within reach of its ground check (CharacterControl.IsGrounded, distToGround 1).
		Touchable(Go("Floor", null, 0, -1, 0)).transform.localScale = new Vector3(20, 1, 20);
		Go("Camera", null, 0, 1, -10);
		Go("Spotlight", null, 0, 5, -2);
		GameObject ear = Go("Ear", pet, 0.3f, 1.6f, 0);
		Add<Rigidbody>(ear);
		Add<JiggleBone>(ear);

		// 26. The state machine and its world; the decision tree decides the same outfit.
		GameObject brain = Go("StateMachine");
		TheWorld world = Add<TheWorld>(brain);
		SimpleStateMachine machine = Add<SimpleStateMachine>(brain);
		machine.theWorld = world;
		Add<DecisionTreeTest>(brain).machine = machine;

		// 27. GUI and timing tests.
		GameObject guiTest = Go("GUITest");
		GUITest inventory = Add<GUITest>(guiTest);
		inventory.barBG = new Texture2D(210, 32);
		inventory.barFG = new Texture2D(200, 20);
		inventory.backTexture = new Texture2D(1, 1);
		guiTest.active = false;
		GameObject animated = Go("AnimatedGUITest");
		Add<Animation>(animated);
		Add<AnimatedGUITest>(animated);
		GameObject blitting = Go("Blitting", null, -3, 2, 0);
		Add<Renderer>(blitting);
		Add<BlittingTest>(blitting);
		TestXPHelper xp = Add<TestXPHelper>(Go("TestXPHelper"));
		xp.xpStatusBar = XPBar();
		TimeProcess timer = Add<TimeProcess>(Go("Timer"));
		ButtonUI timerButton = Button("TimerButton", timer, "PrintTimePassed");
		timerButton.buttonPressType = ButtonPressType.both;
		timerButton.otherMethodToInvoke = "StartTimer";

		// 28. The REST test client with the account it logs in with, switched on by its PerformanceTests button.
		GameObject rest = Go("RESTClient");
		RESTClient_WWW restClient = Add<RESTClient_WWW>(rest);
		restClient.username = "admin";
		restClient.password = "password";
		rest.active = false;
		PerformanceTests performance = Add<PerformanceTests>(Go("PerformanceTests"));
		performance.items = new[] { guiTest, pet, rest };
		// Its Toggle GUI snaps the main GUI in and out: MainGUINavigation's panel and the action menu.
		GameObject mainGUI = Go("MainGUI", null, 0, -4, 0);
		Add<LerpObjectPos>(mainGUI).exitPos = new Vector3(0, -3, 0);
		Add<LoadingScreen>(mainGUI);
		MainGUINavigation navigation = Add<MainGUINavigation>(mainGUI);
		navigation.guiCam = Go("GUICamera");
		navigation.lerpableItems = new[] { mainGUI };
		Add<ActionsControl>(mainGUI).lerper = Add<LerpObjectPos>(Go("ActionsMenu"));

		// 29. Effects and helpers; the readout shows what they move.
		Button("ShakeButton", Add<CameraShake>(mainCamera), "Shake");
		GameObject phone = Go("Phone", null, 2, 0, 0);
		VibrateObject vibrate = Add<VibrateObject>(phone);
		vibrate.vibrateRange = new Vector3(0.1f, 0.1f, 0);
		vibrate.vibrateFrequency = 0.05f;
		vibrate.totalPulses = 3;
		vibrate.pulseLength = 0.1f;
		Button("PhoneButton", vibrate, "StartVibrating");
		Add<DragGarsadex>(mainCamera);
		GameObject cube = Touchable(Go("Cube", null, 3, 0, 0));
		Add<Rigidbody>(cube);
		GameObject particles = Go("Particles", null, 0, 2, 0);
		Add<Renderer>(particles);
		Add<ParticleEmitter>(particles);
		Add<FadeParticles>(particles);
		GameObject follower = Go("CurveFollower");
		Add<FollowAnimationCurve>(follower).SetCurves(Curve(0, -2, 4, 2), Curve(0, 0, 2, 1, 4, 0), Curve(0, 0));
		GameObject looker = Go("Looker", null, 0, 0, -5);
		Add<LookAtPoint>(looker).lookAtPoint = new Vector3(5, 0, -5);
		Add<DisplayAccelerometer>(Go("Accelerometer"));
		Add<OrientationScreenFix>(Go("OrientationFix"));
		GameObject resolution = Go("Resolution");
		Add<ResolutionChange>(resolution);
		GameObject backdrop = Go("Backdrop", null, 0, 1, 5);
		Add<GUIStretchToScreen>(backdrop).cam = camera;
		GameObject coin = Go("Coin", null, -2, 0, 0);
		RotateAround spin = Add<RotateAround>(coin);
		spin.axis = Vector3.up;
		spin.speed = 90;
		Button("CoinButton", spin, "StartRotate");
		GameObject water = Go("Water", null, 0, -1, 0);
		Add<Renderer>(water);
		Add<UVTextureScroll>(water).velX = 0.1f;
		GameObject panel = Go("Panel", null, 0, -6, 0);
		LerpObjectPos lerp = Add<LerpObjectPos>(panel);
		lerp.displayPos = new Vector3(0, 4, 0);
		lerp.lerpTime = 0.5f;
		Add<ScaleUpDown>(Button("PanelInButton", lerp, "EnterLerp").gameObject);
		Add<ScaleUpDown>(Button("PanelOutButton", lerp, "ExitLerp").gameObject);

		Add<Readout>(Go("Readout")).watched = new[] { mainCamera, pet, phone, cube, follower, looker, resolution, backdrop, coin, water, panel, mainGUI, blitting,
			GameObject.Find("XPBar/Glow1"), GameObject.Find("XPBar/Level") };
	}

	// The XP bar of TestXPHelper: the bar, the glows that fade in at a level-up, the sparkles, the
	// two level numbers that scale in.
	static GameObject XPBar()
	{
		GameObject go = Go("XPBar", null, 0, 3.5f, 0);
		StatusBarChanger bar = Add<StatusBarChanger>(go);
		bar.currentValue = 0;
		Add<Renderer>(bar.barFill = Go("BarFill", go));
		Add<Renderer>(bar.spotColor = Go("SpotColor", go));
		StatusBarChangerFancy fancy = Add<StatusBarChangerFancy>(go);
		fancy.statusBarChanger = bar;
		fancy.materialTransitions = new MaterialTransition[3];
		fancy.particles = new OneShotParticles[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject glow = Go("Glow" + (i + 1), go);
			Color clear = Color.white;
			clear.a = 0;
			Add<Renderer>(glow).material.color = clear;
			MaterialTransition fade = fancy.materialTransitions[i] = Add<MaterialTransition>(glow);
			fade.time = 0.5f;
			fade.color2 = Color.white;
			GameObject sparkles = Go("Sparkles" + (i + 1), go);
			ParticleEmitter emitter = Add<ParticleEmitter>(sparkles);
			emitter.emit = false;
			emitter.minEnergy = 0.5f;
			fancy.particles[i] = Add<OneShotParticles>(sparkles);
		}
		fancy.levelTexts = new SpriteText[2];
		fancy.levelScalers = new ScaleUpDown[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject level = Go(i == 0 ? "Level" : "NextLevel", go, i == 0 ? -2 : 2, 0, 0);
			fancy.levelTexts[i] = Add<SpriteText>(level);
			fancy.levelTexts[i].Text = (i + 1) + "";
			fancy.levelScalers[i] = Add<ScaleUpDown>(level);
		}
		return go;
	}

	// A button of the game's own kind: a tap on it invokes method on target when released.
	static ButtonUI Button(string name, MonoBehaviour target, string method)
	{
		ButtonUI button = Add<ButtonUI>(Touchable(Go(name)));
		button.scriptWithMethodToInvoke = target;
		button.methodToInvoke = method;
		button.materialStates = new Material[0];
		return button;
	}

	// Keys given as time, value pairs.
	static AnimationCurve Curve(params float[] keys)
	{
		AnimationCurve curve = new AnimationCurve();
		for (int i = 0; i + 1 < keys.Length; i += 2)
			curve.AddKey(keys[i], keys[i + 1]);
		return curve;
	}

	static GameObject Go(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static GameObject Touchable(GameObject go)
	{
		Add<Collider>(go);
		return go;
	}

	static T Add<T>(GameObject go) where T : Component
	{
		return (T)go.AddComponent(typeof(T));
	}

	// DecisionTree is a plain class that nothing in the game builds: this holds one with the state
	// machine's outfit nodes and logs its decision once the scene starts.
	public class DecisionTreeTest : MonoBehaviour
	{
		public SimpleStateMachine machine;

		void Start()
		{
			DecisionTree tree = new DecisionTree();
			tree.AddNode(0, machine.theWorld.currentWeather == "raining", 2, 1);
			tree.AddNode(1, machine.mood == "happy", 4, 3);
			tree.AddLeafNode(2, "raincoat");
			tree.AddLeafNode(3, "black T-Shirt");
			tree.AddLeafNode(4, "yellow T-Shirt");
			Debug.Log("DecisionTree decides: " + tree.MakeDecision());
		}
	}

	// What a scene view would show of the moved objects: a label each with position, rotation,
	// scale and, for a renderer, its colour's alpha and texture offset.
	public class Readout : MonoBehaviour
	{
		public GameObject[] watched;

		void OnGUI()
		{
			GUI.Label(new Rect(0, 0, 0, 0), "orientation " + Screen.orientation);
			foreach (GameObject go in watched)
			{
				Transform t = go.transform;
				string text = go.name + " at " + V(t.position) + " turned " + V(t.rotation.eulerAngles) + " scale " + V(t.localScale);
				if (go.renderer)
					text += " alpha " + go.renderer.material.color.a.ToString("F2") + " uv " + V(go.renderer.material.mainTextureOffset);
				GUI.Label(new Rect(0, 0, 0, 0), text);
			}
		}

		static string V(Vector3 v)
		{
			return "(" + v.x.ToString("F2") + ", " + v.y.ToString("F2") + ", " + v.z.ToString("F2") + ")";
		}
	}
}
