using System;
using System.Linq;
using UnityEngine;

// Level 1's world: the bear, the stage with its curtains and its three room setups, the waypoints,
// the database tables and the controllers behind them. Art is blank placeholders; positions are in
// the stage's units (the bear stands at the origin facing the camera, the rooms' props behind it).
public static partial class MainGameScene
{
	// The sounds the code plays by name: the bear's voice (Controller) and the stage's effects
	// (EnvControl); names ending in a number are the alternatives of a random pick.
	static readonly string[] BearSounds = { "jumping", "footStep", "all_right", "message_alt1", "message_alt2", "message_alt3",
		"reading_alt1", "reading_alt2", "reading_alt3", "reading_alt4", "reading_alt5", "yes_alt1", "yes_alt2", "yes_alt3", "yes_alt4", "yes_alt5" };
	static readonly string[] StageSounds = { "intro_garsadex_alt1", "intro_garsadex_alt2", "intro_garsadex_alt3", "intro_voice_alt1", "intro_voice_alt2",
		"intro_voice_alt3", "intro_voice_alt4", "intro_voice_alt5", "intro_music", "curtain_open", "shower_loop", "machine_loop", "pageTurn", "poke",
		"slide_alt1", "slide_alt2", "slide_alt3", "sparkles_alt1" };
	// The faces HeadController.SetFacialExpression is asked for.
	static readonly string[] Faces = { "idle", "bored", "satisfied", "tired", "back", "walkRight", "walkLeft", "happy_right", "happy_left", "wink_1", "wink_2",
		"glass_bump", "reading", "lookingDown_1", "lookingDown_2", "front_lookingup_left_1", "front_lookingup_left_2", "front_lookingup_right_1", "front_lookingup_right_2" };

	const float Ground = -0.22f; // Controller.groundedPositionY
	// Templates that states and controllers copy into the scene, and the phone's table.
	static GameObject prefabs;
	static dbinterface phoneMessages;

	static void BuildWorld()
	{
		Add<Camera>(Go("Main Camera", null, 0, 1, -10));
		GameObject bear = BuildBear();
		BuildStage(bear);
		BuildData();
	}

	// ---------------- the bear ----------------

	static GameObject BuildBear()
	{
		GameObject bear = Go("Garsadex", null, 0, Ground, 0);
		bear.transform.rotation = Quaternion.Euler(0, 180, 0);
		Add<Rigidbody>(bear).isKinematic = true;
		Add<Animation>(bear);
		Add<AudioSource>(bear);
		Add<SkinnedMeshRenderer>(Go("garsadex", bear));

		// Bones and the colliders a touch can hit.
		GameObject spine1 = Chain(bear, "garsadex_armature/Root/Spine_1");
		Touchable(Go("BellyCollider", spine1, 0, 0.4f, 0));
		GameObject spine4 = Chain(spine1, "Spine_2/Spine_3/Spine_4");
		spine4.transform.localPosition = new Vector3(0, 0.6f, 0);
		GameObject neck = Go("Neck", spine4, 0, 0.3f, 0);
		Touchable(Go("HeadCollider", Go("Head", neck, 0, 0.3f, 0)));
		GameObject rightHand = Chain(spine4, "Right_shoulder/Right_arm/Right_forearm/Right_hand");
		rightHand.transform.localPosition = new Vector3(-0.5f, 0, 0);
		Touchable(Go("HandCollider_Right", rightHand));
		GameObject leftHand = Chain(spine4, "Left_shoulder/Left_arm/Left_forearm/Left_hand");
		leftHand.transform.localPosition = new Vector3(0.5f, 0, 0);
		Touchable(Go("HandCollider_Left", leftHand));
		Go("Left_drinkHolder", leftHand);
		GameObject root = spine1.transform.parent.gameObject;
		Add<FootCollider>(Touchable(Go("FootCollider_Left", Chain(root, "Left_thigh/Left_calf/Left_foot"))));
		Add<FootCollider>(Touchable(Go("FootCollider_Right", Chain(root, "Right_thigh/Right_calf/Right_foot"))));
		Touchable(bear);
		// The bear's colliders are on layer 8, which its ground check (Controller.IsGrounded) skips.
		foreach (Component c in bear.GetComponentsInChildren(typeof(Collider))) Engine.SetLayer(c.gameObject, 8);

		GameObject foot = Go("FootAudioSource", bear);
		Add<AudioSource>(foot);
		Add<FootAudioControl>(foot).footStepSound = Clip("footStep");

		// The head: a plane in front of the neck with the face, the mask and the sparkles on it;
		// the hat is a plane of its own.
		GameObject head = Go("WHead", bear, 0, 1.3f, -0.3f);
		Add<Animation>(head);
		Add<Renderer>(Go("Face", head)).material = Mat("Face");
		Add<Renderer>(Go("Mask", head)).material = Mat("Mask");
		Add<ParticleSystem>(Go("SparklesParticles", head));
		Add<Renderer>(Go("Hat", bear, 0, 1.6f, -0.35f)).material = Mat("Hat");
		GameObject newItem = Particles("NewItemParticles", bear);
		GameObject smelly = Particles("SmellyParticles", bear);
		GameObject dust = Particles("DustParticles", bear);
		GameObject food = Particles("FoodParticles", head);
		GameObject shock = Go("ShockEffect", bear);
		Add<Animation>(shock).clip = new AnimationClip { name = "shock" };
		GameObject sweat = Particles("SweatEffect", bear);

		Controller control = Add<Controller>(bear);
		control.headPlane = head.transform;
		control.neckBone = neck.transform;
		control.distFromBone = new Vector2(0.3f, 0.2f);
		control.foodInInventory = new FoodItem[0];
		control.outfitInventory = new OutfitItem[0];
		// Start reads bookInventory[1]: the default book and magazine.
		control.bookInventory = new[] { new BookItem(0, "Book", Tex(), 10), new BookItem(1, "Magazine", Tex(), 5) };
		control.smellyPartGO = smelly.transform;
		control.dustPartGO = dust.transform;
		control.drumRoll = Clip("drumRoll");
		control.garsadexSounds = BearSounds.Select(s => new GarsadexSound(s, Clip(s))).ToArray();
		control.initPos = bear.transform.position;

		StatesManager states = Add<StatesManager>(bear);
		states.timerLapse = 5; // a tick, and so a save of the stats, every 5 seconds
		prefabs = Go("Prefabs");
		prefabs.active = false;
		states.skipRope = Go("SkipRope", prefabs).transform;
		states.book = Book("Book", "ClosedMesh", prefabs);
		states.openBook = Book("OpenBook", "OpenMesh", prefabs);
		states.news = Book("News", "ClosedMesh", prefabs);
		states.openNews = Book("OpenNews", "OpenMesh", prefabs);
		states.magazine = Book("Magazine", "ClosedMesh", prefabs);
		states.openMagazine = Book("OpenMagazine", "OpenMesh", prefabs);
		states.pillow = Go("Pillow", prefabs).transform;
		states.consoleController = Go("ConsoleController", prefabs).transform;
		states.currentDrink = Go("Drink", prefabs);

		garsadex stats = Add<garsadex>(bear);
		stats.db = Tables.Garsadex(bear);

		HeadController headControl = Add<HeadController>(bear);
		headControl.headOB = head;
		headControl.expressions = Faces.Select(f => new FExpression(f, Tex(), null, false)).ToArray();
		headControl.newItemParticles = newItem.transform;
		headControl.defaultAlphaTexture = Tex();
		headControl.screenBumpTexture = Tex();

		Add<MouthController>(bear).foodPart = food.transform;
		ParticleManager particles = Add<ParticleManager>(bear);
		particles.shockEffect = shock.transform;
		particles.sweatEffect = sweat.transform;
		Add<DragGarsadex>(bear);
		return bear;
	}

	// ---------------- the stage ----------------

	static void BuildStage(GameObject bear)
	{
		Controller control = (Controller)bear.GetComponent(typeof(Controller));
		GameObject waypoints = Go("Waypoints");
		Add<Waypoint>(Go("WaypointInit", waypoints, 0, Ground, 0));
		Add<Waypoint>(Go("Waypoint1", waypoints, 0, Ground, 1));
		Add<Waypoint>(Go("Wp_SitOnCouch", waypoints, -1.5f, Ground, 2));
		Add<Waypoint>(Go("Wp_RunInMachine", waypoints, 1.5f, Ground, 2));
		Add<Waypoint>(Go("Wp_ReadBook", waypoints, -1.5f, Ground, 2));
		Add<Waypoint>(Go("Wp_SitOnChair", waypoints, -1.5f, Ground, 2));
		Add<Waypoint>(Go("Wp_PlayComputer", waypoints, 1.5f, Ground, 2));
		Add<Waypoint>(Go("Wp_Peek", waypoints, 4.5f, Ground, 0));
		control.waypointLeft = Add<Waypoint>(Go("Wp_Left", waypoints, -3.5f, Ground, 0)).transform;
		control.waypointRight = Add<Waypoint>(Go("Wp_Right", waypoints, 3.5f, Ground, 0)).transform;
		Go("ScreenBoundLeft", null, -5, 0, 0);
		Go("ScreenBoundRight", null, 5, 0, 0);
		// The stage floor, a box whose top lies 0.95 below the bear's standing height: within reach of its ground check
		// (Controller.IsGrounded, distanceToGround 1), so the bear stands on it and leaves it once lifted more than 0.05.
		GameObject floor = Go("ColliderBottom", null, 0, Ground - 1.45f, 0);
		floor.transform.localScale = new Vector3(20, 1, 20);
		Add<Collider>(floor);

		GameObject env = Go("EnvironmentGO");
		Add<AudioSource>(env);
		Add<Animation>(env);
		EnvControl envControl = Add<EnvControl>(env);
		envControl.garsadexGO = bear;
		envControl.fxSounds = StageSounds.Select(s => new FX_Sound(s, Clip(s))).ToArray();

		// Curtains: the front pair (whose cloth "curtains" shows the closed or the sleep half of
		// its texture), the back ones that come down at a room change, and the plane behind them
		// that shows the room's wallpaper.
		GameObject front = Go("FrontCurtains", null, 0, 0, -1);
		Add<Animation>(front);
		Add<FrontCurtains>(front);
		Add<Renderer>(Go("curtains", front)).material = Mat("Curtains");
		envControl.curtainsFront = front;
		GameObject back = Go("BackCurtains", null, 0, 0, 3);
		Add<Animation>(back);
		Add<AudioSource>(back).clip = Clip("curtain_back");
		envControl.curtainBack = back;
		envControl.curtainPlane = Go("CurtainPlane", null, 0, 0, 4);
		Add<Renderer>(envControl.curtainPlane).material = Mat("CurtainPlane");
		GameObject title = Go("TitleSpot", null, 0, 2, -1.1f);
		TitleSpotControl spot = Add<TitleSpotControl>(title);
		spot.sp_1 = Go("TitleSpot_1", title).transform;
		spot.sp_2 = Go("TitleSpot_2", title).transform;
		Add<Renderer>(spot.sp_1.gameObject).material = Mat("TitleSpot_1");
		Add<Renderer>(spot.sp_2.gameObject).material = Mat("TitleSpot_2");
		envControl.titleSpot = title;
		envControl.spotLights = Go("Spotlight", null, 0, 4, 0);
		envControl.ambientLights = Go("AmbientLight", null, 0, 5, 0);
		envControl.roomFloor = Go("RoomFloor", null, 0, Ground - 0.5f, 2).transform;
		Add<Renderer>(envControl.roomFloor.gameObject).material = Mat("RoomFloor");

		// The shower comes down over the bear, in front of it (clear of the column under the bear that its ground check
		// looks down); a tap on it ends the shower.
		GameObject shower = Touchable(Go("Shower", null, 0, 0, -1));
		Add<Animation>(shower);
		Add<ShowerControl>(shower).waterParticles = new[] { Add<ParticleSystem>(Go("ShowerWater", shower)) };
		envControl.shower = shower.transform;

		BuildLounge();
		BuildGym();
		BuildStudy();
	}

	static void BuildLounge()
	{
		GameObject setup = Setup("LivingRoomSetup");
		LoungeControl lounge = Add<LoungeControl>(setup);
		Add<AudioSource>(setup);
		lounge.old_tv_sound = Clip("old_tv");
		lounge.new_tv_sound = Clip("new_tv");
		lounge.tvGO = Prop("TvGO", setup, 1.5f, true);
		Add<MeshRenderer>(Go("Ol Yeller", lounge.tvGO.gameObject));
		// The screen stays in the slot whichever TV model stands there: material 3 shows when on,
		// 2 when off and 1 for a game, each a sprite sheet of 2 by 2 frames.
		GameObject tv = Go("TVScreen", lounge.tvGO.gameObject);
		Add<Renderer>(tv).materials = new[] { Mat("TV"), Mat("TV_game"), Mat("TV_off"), Mat("TV_on") };
		Add<UVAnim>(tv).materialIndex = 3;
		TVControl tvControl = Add<TVControl>(tv);
		tvControl.screenGameMaterialIndex = 1;
		tvControl.uvOn = new Vector2(2, 2);
		tvControl.uvGame = new Vector2(2, 2);
		lounge.sofaGO = Prop("SofaGO", setup, -1.5f, true);
		Add<MeshRenderer>(Go("Floral Couch (Green)", lounge.sofaGO.gameObject));
		lounge.tvParticles = Particles("TvParticles", setup).transform;
		lounge.sofaParticles = Particles("SofaParticles", setup).transform;
		lounge.decorations = Decorations(setup, "Lounge");
	}

	static void BuildGym()
	{
		GameObject setup = Setup("GymSetup");
		GymControl gym = Add<GymControl>(setup);
		gym.machineGO = Prop("MachineGO", setup, 1.5f, false);
		Add<MeshRenderer>(Go("RunningMachine01", gym.machineGO.gameObject));
		Touchable(Go("TreadMillCollider", gym.machineGO.gameObject));
		// The trampoline stands on the machine's slot too; tapping it starts the bouncing. It sits where GymControl's
		// MoveTrampoline, which slides the machine to (-2.9, -1.89, -1.2), brings it under the bear, its top 0.08 below
		// the bear's standing height, so the ground check lifts the bear onto it (Controller.trampolineHeightOffset).
		GameObject trampoline = Go("Trampoline", gym.machineGO.gameObject, 2.9f, 1.09f, 1.2f);
		Add<Animation>(Go("trampo2", trampoline));
		Touchable(Go("TrampolineCollider", trampoline));
		Add<TrampolineControl>(trampoline);
		gym.ropeGO = Prop("Rope", setup, -1.5f, false);
		Add<MeshRenderer>(Go("FloorRope", gym.ropeGO.gameObject));
		Touchable(Go("RopeGO", gym.ropeGO.gameObject));
		gym.machineParticles = Particles("MachineParticles", setup).transform;
		gym.decorations = Decorations(setup, "Gym");
		// Hidden until the gym is entered (BaseRoom.ActivateSetup shows a room's props).
		gym.HideFurniture(false);
	}

	static void BuildStudy()
	{
		GameObject setup = Setup("LibrarySetup");
		StudyControl study = Add<StudyControl>(setup);
		study.armChairGO = Prop("ArmChairGO", setup, -2, false);
		Add<MeshRenderer>(Go("ArmChair01", study.armChairGO.gameObject));
		study.bookCaseGO = Prop("BookCaseGO", setup, -3, true);
		Add<MeshRenderer>(Go("DIY Bookshelf", study.bookCaseGO.gameObject));
		study.computerChairGO = Prop("ComputerChairGO", setup, 1, true);
		Add<MeshRenderer>(Go("ComputerChair", study.computerChairGO.gameObject));
		study.deskGO = Prop("DeskGO", setup, 2, true);
		Add<MeshRenderer>(Go("Desk01", study.deskGO.gameObject));
		Touchable(Go("ComputerCollider", study.deskGO.gameObject));
		study.chairParticles = Particles("ChairParticles", setup).transform;
		study.bookCaseParticles = Particles("BookCaseParticles", setup).transform;
		study.computerChairParticles = Particles("ComputerChairParticles", setup).transform;
		study.deskParticles = Particles("DeskParticles", setup).transform;
		study.decorations = Decorations(setup, "Study");
	}

	// A room's setup: its props behind the bear, and its back plane (0) and floor (1) materials.
	static GameObject Setup(string name)
	{
		GameObject setup = Go(name, null, 0, Ground, 2);
		Add<MaterialsHandler>(setup).materials = new[] { Mat(name + "_back"), Mat(name + "_floor") };
		return setup;
	}

	// A slot for a piece of furniture that slides in and out and bounces when replaced.
	static Transform Prop(string name, GameObject setup, float x, bool touchable)
	{
		GameObject prop = Go(name, setup, x, 0, 0);
		Add<Animation>(prop);
		Add<ScaleEffect>(prop);
		if (touchable) Touchable(prop);
		return prop.transform;
	}

	// The three decoration slots of a room, each sliding in from its FinalPos.
	static Transform[] Decorations(GameObject setup, string room)
	{
		var slots = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject slot = Go(room + "Decoration" + (i + 1), setup, i - 1, 1.5f, 0.5f);
			Go("FinalPos", slot, 0, 0, 0);
			Go("NewItemParticle", slot).active = false;
			MoveEffect move = Add<MoveEffect>(slot);
			move.curveInX = new AnimationCurve(); move.curveInY = new AnimationCurve(); move.curveInZ = new AnimationCurve();
			move.curveOutX = new AnimationCurve(); move.curveOutY = new AnimationCurve(); move.curveOutZ = new AnimationCurve();
			Add<ScaleEffect>(slot);
			GameObject item = Go(room + "DefaultDecoration" + (i + 1), slot);
			Add<MeshRenderer>(item);
			DecorationControl decoration = Add<DecorationControl>(slot);
			decoration.defaultTransform = item.transform;
			decoration.decoParticles = Particles(room + "DecorationParticles" + (i + 1), slot).transform;
			slots[i] = slot.transform;
		}
		return slots;
	}

	// ---------------- the database and its controllers ----------------

	static void BuildData()
	{
		GameObject data = Go("Database");
		// dbInitialise first: its quit writes land before dbSecurity hashes the file
		Add<dbInitialise>(data);
		Add<dbSecurity>(data);
		Add<AssetBundleHandler>(Go("AssetBundleHandler"));
		Add<TextureImportExport>(Go("TextureImportExport"));
		Add<XPHelper>(Go("XPHelper"));
		Add<Tracker>(Go("Tracker"));
		Add<AudioHandler>(Go("AudioHandler"));

		GameObject go = Go("InventoryDB");
		Add<InventoryDB>(go).dbInterface = Tables.Inventory(go);
		go = Go("PurchasableDB");
		PurchasableDB purchasables = Add<PurchasableDB>(go);
		purchasables.db = Tables.Purchasables(go);
		purchasables.dbInitialise = Tables.ServerSync(purchasables.db, true);
		go = Go("PurchasableReceipts");
		Add<PurchasableReceiptsControl>(go).db = Tables.PurchasableReceipts(go);
		go = Go("CurrencyReceipts");
		Add<CurrencyReceiptsControl>(go).db = Tables.CurrencyReceipts(go);
		go = Go("TasksControl");
		TasksControl tasks = Add<TasksControl>(go);
		tasks.dbTask = Tables.Tasks(go);
		tasks.dbTaskHistory = Tables.TaskHistory(go);
		tasks.dbInitialise = Tables.ServerSync(tasks.dbTask, true);
		GameObject countdown = Go("ActiveTaskCountdown", prefabs);
		Add<ActiveTaskCountdown>(countdown);
		tasks.activeTaskCountdownGameObject = countdown;
		go = Go("PhoneTips");
		PhoneTipsControl tips = Add<PhoneTipsControl>(go);
		tips.db = Tables.Tips(go);
		tips.dbInitialise = Tables.ServerSync(tips.db, true);
		go = Go("PhoneTipsHistory");
		Add<PhoneTipsHistory>(go).db = Tables.TipsHistory(go);
		phoneMessages = Tables.PhoneMessages(Go("PhoneMessageTable"));
		go = Go("ReadBooks");
		Add<ReadBooksControl>(go).db = Tables.ReadBooks(go);
		go = Go("Decorations");
		DecorationControlDB decorations = Add<DecorationControlDB>(go);
		decorations.dbDecoration = Tables.Decorations(go);
		decorations.dbWallpaper = Tables.Wallpapers(go);
		go = Go("Furniture");
		Add<FurnitureControl>(go).dbs = new[] { Tables.LivingRoomFurniture(go), Tables.GymFurniture(go), Tables.StudyFurniture(go) };
	}

	// ---------------- the world's references into the menus ----------------

	static void WireWorld()
	{
		Find<EnvControl>().guiControl = Find<GUIControl>();
		Find<PhoneControl>().dbInterface = phoneMessages;
	}

	// An item's model as the engine gives it (a blank placeholder from Resources.Load or an asset
	// bundle), with the parts the code reads from one: a mesh, a renderer, and five textured
	// materials (a hat's or mask's front, left, right, up-left and up-right faces; a wallpaper's wall
	// and floor; a book's cover).
	public static void FurnishModel(GameObject model)
	{
		Add<MeshFilter>(model).mesh = new Mesh();
		Add<MeshRenderer>(model);
		var materials = new Material[5];
		for (int i = 0; i < materials.Length; i++)
		{
			materials[i] = Mat(model.name + i);
			materials[i].mainTexture = Tex();
		}
		Add<MaterialsHandler>(model).materials = materials;
	}

	// ---------------- helpers ----------------

	static GameObject Go(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	// A path of nested objects under parent, made as far as it is missing; returns the last.
	static GameObject Chain(GameObject parent, string path)
	{
		foreach (string part in path.Split('/'))
		{
			Transform t = parent.transform.Find(part);
			parent = t ? t.gameObject : Go(part, parent);
		}
		return parent;
	}

	static T Add<T>(GameObject go) where T : Component
	{
		return (T)go.AddComponent(typeof(T));
	}

	static T Find<T>() where T : Component
	{
		foreach (GameObject go in Engine.AllObjects)
		{
			Component c = go.GetComponent(typeof(T));
			if (c) return (T)c;
		}
		return null;
	}

	// Something the player can tap.
	static GameObject Touchable(GameObject go)
	{
		Add<Collider>(go);
		return go;
	}

	static GameObject Particles(string name, GameObject parent)
	{
		GameObject go = Go(name, parent);
		Add<ParticleSystem>(go);
		return go;
	}

	// A book prefab: the mesh that shows the book's cover.
	static Transform Book(string name, string mesh, GameObject prefabs)
	{
		GameObject book = Go(name, prefabs);
		Add<Renderer>(Go(mesh, book)).material = Mat(name);
		return book.transform;
	}

	static Texture2D Tex()
	{
		return new Texture2D(1, 1);
	}

	static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}

	static Material Mat(string name)
	{
		return (Material)Resources.Load("Materials/" + name, typeof(Material));
	}
}
