/*
 * BuildGUI makes a root object and a switched-off prefab holder, then runs the GuiKit sections one
 * after another; each section creates objects through Obj, attaches game components and fills
 * their fields with new children, loaded materials and clips. Sections share state through
 * GuiKit's static fields, so later ones need earlier ones done: Core before Hud and Settings, Hud
 * before ShopAndInventory, Phone and Photo, Results before Settings. Buttons hold no logic here:
 * each only names a method on a target component, and most windows are hidden once all their
 * children exist.
 */
using System.Linq;
using UnityEngine;

// Level 1's menus and HUD: the GUI camera and its button raycasts (UIManager, ButtonUI), the HUD
// panels MainGUINavigation slides in and out (top bar, need bars, coins, bottom buttons), the
// action menu, tips, rooms, shop and inventory, gold store, the phone, the results screen,
// settings, credits, sharing and photo mode. Tappable objects carry a Collider on the GUI layer,
// which is the only layer UIManager's raycasts take. Windows that the scene held switched off are
// switched off here; prefabs sit under an inactive holder, so only their clones run.
public static partial class MainGameScene
{
	static void BuildGUI()
	{
		GuiKit.root = GuiKit.Obj("GUI", null);
		GuiKit.prefabs = GuiKit.Obj("GUIPrefabs", GuiKit.root);
		// Switched off before any section adds children, so every prefab built below it is
		// inactive in the hierarchy from the moment it is created.
		GuiKit.prefabs.active = false;
		GuiKit.Core();
		GuiKit.Hud();
		GuiKit.Tips();
		GuiKit.Rooms();
		GuiKit.ShopAndInventory();
		GuiKit.GoldShop();
		GuiKit.Phone();
		GuiKit.Results();
		GuiKit.Settings();
		GuiKit.Photo();
	}

	/// <summary>
	/// The static fields below carry references from one section to the next; each is written once
	/// per build and read by later sections.
	/// </summary>
	static class GuiKit
	{
		/// <summary>
		/// Obj puts every object it makes on this layer, and Core turns it into UIManager's mask.
		/// </summary>
		public const int Layer = 8;
		/// <summary>
		/// Both are set by BuildGUI before any section runs; Obj calls that pass root as parent
		/// depend on that.
		/// </summary>
		public static GameObject root, prefabs;
		// Components other parts of the GUI point at, set as they are built.
		static MainGUINavigation navigation;
		/// <summary>
		/// Set in Hud; Phone hangs the unread badge, count and countdown under this object.
		/// </summary>
		static GameObject phoneButton;
		/// <summary>
		/// Set in Core; Settings gives it to the stretched settings backdrop.
		/// </summary>
		static Camera guiCamera;
		/// <summary>
		/// Set in Results; Settings adds the share buttons to its shareButtons window.
		/// </summary>
		static ObjectivesControl results;
		/// <summary>
		/// Two slots each: Hud fills slot 0 and ShopAndInventory slot 1. CurrencyControl receives
		/// the arrays themselves, not copies, so it also sees the slot filled later.
		/// </summary>
		static CurrencyIconDisplay[] silverDisplays, goldDisplays;
		/// <summary>
		/// Index order 0 hunger to 5 hygiene, matching statOf in Hud and the requirement rows in
		/// TaskMessage; it also builds object names such as HungerBar and ReqHunger.
		/// </summary>
		static readonly string[] statNames = { "Hunger", "Sleep", "Smart", "Fitness", "Entertainment", "Hygiene" };

		// ---------------- parts ----------------

		public static GameObject Obj(string name, GameObject parent)
		{
			GameObject go = new GameObject(name);
			// A null parent leaves the object at the top of the scene; Unity's bool conversion
			// treats a destroyed parent the same way.
			if (parent) go.transform.parent = parent.transform;
			// Every helper below creates its objects through Obj, so all of them end up on the GUI
			// layer.
			Engine.SetLayer(go, Layer);
			return go;
		}

		public static T Add<T>(GameObject go) where T : Component
		{
			// Returns the new component cast to T, so callers can set its fields in the same
			// expression.
			return (T)go.AddComponent(typeof(T));
		}

		// An object that is drawn.
		static GameObject Shown(string name, GameObject parent)
		{
			GameObject go = Obj(name, parent);
			// The MeshRenderer is what go.renderer returns; Button, Coins and the item prefabs
			// read .renderer right after calling this.
			Add<MeshRenderer>(go);
			return go;
		}

		static SpriteText Label(string name, GameObject parent, string text)
		{
			SpriteText label = Add<SpriteText>(Shown(name, parent));
			label.Text = text;
			return label;
		}

		// A tappable button: on release it invokes method on target; materials up and down.
		static ButtonUI Button(string name, GameObject parent, MonoBehaviour target, string method)
		{
			GameObject go = Shown(name, parent);
			// The collider is what makes the button tappable; Label and Shown objects have none.
			Add<Collider>(go);
			ButtonUI button = Add<ButtonUI>(go);
			button.scriptWithMethodToInvoke = target;
			button.methodToInvoke = method;
			// Loads gui/<name>0 and gui/<name>1 (for example, gui/PhoneButton0 and
			// gui/PhoneButton1), and the first is applied at once, so the button starts in its up
			// look.
			button.materialStates = Mats(name, 2);
			go.renderer.material = button.materialStates[0];
			return button;
		}

		// A button that sends message with its id to recipient.
		static ButtonMessageHandler MessageButton(string name, GameObject parent, GameObject recipient, string message, int id)
		{
			// Built with no target because the handler doesn't exist yet; the target is switched
			// to the handler below, so a tap runs its ButtonPressed.
			ButtonUI button = Button(name, parent, null, "ButtonPressed");
			ButtonMessageHandler handler = Add<ButtonMessageHandler>(button.gameObject);
			handler.recipient = recipient;
			handler.message = message;
			handler.id = id;
			button.scriptWithMethodToInvoke = handler;
			return handler;
		}

		static Material[] Mats(string name, int count)
		{
			Material[] mats = new Material[count];
			// Loads gui/<name><i> for i from 0 to count - 1, e.g. Mats("SoundOn", 2) gives
			// gui/SoundOn0 and gui/SoundOn1; Resources.Load returns null for a missing one,
			// leaving that slot null.
			for (int i = 0; i < count; i++) mats[i] = (Material)Resources.Load("gui/" + name + i, typeof(Material));
			return mats;
		}

		static AudioClip Clip(string name)
		{
			// E.g. Clip("popup") loads audio/gui/popup; a missing clip comes back null.
			return (AudioClip)Resources.Load("audio/gui/" + name, typeof(AudioClip));
		}

		static Texture2D Tex()
		{
			// A fresh 1x1 texture for each field that needs a texture; nothing is drawn into it
			// here.
			return new Texture2D(1, 1);
		}

		static LerpObjectPos Lerper(GameObject go, float exitY)
		{
			LerpObjectPos lerper = Add<LerpObjectPos>(go);
			// Only y is given, so Lerper(top, 3) sets exitPos (0, 3, 0); every lerper made here
			// gets lerpTime 0.5.
			lerper.exitPos = new Vector3(0, exitY, 0);
			lerper.lerpTime = 0.5f;
			return lerper;
		}

		static MaterialTransition Fader(GameObject go)
		{
			MaterialTransition fader = Add<MaterialTransition>(go);
			// All faders made here share the same 0.5 time; their colours are left at the
			// component's defaults.
			fader.time = 0.5f;
			return fader;
		}

		// A drawn backdrop that fades in and out (FadeToOriginal and FadeFromOriginalSmooth).
		static GameObject Overlay(string name, GameObject parent)
		{
			GameObject go = Shown(name, parent);
			Fader(go);
			return go;
		}

		// A bar whose fill texture offset shows a value of 0-100.
		static StatusBarChanger Bar(string name, GameObject parent)
		{
			GameObject go = Obj(name, parent);
			StatusBarChanger bar = Add<StatusBarChanger>(go);
			// Fill and spot are drawn children named after the bar, e.g. XPBarFill and XPBarSpot;
			// the bar's own object has no renderer.
			bar.barFill = Shown(name + "Fill", go);
			bar.spotColor = Shown(name + "Spot", go);
			return bar;
		}

		// A counter of silver or gold coins.
		static CurrencyIconDisplay Coins(string name, GameObject parent)
		{
			GameObject go = Shown(name, parent);
			CurrencyIconDisplay display = Add<CurrencyIconDisplay>(go);
			// The count label is a child of the coin icon and starts out showing 0.
			display.currencyText = Label(name + "Text", go, "0");
			display.incrementSpeed = 0.2f;
			display.coinIcon = go.renderer;
			GameObject coin = Shown(name + "Coin", go);
			// The spinning 3D coin starts hidden, and the flat icon on the display's own object is
			// the one drawn at first; 720 with the up axis is two turns per unit of speed's time
			// base.
			coin.renderer.enabled = false;
			RotateAround spin = Add<RotateAround>(coin);
			spin.axis = Vector3.up;
			spin.speed = 720;
			display.coin3D = coin.renderer;
			// Each counter gets its own sparkle set and the shared cash clip.
			display.particleController = Sparkles(name + "Particles", go);
			display.cashAudio = Clip("cash");
			return display;
		}

		static OneShotParticles Sparkles(string name, GameObject parent)
		{
			GameObject go = Obj(name, parent);
			ParticleEmitter emitter = Add<ParticleEmitter>(go);
			// Emission starts off, so these particles appear only when something starts them;
			// minEnergy 0.5 is the shortest particle life.
			emitter.emit = false;
			emitter.minEnergy = 0.5f;
			return Add<OneShotParticles>(go);
		}

		// A window that scales in and out through the ScaleUpDown on its root.
		static GameObject Window(string name, GameObject parent)
		{
			GameObject go = Obj(name, parent);
			// Callers read this ScaleUpDown back through GetComponent to fill their scaler fields,
			// so a window's root must keep it.
			Add<ScaleUpDown>(go);
			return go;
		}

		static T World<T>() where T : Component
		{
			// Returns T from the first object in Engine.AllObjects that has one, or null:
			// GetComponent gives null where T is missing, and FirstOrDefault(c => c) skips those
			// through Unity's bool conversion.
			return Engine.AllObjects.Select(g => (T)g.GetComponent(typeof(T))).FirstOrDefault(c => c);
		}

		// ---------------- the camera, raycasts and the main HUD ----------------

		public static void Core()
		{
			GameObject cam = Obj("GUICamera", root);
			guiCamera = Add<Camera>(cam);
			Add<GUICam>(cam);
			UIManager ui = Add<UIManager>(Obj("UIManager", root));
			ui.cam = guiCamera;
			// 1 << Layer is 1 << 8 = 256, a mask holding layer 8 alone.
			ui.cullingMask = 1 << Layer;
			// A TimescaleIndependent already in the world is reused; a new one is made only when
			// none is found.
			if (!World<TimescaleIndependent>()) Add<TimescaleIndependent>(Obj("TimescaleIndependent", root));
			LoadingScreen loading = Add<LoadingScreen>(Obj("LoadingScreen", root));
			loading.loadingTexture = Tex();
			// displayAtStart with a blank 1x1 texture: the loading screen is up from the first
			// frame.
			loading.displayAtStart = true;
			Add<ScreenshotHandler>(Obj("ScreenshotHandler", root));

			// Core needs the world built first: with no Controller in the scene, .gameObject is
			// read from null and throws.
			EnvControl env = World<EnvControl>();
			GameObject bear = World<Controller>().gameObject;
			GameObject main = Obj("MainGUI", root);
			Add<Animation>(main);
			GUIControl guiControl = Add<GUIControl>(main);
			// GUIControl and ActionsHandler share the MainGUI object and get the same bear and
			// EnvControl.
			guiControl.garsadex = bear;
			guiControl.envControl = env;
			guiControl.barFG = Tex();
			guiControl.barFGRed = Tex();
			guiControl.barBG = Tex();
			guiControl.displayStatus = true;
			ActionsHandler actionsHandler = Add<ActionsHandler>(main);
			actionsHandler.garsadexGO = bear;
			actionsHandler.envControl = env;
			// Kept in the static field for Hud and Photo; guiCam takes the camera's object, not
			// the Camera component.
			navigation = Add<MainGUINavigation>(main);
			navigation.guiCam = cam;
		}

		// The panels MainGUINavigation slides: 0 top bar, 1 need bars, 2 coins, 3 bottom buttons.
		public static void Hud()
		{
			// All four panels hang directly off root, so each slides on its own lerper.
			GameObject top = Obj("TopBar", root), needs = Obj("StatsPanel", root), coins = Obj("CurrencyPanel", root), bottom = Obj("BottomBar", root);
			// Exit y per panel: 3 for the top bar and coins, 6 for the need bars, -3 for the
			// bottom bar, the only negative one.
			Lerper(top, 3);
			Lerper(needs, 6);
			Lerper(coins, 3);
			Lerper(bottom, -3);
			navigation.lerpableItems = new[] { top, needs, coins, bottom };

			// top bar: the XP bar with its level-up show, fame, the mood face and the phone
			StatusBarChanger xpBar = Bar("XPBar", top);
			// The fancy driver sits on the bar's own object; its arrays of three are filled by the
			// loop with one glow and one sparkle set each.
			StatusBarChangerFancy fancy = Add<StatusBarChangerFancy>(xpBar.gameObject);
			fancy.statusBarChanger = xpBar;
			fancy.materialTransitions = new MaterialTransition[3];
			fancy.particles = new OneShotParticles[3];
			for (int i = 0; i < 3; i++)
			{
				GameObject glow = Shown("XPGlow" + (i + 1), xpBar.gameObject);
				// Glows start with their renderers off; each gets its own fader.
				glow.renderer.enabled = false;
				fancy.materialTransitions[i] = Fader(glow);
				fancy.particles[i] = Sparkles("XPParticles" + (i + 1), xpBar.gameObject);
			}
			// The labels start at 1 and 2, the same first level XPHelper shows before any XP
			// loads.
			fancy.levelTexts = new[] { Label("XPLevel", xpBar.gameObject, "1"), Label("XPNextLevel", xpBar.gameObject, "2") };
			// One ScaleUpDown per label, in levelTexts order, so index 0 scales the current level
			// and 1 the next.
			fancy.levelScalers = fancy.levelTexts.Select(t => Add<ScaleUpDown>(t.gameObject)).ToArray();

			// The fame controller sits on its own object under root, while the bar it drives is
			// drawn inside the top bar.
			CelebrityStatusControl fame = Add<CelebrityStatusControl>(Obj("CelebrityStatus", root));
			fame.statusBarChanger = Bar("FameBar", top);

			GameObject face = Shown("Emoticon", top);
			EmoticonControl emoticon = Add<EmoticonControl>(face);
			// Five face textures, all blank here; renderComponent is the face's own renderer.
			emoticon.emoticonTextures = new[] { Tex(), Tex(), Tex(), Tex(), Tex() };
			emoticon.guiScaler = Add<ScaleUpDown>(face);
			emoticon.renderComponent = face.renderer;

			// Stored for Phone, which adds its badge and countdown to this button.
			phoneButton = Button("PhoneButton", top, navigation, "PhonePressed").gameObject;
			// Three pulses of 0.3 each, shaking by up to 0.05 on x and y at a 0.03 frequency, with
			// the vibrate clip.
			VibrateObject vibrate = Add<VibrateObject>(phoneButton);
			vibrate.vibrateRange = new Vector3(0.05f, 0.05f, 0);
			vibrate.vibrateFrequency = 0.03f;
			vibrate.totalPulses = 3;
			vibrate.pulseLength = 0.3f;
			vibrate.vibrateAudio = Clip("vibrate");

			// need bars, in the order of StatusBars; a tap on a bar's icon pops down its tier
			StatusBarControl statusBars = Add<StatusBarControl>(Obj("StatusBars", root));
			// Six bars, one per stat; statOf pairs each index with its stat in statNames order,
			// e.g. index 2 is Smart with stats.smart.
			statusBars.statusBars = new StatusBarChanger[6];
			stats[] statOf = { stats.hunger, stats.sleep, stats.smart, stats.fitness, stats.entertainment, stats.hygiene };
			for (int i = 0; i < 6; i++)
			{
				StatusBarChanger bar = Bar(statNames[i] + "Bar", needs);
				statusBars.statusBars[i] = bar;
				// Built with no target, then pointed at the StatsPopDownControl on the icon
				// itself, so a tap runs that component's ToggleStatPopDown.
				ButtonUI icon = Button(statNames[i] + "Icon", bar.gameObject, null, "ToggleStatPopDown");
				StatsPopDownControl popDown = Add<StatsPopDownControl>(icon.gameObject);
				icon.scriptWithMethodToInvoke = popDown;
				// The pop-down window is a child of the icon; Window adds no renderer, so one is
				// added here for levelCaption.
				popDown.thisGUI = Window(statNames[i] + "PopDown", icon.gameObject);
				Add<MeshRenderer>(popDown.thisGUI);
				popDown.scaler = (ScaleUpDown)popDown.thisGUI.GetComponent(typeof(ScaleUpDown));
				popDown.levelCaption = popDown.thisGUI.renderer;
				popDown.levelText = Label(statNames[i] + "Tier", popDown.thisGUI, "");
				popDown.thisStat = statOf[i];
				// Five tier colours from red up to green, the last two both green.
				popDown.tierColors = new[] { Color.red, Color.yellow, Color.white, Color.green, Color.green };
				popDown.popDownAudio = Clip("popdown");
				// Hidden only after its label exists, so SetActiveRecursively also switches that
				// child off.
				popDown.thisGUI.SetActiveRecursively(false);
			}

			// coins on the HUD (the shop menu holds the second pair), and the gold store
			CurrencyControl currency = Add<CurrencyControl>(Obj("Currency", root));
			// The arrays are shared with CurrencyControl and kept in GuiKit, so ShopAndInventory
			// can fill slot 1 later.
			currency.silverDisplays = silverDisplays = new CurrencyIconDisplay[2];
			currency.goldDisplays = goldDisplays = new CurrencyIconDisplay[2];
			silverDisplays[0] = Coins("SilverDisplay", coins);
			goldDisplays[0] = Coins("GoldDisplay", coins);
			// The gold store, rooms, inventory and settings buttons call methods on
			// MainGUINavigation itself.
			Button("GoldShopButton", coins, navigation, "GoldShopPressed");

			Button("RoomsButton", bottom, navigation, "RoomsPressed");
			Button("InventoryButton", bottom, navigation, "InventoryPressed");
			Button("SettingsButton", bottom, navigation, "SettingsPressed");

			// the action menu: its button toggles it; the press marks the click as the menu's own
			ActionsControl actions = Add<ActionsControl>(Obj("Actions", root));
			// With ButtonPressType.both, the toggle also invokes ButtonPressed on ActionsControl
			// besides TurnActionsOn.
			ButtonUI toggle = Button("ActionsButton", bottom, actions, "TurnActionsOn");
			toggle.buttonPressType = ButtonPressType.both;
			toggle.otherMethodToInvoke = "ButtonPressed";
			actions.buttonUI = toggle;
			// The closed look reuses the toggle's own gui/ActionsButton pair, and the open look
			// loads gui/ActionsButtonOpen0 and 1.
			actions.buttonUpMaterials = toggle.materialStates;
			actions.buttonDownMaterials = Mats("ActionsButtonOpen", 2);
			GameObject menu = Obj("ActionsMenu", root);
			// The menu's lerper exits at y -6, and the buttons below are its children, so they
			// slide with it.
			actions.lerper = Lerper(menu, -6);
			Button("ActionsLivingRoomButton", menu, actions, "LivingRoomPressed");
			Button("ActionsStudyButton", menu, actions, "StudyPressed");
			Button("ActionsGymButton", menu, actions, "GymPressed");
			Button("ActionsShowerButton", menu, actions, "ShowerPressed");
			Button("ActionsSleepButton", menu, actions, "SleepPressed");
			Button("ActionsSettingsButton", menu, actions, "SettingsPressed");

			// the reading timer bar
			ActionTimerControl timer = Add<ActionTimerControl>(Obj("ActionTimer", root));
			// The timer bar is a child of the timer's own object, and actionTimer is the bar's
			// object, not the timer's.
			timer.statusBarChanger = Bar("ActionTimerBar", timer.gameObject);
			timer.actionTimer = timer.statusBarChanger.gameObject;
		}

		// ---------------- tips ----------------

		public static void Tips()
		{
			GameObject go = Obj("TipsHandler", root);
			// The AudioSource sits on the same object as TipsHandler, next to its popup clip.
			Add<AudioSource>(go);
			TipsHandler tips = Add<TipsHandler>(go);
			tips.thisGUI = Window("TipWindow", go);
			tips.tipScaler = (ScaleUpDown)tips.thisGUI.GetComponent(typeof(ScaleUpDown));
			tips.tipText = Label("TipText", tips.thisGUI, "");
			tips.tipImageRenderer = Shown("TipImage", tips.thisGUI).renderer;
			Button("TipCloseButton", tips.thisGUI, tips, "CloseTip");
			tips.audioPopup = Clip("popup");
			// Length is (int)TipTypes.blank + 1, so every value up to blank has a slot; tipImages
			// gets the same length, and its entries stay null.
			tips.tipTexts = new string[(int)TipTypes.blank + 1];
			tips.tipImages = new Texture2D[tips.tipTexts.Length];
			string[] t = tips.tipTexts;
			// Each text lands in the slot of its TipTypes value; any value below blank that isn't
			// set here keeps a null text.
			t[(int)TipTypes.introduction1] = "Hello! This is your bear, a celebrity in the making.";
			t[(int)TipTypes.introduction2] = "Keep him happy and look after his needs, and he will become famous.";
			t[(int)TipTypes.stats1] = "These bars show his needs: hunger, sleep, smarts, fitness, entertainment and hygiene.";
			t[(int)TipTypes.stats2] = "Tap a need's icon to see how well it is met.";
			t[(int)TipTypes.celebStatus] = "The star bar shows his fame. Finish jobs to become an A-list celebrity.";
			t[(int)TipTypes.currency] = "Silver and gold buy food, clothes, furniture and more in the shop.";
			t[(int)TipTypes.reachedAListCeleb] = "Congratulations! Your bear is now an A-list celebrity.";
			t[(int)TipTypes.actions] = "Tap Actions to change room, shower or sleep. Tap things in the room to use them.";
			t[(int)TipTypes.phone1] = "You have a message! Tap the phone to read your job offers.";
			t[(int)TipTypes.inventory] = "These are your bear's things. Tap an item to use it.";
			t[(int)TipTypes.shop] = "Buy new things here with silver or gold.";
			t[(int)TipTypes.readingBooks] = "Your bear has read this recently. Try again later.";
			t[(int)TipTypes.directInteractions] = "Touch your bear: poke, tickle, high five or drag him around.";
			t[(int)TipTypes.blockTask] = "Your bear is too unhappy to go to this job. Look after him first.";
			t[(int)TipTypes.sharingThanks] = "Thanks for sharing! Your bear's fame went up.";
			t[(int)TipTypes.noSharingConnection] = "Couldn't connect. Please try again later.";
			t[(int)TipTypes.availableSoon] = "Available soon.";
			t[(int)TipTypes.cantAfford] = "You can't afford this item.";
			t[(int)TipTypes.minHappiness] = "Your bear is unhappy. Look after his needs.";
			t[(int)TipTypes.alreadyEquipped] = "This item is already in use.";
			t[(int)TipTypes.storeKitError] = "Couldn't connect to the store.";
			t[(int)TipTypes.alreadyPurchased] = "You already own this item.";
			t[(int)TipTypes.wontGetDressed] = "Your bear is too sad to get dressed.";
			t[(int)TipTypes.taskOuttaTime] = "This job is no longer available.";
			t[(int)TipTypes.socialNetworkLogout] = "You have been logged out of Facebook and Twitter.";
			t[(int)TipTypes.pressFacebookButton] = "Logged in to Facebook. Press the button again to share.";
			t[(int)TipTypes.pressTwitterButton] = "Logged in to Twitter. Press the button again to share.";
			t[(int)TipTypes.onlyGold] = "This item can only be bought with gold.";
			t[(int)TipTypes.noQuantity] = "You have none of these left.";
			t[(int)TipTypes.blank] = "";
			// Hidden after all its children exist, so the whole tip window starts switched off.
			tips.thisGUI.SetActiveRecursively(false);
		}

		// ---------------- rooms ----------------

		public static void Rooms()
		{
			RoomsControl rooms = Add<RoomsControl>(Obj("Rooms", root));
			rooms.thisGUI = Window("RoomsWindow", rooms.gameObject);
			rooms.guiScaler = (ScaleUpDown)rooms.thisGUI.GetComponent(typeof(ScaleUpDown));
			// The overlay is a fading backdrop beside the window, not inside it, and only its
			// renderer is handed over.
			rooms.overlay = Overlay("RoomsOverlay", rooms.gameObject).renderer;
			rooms.audioPopup = Clip("popup");
			Button("RoomsLivingRoomButton", rooms.thisGUI, rooms, "LivingRoomPressed");
			Button("RoomsGymButton", rooms.thisGUI, rooms, "GymPressed");
			Button("RoomsStudyButton", rooms.thisGUI, rooms, "StudyPressed");
			Button("RoomsCloseButton", rooms.thisGUI, rooms, "TurnRoomsOff");
			// Only the window is switched off; the overlay object stays active.
			rooms.thisGUI.SetActiveRecursively(false);
		}

		// ---------------- shop and inventory ----------------

		static readonly string[] categoryNames = { "Food", "Clothing", "Gym", "Library", "Furniture", "Decoration" };
		/// <summary>
		/// Parallel to categoryNames: index i names the i-th button and its method, e.g.
		/// ShopFoodButton calls FoodAndDrinkPressed; shop and inventory use the same six methods.
		/// </summary>
		static readonly string[] categoryMethods = { "FoodAndDrinkPressed", "ClothingPressed", "GymPressed", "LibraryPressed", "FurniturePressed", "DecorationPressed" };

		static ScrollGUIElements Scroller(string name, GameObject parent, ScrollDir dir, float space)
		{
			GameObject go = Obj(name, parent);
			ScrollGUIElements scroller = Add<ScrollGUIElements>(go);
			scroller.scrollDir = dir;
			// Empty arrays, so each scroller starts with no buttons and no per-button spacing; the
			// items are added later.
			scroller.buttons = new GameObject[0];
			scroller.manualButtonSpaces = new float[0];
			scroller.buttonSpace = space;
			// outsideLimit 1, with press and move thresholds of 0.3 each.
			scroller.outsideLimit = 1;
			scroller.buttonPressThreshold = 0.3f;
			scroller.buttonMoveThreshold = 0.3f;
			AreaPressed area = Add<AreaPressed>(go);
			// One pressable rect spanning the full width and the band from 0.2 to 0.8 of the
			// height.
			area.buttonRect = new[] { new Rect(0, 0.2f, 1, 0.6f) };
			scroller.areaPressed = area;
			return scroller;
		}

		public static void ShopAndInventory()
		{
			ShopInventoryControl menu = Add<ShopInventoryControl>(Obj("ShopInventory", root));
			ShopControl shop = Add<ShopControl>(Obj("Shop", root));
			InventoryControl inventory = Add<InventoryControl>(Obj("Inventory", root));

			// The whole shop and inventory menu exits at y -12; the overlay hangs off root and
			// starts switched off.
			menu.shopInventoryParent = Obj("ShopInventoryMenu", root);
			Lerper(menu.shopInventoryParent, -12);
			menu.overlay = Shown("ShopInventoryOverlay", root);
			menu.overlay.active = false;
			menu.onTopDisplay = Obj("ShopInventoryTop", menu.shopInventoryParent);
			Button("ShopTab", menu.onTopDisplay, menu, "TurnShopCategoriesOn");
			Button("InventoryTab", menu.onTopDisplay, menu, "TurnInventoryCategoriesOn");
			// The back button's control gets the same ButtonUI that calls TurnMenusOff.
			ButtonUI backButton = Button("MenuBackButton", menu.onTopDisplay, menu, "TurnMenusOff");
			Add<ItemMenuBackButtonControl>(backButton.gameObject).buttonUI = backButton;
			menu.xpText = Label("MenuLevel", menu.onTopDisplay, "");
			menu.currentCategoryText = Label("MenuCategory", menu.onTopDisplay, "");
			// Fills slot 1 of the arrays Hud gave CurrencyControl, so it needs Hud to have run.
			menu.silverCurrency = silverDisplays[1] = Coins("MenuSilverDisplay", menu.onTopDisplay);
			menu.goldCurrency = goldDisplays[1] = Coins("MenuGoldDisplay", menu.onTopDisplay);

			// shop: categories, then the items of one category in a scroller
			shop.shopFrame = Obj("ShopFrame", menu.shopInventoryParent);
			Lerper(shop.shopFrame, -12);
			shop.categories = Obj("ShopCategories", shop.shopFrame);
			Lerper(shop.categories, -12);
			// Six buttons, e.g. ShopGymButton calling GymPressed.
			for (int i = 0; i < 6; i++) Button("Shop" + categoryNames[i] + "Button", shop.categories, shop, categoryMethods[i]);
			shop.itemDisplay = Obj("ShopItemDisplay", shop.shopFrame);
			shop.itemScroller = Scroller("ShopScroller", shop.itemDisplay, ScrollDir.horizontal, 2.5f);
			// The loading label starts with its renderer off; only that renderer is handed to the
			// shop.
			shop.loadingText = Label("ShopLoadingText", shop.itemDisplay, "Loading...").gameObject.renderer;
			shop.loadingText.enabled = false;
			// Placeholder and item prefab both live under the inactive holder, so only their
			// clones appear.
			shop.blankLoadingObject = Shown("ShopBlankItem", prefabs);
			shop.scrollItem = ShopItemPrefab();
			shop.defaultItemTexture = Tex();

			// confirmation of a purchase, with the quantity for consumables
			ConfirmPurchase confirm = Add<ConfirmPurchase>(Obj("ConfirmPurchase", root));
			// Shop and confirmation point at each other.
			shop.confirmPurchase = confirm;
			confirm.shopControl = shop;
			confirm.guiObject = Window("ConfirmWindow", confirm.gameObject);
			Lerper(confirm.guiObject, -12);
			confirm.guiScaler = (ScaleUpDown)confirm.guiObject.GetComponent(typeof(ScaleUpDown));
			confirm.overlay = Overlay("ConfirmOverlay", confirm.gameObject);
			confirm.audioPopup = Clip("popup");
			confirm.consumableGUI = Obj("ConsumableGUI", confirm.guiObject);
			confirm.nonConsumableGUI = Obj("NonConsumableGUI", confirm.guiObject);
			// Index 0 of each price pair is in the consumable view and index 1 in the
			// non-consumable one.
			confirm.silverTexts = new[] { Label("ConsumableSilverPrice", confirm.consumableGUI, ""), Label("SilverPrice", confirm.nonConsumableGUI, "") };
			confirm.goldTexts = new[] { Label("ConsumableGoldPrice", confirm.consumableGUI, ""), Label("GoldPrice", confirm.nonConsumableGUI, "") };
			confirm.silverButton = Button("BuySilverButton", confirm.guiObject, confirm, "ConfirmSilver");
			confirm.goldButton = Button("BuyGoldButton", confirm.guiObject, confirm, "ConfirmGold");
			Button("ConfirmCloseButton", confirm.guiObject, confirm, "CloseConfirmation");
			GameObject quantity = Obj("Quantity", confirm.consumableGUI);
			confirm.quantityGUI = Add<PlusMinusAmountGUI>(quantity);
			confirm.quantityGUI.quantityDisplay = Label("QuantityText", quantity, "1");
			confirm.quantityGUI.increaseSound = Clip("increase");
			confirm.quantityGUI.decreaseSound = Clip("decrease");
			// Plus and minus call methods on the PlusMinusAmountGUI on the Quantity object, under
			// the consumable view only.
			Button("PlusButton", quantity, confirm.quantityGUI, "IncreaseQuantity");
			Button("MinusButton", quantity, confirm.quantityGUI, "DecreaseQuantity");

			UseOnPurchaseControl use = Add<UseOnPurchaseControl>(Obj("UseOnPurchase", root));
			use.useOnPurchaseObject = Window("UseOnPurchaseWindow", use.gameObject);
			Label("UseOnPurchaseText", use.useOnPurchaseObject, "Use it now?");
			Button("UseNowButton", use.useOnPurchaseObject, use, "UseOnPurchase");
			Button("UseLaterButton", use.useOnPurchaseObject, use, "HideUseOnPurchase");
			use.useOnPurchaseOverlay = Overlay("UseOnPurchaseOverlay", use.gameObject);
			use.audioPopup = Clip("popup");
			// Window and overlay both start switched off.
			use.useOnPurchaseObject.SetActiveRecursively(false);
			use.useOnPurchaseOverlay.active = false;

			// inventory: categories, then the owned items of one category in a scroller
			inventory.thisGUI = Obj("InventoryFrame", menu.shopInventoryParent);
			Lerper(inventory.thisGUI, -12);
			inventory.inventoryCategories = Obj("InventoryCategories", inventory.thisGUI);
			Lerper(inventory.inventoryCategories, -12);
			// The same six names and methods, here calling InventoryControl; e.g.
			// InventoryFoodButton calls FoodAndDrinkPressed.
			for (int i = 0; i < 6; i++) Button("Inventory" + categoryNames[i] + "Button", inventory.inventoryCategories, inventory, categoryMethods[i]);
			inventory.inventoryScreen = Obj("InventoryScreen", inventory.thisGUI);
			Lerper(inventory.inventoryScreen, -12);
			inventory.itemScroller = Scroller("InventoryScroller", inventory.inventoryScreen, ScrollDir.horizontal, 2.5f);
			inventory.loadingText = Label("InventoryLoadingText", inventory.inventoryScreen, "Loading...").gameObject.renderer;
			inventory.loadingText.enabled = false;
			// The loading and no-items labels both start with their renderers off.
			inventory.noItemDisplay = Label("NoItemsText", inventory.inventoryScreen, "No items").gameObject.renderer;
			inventory.noItemDisplay.enabled = false;
			inventory.blankLoadingObject = Shown("InventoryBlankItem", prefabs);
			inventory.scrollItem = InventoryItemPrefab();
			inventory.defaultItemTexture = Tex();
		}

		static GameObject ShopItemPrefab()
		{
			// Same pattern as MessageButton: built with no target, then pointed at the item
			// component on itself.
			ButtonUI button = Button("ShopItem", prefabs, null, "ButtonPressed");
			GameObject go = button.gameObject;
			ShopGUIItem item = Add<ShopGUIItem>(go);
			button.scriptWithMethodToInvoke = item;
			item.icon = Shown("ShopItemIcon", go).renderer;
			item.titleText = Label("ShopItemName", go, "");
			item.silverText = Label("ShopItemSilver", go, "");
			item.goldText = Label("ShopItemGold", go, "");
			item.valueText = Label("ShopItemValue", go, "");
			item.lockedObject = Shown("ShopItemLocked", go);
			item.levelText = Label("ShopItemLevel", item.lockedObject, "");
			item.purchasedObject = Label("ShopItemPurchased", go, "Purchased").gameObject;
			return go;
		}

		static GameObject InventoryItemPrefab()
		{
			ButtonUI button = Button("InventoryItem", prefabs, null, "ButtonPressed");
			GameObject go = button.gameObject;
			InventoryGUIItem item = Add<InventoryGUIItem>(go);
			button.scriptWithMethodToInvoke = item;
			Add<ScaleUpDown>(go);
			item.buttonComponent = button;
			item.icon = Shown("InventoryItemIcon", go).renderer;
			item.titleText = Label("InventoryItemName", go, "");
			item.quantityText = Label("InventoryItemQuantity", go, "");
			item.itemTypeIncrementText = Label("InventoryItemValue", go, "");
			item.itemTypeIncrementIcon = Shown("InventoryItemValueIcon", go).renderer;
			// The timer is drawn and hides itself when complete; its renderer list holds only its
			// own renderer.
			item.nextUseTimer = Shown("InventoryItemTimer", go);
			CircularTimerControl timer = Add<CircularTimerControl>(item.nextUseTimer);
			timer.hideOnTimerComplete = true;
			timer.objectRenderers = new[] { item.nextUseTimer.renderer };
			item.removeItemRenderer = Shown("InventoryItemRemove", go).renderer;
			// The remove marker starts with its renderer off.
			item.removeItemRenderer.enabled = false;
			// one per ItemTypes value; the unused value 5 shows no increment
			item.itemTypeMaterials = Mats("ItemType", (int)ItemTypes.script + 1);
			item.itemTypeMaterials[5] = null;
			return go;
		}

		// ---------------- gold store ----------------

		public static void GoldShop()
		{
			GameObject go = Obj("GoldShop", root);
			StoreKitInterface storeKit = Add<StoreKitInterface>(go);
			GoldShopControl gold = Add<GoldShopControl>(go);
			gold.storeKitInterface = storeKit;
			// Four denominations; the buy buttons below follow the same order.
			gold.goldDenominations = new[] { 50, 120, 300, 700 };
			gold.thisGUI = Window("GoldShopWindow", go);
			gold.guiScaler = (ScaleUpDown)gold.thisGUI.GetComponent(typeof(ScaleUpDown));
			for (int i = 0; i < 4; i++)
			{
				// Each buy button sends BuyGold with its index to the GoldShop object, e.g. the
				// third sends 2, the index of 300 in goldDenominations.
				ButtonMessageHandler buy = MessageButton("BuyGold" + (i + 1) + "Button", gold.thisGUI, go, "BuyGold", i);
				// Labels read "50 gold", "120 gold" and so on.
				Label("BuyGold" + (i + 1) + "Text", buy.gameObject, gold.goldDenominations[i] + " gold");
			}
			Button("GoldShopCloseButton", gold.thisGUI, gold, "TurnGoldStoreOff");
			// The connecting view is a child of the window, so hiding the window hides it too.
			gold.connectingGUI = Obj("GoldConnecting", gold.thisGUI);
			Label("GoldConnectingText", gold.connectingGUI, "Connecting...");
			Button("GoldConnectingCloseButton", gold.connectingGUI, gold, "CloseConnecting");
			gold.thisGUI.SetActiveRecursively(false);
		}

		// ---------------- phone ----------------

		static PopupWindow Popup(string name, GameObject parent, string text, MonoBehaviour target, string yesMethod, MonoBehaviour noTarget, string noMethod)
		{
			GameObject go = Window(name, parent);
			PopupWindow popup = Add<PopupWindow>(go);
			popup.scaler = (ScaleUpDown)go.GetComponent(typeof(ScaleUpDown));
			popup.mainText = Label(name + "Text", go, text);
			// The no button calls noTarget, or the popup itself when noTarget is null (the ??
			// operator); the phone's popups call Hide on their own PopupWindow.
			popup.buttons = new[] { Button(name + "YesButton", go, target, yesMethod), Button(name + "NoButton", go, noTarget ?? popup, noMethod) };
			// Switched off once its text and both buttons exist, so each popup starts hidden.
			go.SetActiveRecursively(false);
			return popup;
		}

		public static void Phone()
		{
			// PhoneControl, TimeDisplay and PhoneUpdateControl share this object, which is also
			// the recipient of the phone's message buttons.
			GameObject go = Obj("Phone", root);
			PhoneControl phone = Add<PhoneControl>(go);
			Add<TimeDisplay>(go);
			Add<PhoneUpdateControl>(go);

			// Reads phoneButton, so it needs Hud to have run; the badge, count and countdown
			// become children of that button.
			phone.phoneButtonObject = phoneButton;
			phone.unreadMessageRenderer = Shown("UnreadBadge", phoneButton).renderer;
			phone.unreadMessagesText = Label("UnreadCount", phoneButton, "");
			phone.phoneCountdownObject = Obj("PhoneCountdown", phoneButton);
			Add<CountdownTimer>(phone.phoneCountdownObject).countdownText = Label("PhoneCountdownText", phone.phoneCountdownObject, "");
			phone.overlay = Shown("PhoneOverlay", go).renderer;

			GameObject frame = Obj("PhoneFrame", go);
			phone.thisGUI = frame;
			// The frame slides on its own lerper with exit y -12.
			phone.lerper = Lerper(frame, -12);
			phone.phoneTimeText = Label("PhoneTime", frame, "");
			phone.loadingTextObject = Label("PhoneLoadingText", frame, "Loading...").gameObject;
			phone.noMessagesTextObject = Label("PhoneNoMessagesText", frame, "No messages").gameObject;
			phone.messagesObject = Obj("PhoneMessages", frame);
			// Messages scroll vertically, spaced 1.2 apart; phone.messageObject is the prefab
			// cloned for each message.
			phone.itemScroller = Scroller("PhoneScroller", phone.messagesObject, ScrollDir.vertical, 1.2f);
			phone.messageObject = MessagePrefab();

			GameObject nav = Obj("PhoneNavButtons", frame);
			phone.mainNavButtons = nav;
			// Each filter button sends FilterDisplayedMessages to the phone object, with a
			// MessageFilterTypes value as its id.
			MessageButton("PhoneAllButton", nav, go, "FilterDisplayedMessages", (int)MessageFilterTypes.all);
			MessageButton("PhoneTasksButton", nav, go, "FilterDisplayedMessages", (int)MessageFilterTypes.task);
			MessageButton("PhoneTipsButton", nav, go, "FilterDisplayedMessages", (int)MessageFilterTypes.tip);
			Button("PhoneCloseButton", nav, phone, "TurnOffPhone");
			phone.messageNavButton = Button("PhoneMessageBackButton", frame, phone, "ExitMessage").gameObject;
			phone.requestMoreMessagesButton = Button("PhoneMoreButton", frame, phone, "DisplayMoreMessages").gameObject;
			Label("PhoneMoreText", phone.requestMoreMessagesButton, "More messages");

			GameObject scrollBar = Obj("PhoneScrollBar", frame);
			phone.mainScrollBar = scrollBar;
			ScrollBar bar = Add<ScrollBar>(scrollBar);
			bar.scroller = phone.itemScroller;
			bar.scrollButton = Shown("PhoneScrollKnob", scrollBar).transform;
			// Two anchors: top at the scrollbar's origin and bottom moved to y -4; lerpSpeed 10
			// and autoScrollSpeed 5.
			bar.scrollAnchors = new[] { Obj("PhoneScrollTop", scrollBar).transform, Obj("PhoneScrollBottom", scrollBar).transform };
			bar.scrollAnchors[1].localPosition = new Vector3(0, -4, 0);
			bar.scrollAxis = ScrollBarScrollAxis.vertical;
			bar.lerpSpeed = 10;
			bar.autoScrollSpeed = 5;

			// Task view first, tip view second; both are children of the messages object.
			phone.singleMessageObjects = new[] { TaskMessage(phone), TipMessage(phone) };
			// noTarget is null, so each popup's no button calls Hide on that popup.
			phone.taskPopupWindow = Popup("TaskAcceptPopup", frame, "Go to this job now?", phone, "GoToTask", null, "Hide");
			phone.taskRejectPopupWindow = Popup("TaskRejectPopup", frame, "Turn down this job? Your bear's fame will drop.", phone, "ConfirmRejection", null, "Hide");
		}

		// One message in the phone's list.
		static GameObject MessagePrefab()
		{
			// Same pattern as the other prefabs: the button is then pointed at the preview on
			// itself, which has Pressed.
			ButtonUI button = Button("PhoneMessage", prefabs, null, "Pressed");
			PhoneGUIMessagePreview preview = Add<PhoneGUIMessagePreview>(button.gameObject);
			button.scriptWithMethodToInvoke = preview;
			preview.buttonComponent = button;
			preview.senderText = Label("PhoneMessageSender", button.gameObject, "");
			preview.completionTimeText = Label("PhoneMessageTime", button.gameObject, "");
			preview.messageText = Label("PhoneMessageText", button.gameObject, "");
			preview.taskStatusRenderer = Shown("PhoneMessageStatus", button.gameObject).renderer;
			// by MessageTypes, and by TaskStatuses
			preview.messageMaterials = Mats("Message", 2);
			preview.messagePressedMaterials = Mats("MessagePressed", 2);
			// Six task materials per set, matching the six statuses listed in TaskMessage.
			preview.taskMessageMaterials = Mats("TaskMessage", 6);
			preview.taskMessageMaterialsPressed = Mats("TaskMessagePressed", 6);
			preview.taskStatusMaterials = Mats("TaskStatus", 6);
			return button.gameObject;
		}

		// The brief of a job: title, sender, text, requirements, rewards, accept and reject.
		static GameObject TaskMessage(PhoneControl phone)
		{
			GameObject go = Obj("PhoneTaskMessage", phone.messagesObject);
			PhoneTaskMessageGUI gui = Add<PhoneTaskMessageGUI>(go);
			TaskMessageLayout layout = Add<TaskMessageLayout>(go);
			gui.taskMessageLayout = layout;
			gui.messageTitle = Label("PhoneTaskType", go, "");
			layout.itemScroller = Scroller("PhoneTaskScroller", go, ScrollDir.vertical, 1);
			// Title, text, requirements and rewards are children of the scroller's object, so they
			// scroll together.
			GameObject body = layout.itemScroller.gameObject;
			gui.senderTitle = Label("PhoneTaskTitle", body, "");
			// Title text is drawn at 0.3 and the brief text at 0.25.
			gui.senderTitle.characterSize = 0.3f;
			layout.sender = gui.senderTitle.gameObject;
			gui.briefDescription = Label("PhoneTaskBrief", body, "");
			gui.briefDescription.characterSize = 0.25f;
			layout.textBody = gui.briefDescription.gameObject;

			layout.requirements = Obj("PhoneTaskRequirements", body);
			PhoneTaskRequirementsDisplay reqs = Add<PhoneTaskRequirementsDisplay>(layout.requirements);
			layout.phoneTaskRequirementsDisplay = reqs;
			// 0-5 the needs in the order of StatusBars, 6-10 the items
			string[] itemReqs = { "WearSuit", "WearHat", "WearMask", "ReadBook", "ReadScript" };
			// 11 slots: six stat rows at 0-5 and five item rows at 6-10.
			reqs.requirementDisplays = new GameObject[11];
			for (int i = 0; i < 6; i++)
			{
				StatusBarChanger bar = Bar("Req" + statNames[i], layout.requirements);
				PhoneTaskStatRequirement req = Add<PhoneTaskStatRequirement>(bar.gameObject);
				req.statusBar = bar;
				req.statValueText = Label("Req" + statNames[i] + "Value", bar.gameObject, "");
				reqs.requirementDisplays[i] = bar.gameObject;
			}
			for (int i = 0; i < 5; i++)
			{
				// Item rows start at slot 6, e.g. ReadBook at index 3 lands in slot 9.
				GameObject item = Obj("Req" + itemReqs[i], layout.requirements);
				Add<PhoneTaskRequirement>(item).itemText = Label("Req" + itemReqs[i] + "Text", item, "");
				reqs.requirementDisplays[6 + i] = item;
			}

			layout.currencyDisplay = Obj("PhoneTaskRewards", body);
			gui.silverText = Label("PhoneTaskSilver", layout.currencyDisplay, "");
			gui.goldText = Label("PhoneTaskGold", layout.currencyDisplay, "");
			gui.xpText = Label("PhoneTaskXP", layout.currencyDisplay, "");
			// Accept and reject both send id 0 to the phone object; goButton is the same accept
			// button.
			gui.acceptTaskButton = MessageButton("PhoneTaskAcceptButton", body, phone.gameObject, "TaskAccepted", 0).gameObject;
			gui.rejectTaskButton = MessageButton("PhoneTaskRejectButton", body, phone.gameObject, "TaskRejected", 0).gameObject;
			layout.goButton = gui.acceptTaskButton;

			// the job's status, one sign per TaskStatuses value; in progress counts down the time left
			gui.taskStatusObject = Obj("PhoneTaskStatus", go);
			GameobjectActivateDeactivate signs = Add<GameobjectActivateDeactivate>(gui.taskStatusObject);
			string[] statusNames = { "New", "In progress", "Complete", "Failed", "Out of time", "Rejected" };
			// Object names drop the spaces, e.g. PhoneTaskStatusInProgress, and the index follows
			// statusNames; the next line picks by TaskStatuses.inProgress, so both orders must
			// agree.
			signs.gameobjects = statusNames.Select(n => Label("PhoneTaskStatus" + n.Replace(" ", ""), gui.taskStatusObject, n).gameObject).ToArray();
			GameObject inProgress = signs.gameobjects[(int)TaskStatuses.inProgress];
			Add<CountdownTimer>(inProgress).countdownText = Label("PhoneTaskTimeLeft", inProgress, "");
			// The cover is drawn over the whole task view.
			layout.whiteCover = Shown("PhoneTaskCover", go);
			return go;
		}

		static GameObject TipMessage(PhoneControl phone)
		{
			GameObject go = Obj("PhoneTipMessage", phone.messagesObject);
			PhoneTipMessageGUI gui = Add<PhoneTipMessageGUI>(go);
			gui.messageTitle = Label("PhoneTipType", go, "");
			gui.senderTitle = Label("PhoneTipTitle", go, "");
			gui.tipDescription = Label("PhoneTipText", go, "");
			// The delete button sends DeleteMessage with id 0 to the phone object.
			gui.buttonMessageHandler = MessageButton("PhoneTipDeleteButton", go, phone.gameObject, "DeleteMessage", 0);
			return go;
		}

		// ---------------- the results of a job, royalties ----------------

		public static void Results()
		{
			// Stored in the static field; Settings later adds share buttons to its shareButtons.
			results = Add<ObjectivesControl>(Obj("Objectives", root));
			GameObject holder = Obj("Results", results.gameObject);
			GameObject window = Window("ResultsWindow", holder);
			results.thisGUI = window;
			results.statusBar = Bar("ResultsBar", window);
			// Three objective rows, each with a fading label and a check box.
			results.objectivesDisplayTexts = new SpriteText[3];
			results.checkBoxes = new CheckBox[3];
			for (int i = 0; i < 3; i++)
			{
				results.objectivesDisplayTexts[i] = Label("ResultsObjective" + (i + 1), window, "");
				Fader(results.objectivesDisplayTexts[i].gameObject);
				GameObject box = Shown("ResultsCheck" + (i + 1), window);
				CheckBox check = Add<CheckBox>(box);
				// Each box loads its own set: gui/CheckBox0 empty, 1 tick, 2 cross.
				Material[] marks = Mats("CheckBox", 3);
				check.emptyMaterial = marks[0];
				check.tickMaterial = marks[1];
				check.crossMaterial = marks[2];
				results.checkBoxes[i] = check;
			}
			results.pageText = Label("ResultsPage", window, "");
			// The complete and failed titles both sit under one scaled title object.
			results.titleScaler = Add<ScaleUpDown>(Obj("ResultsTitle", window));
			results.completeTitle = Label("CompleteTitle", results.titleScaler.gameObject, "Job complete!").gameObject;
			results.failedTitle = Label("FailedTitle", results.titleScaler.gameObject, "Job failed").gameObject;
			results.closeButton = Button("ResultsCloseButton", window, results, "HideTaskEvaluation").gameObject;
			Add<ScaleUpDown>(results.closeButton);
			// The share-buttons window is empty here; Settings fills it after the sharing controls
			// exist.
			results.shareButtons = Window("ResultsShareButtons", window);
			results.passedAudio = Clip("passed");
			results.failedAudio = Clip("failed");
			results.barFillAudio = Clip("barfill");
			results.objectivePassedAudio = Clip("objectivepassed");
			results.objectiveFailedAudio = Clip("objectivefailed");
			// Only the window is hidden; the Results holder stays active.
			window.SetActiveRecursively(false);

			RoyaltiesControl royalties = Add<RoyaltiesControl>(Obj("Royalties", root));
			royalties.royaltiesPop = Obj("RoyaltiesPopup", royalties.gameObject);
			// The royalties popup slides out to y 3.
			Lerper(royalties.royaltiesPop, 3);
			Label("RoyaltiesText", royalties.royaltiesPop, "Royalties paid");
		}

		// ---------------- settings, credits, sharing ----------------

		public static void Settings()
		{
			SettingsControl settings = Add<SettingsControl>(Obj("Settings", root));
			// The settings database name comes from Statics.dbName.
			settings.dbName = Statics.dbName;
			settings.overlay = Shown("SettingsOverlay", settings.gameObject);
			settings.thisGUIAndroid = Window("SettingsWindow", settings.gameObject);
			settings.scalerAndroid = (ScaleUpDown)settings.thisGUIAndroid.GetComponent(typeof(ScaleUpDown));
			settings.thisGUIiPhone = Window("SettingsWindowiPhone", settings.gameObject);
			settings.scaleriPhone = (ScaleUpDown)settings.thisGUIiPhone.GetComponent(typeof(ScaleUpDown));
			// Only the Android window gets the buttons below; the iPhone window stays empty.
			GameObject window = settings.thisGUIAndroid;
			GameObject backdrop = Shown("SettingsBackground", window);
			settings.settingsScreenStretch = Add<GUIStretchToScreen>(backdrop);
			// Uses guiCamera from Core.
			settings.settingsScreenStretch.cam = guiCamera;
			settings.soundButton = Button("SoundButton", window, settings, "SoundButtonPressed");
			settings.soundOnMaterials = Mats("SoundOn", 2);
			settings.soundOffMaterials = Mats("SoundOff", 2);
			Button("ShareButton", window, settings, "SharePressed");
			Button("TutorialButton", window, settings, "PlayTutorial");
			Button("PurchaseHistoryButton", window, settings, "ShowPurchaseHistory");
			Button("ReportBugButton", window, settings, "ShowReportABug");
			Button("LogoutButton", window, settings, "LogoutSocialNetworking");
			Button("ResetDataButton", window, settings, "ResetDataButtonPressed");
			Button("TermsButton", window, settings, "TermsAndConditionsPressed");
			Button("CreditsButton", window, settings, "CreditsPressed");
			Button("MoreGamesButton", window, settings, "MoreGames");
			Button("QuitButton", window, settings, "QuitGame");
			Button("SettingsCloseButton", window, settings, "Hide");
			SpriteText version = Label("VersionText", window, "");
			Add<VersionNumberGUI>(version.gameObject).versionText = version;
			// Yes and no both target settings: ResetDataRequested and CancelResetData; the text
			// starts empty.
			settings.resetDataConfirmationControl = Popup("ResetDataPopup", settings.gameObject, "", settings, "ResetDataRequested", settings, "CancelResetData");
			window.SetActiveRecursively(false);
			settings.thisGUIiPhone.SetActiveRecursively(false);
			settings.overlay.active = false;

			CreditsControl credits = Add<CreditsControl>(Obj("Credits", root));
			credits.thisGUI = Obj("CreditsWindow", credits.gameObject);
			credits.fadingBackground = Overlay("CreditsFade", credits.thisGUI);
			credits.solidBackground = Shown("CreditsBackground", credits.thisGUI);
			// Three parallel arrays of six entries; only entry 0 has a link and a URL.
			credits.names = new[] { "Game design", "Programming", "Art and animation", "Music and sound", "Testing", "Thanks to all our players" };
			credits.linksAvailable = new[] { true, false, false, false, false, false };
			credits.urls = new[] { "http://games.example/", "", "", "", "", "" };
			// Three name labels and three link buttons, fewer than the six names; each link sends
			// LinkPressed with its index.
			credits.spriteTexts = new SpriteText[3];
			credits.links = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				credits.spriteTexts[i] = Label("CreditsName" + (i + 1), credits.thisGUI, "");
				Fader(credits.spriteTexts[i].gameObject);
				credits.links[i] = MessageButton("CreditsLink" + (i + 1), credits.thisGUI, credits.gameObject, "LinkPressed", i).gameObject;
			}
			credits.backButton = Button("CreditsBackButton", credits.thisGUI, credits, "CloseCredits").gameObject;
			// The back button slides on its own lerper with exit y -3.
			Lerper(credits.backButton, -3);
			credits.thisGUI.SetActiveRecursively(false);

			SharingControl sharing = Add<SharingControl>(Obj("Sharing", root));
			sharing.thisGUI = Window("SharingWindow", sharing.gameObject);
			sharing.scaler = (ScaleUpDown)sharing.thisGUI.GetComponent(typeof(ScaleUpDown));
			sharing.overlay = Shown("SharingOverlay", sharing.gameObject);
			sharing.buttonsShareApp = Obj("ShareAppButtons", sharing.thisGUI);
			Button("ShareEmailButton", sharing.buttonsShareApp, sharing, "EmailShareApp");
			Button("ShareFacebookButton", sharing.buttonsShareApp, sharing, "FacebookShareApp");
			Button("ShareTwitterButton", sharing.buttonsShareApp, sharing, "TwitterShareApp");
			sharing.buttonsJustSocial = Obj("ShareSocialButtons", sharing.thisGUI);
			Button("SharingCloseButton", sharing.thisGUI, sharing, "Hide");
			sharing.thisGUI.SetActiveRecursively(false);
			sharing.overlay.active = false;

			// the results screen shares a finished job
			Button("ResultsEmailButton", results.shareButtons, sharing, "EmailShareApp");
			Button("ResultsFacebookButton", results.shareButtons, sharing, "FacebookSharePost");
			Button("ResultsTwitterButton", results.shareButtons, sharing, "TwitterSharePost");
		}

		// ---------------- photo mode ----------------

		public static void Photo()
		{
			PhotoControl photo = Add<PhotoControl>(Obj("Photo", root));
			// lerpableItems[3] is Hud's bottom bar, so the camera button sits in it and slides
			// with it.
			Button("CameraButton", navigation.lerpableItems[3], photo, "DisplayPhotoMode");
			photo.cameraGUI = Obj("CameraGUI", photo.gameObject);
			Button("ShutterButton", photo.cameraGUI, photo, "ShutterPressed");
			Button("PhotoModeCloseButton", photo.cameraGUI, photo, "ClosePhotoMode");
			photo.cameraGUI.SetActiveRecursively(false);
			photo.cameraFrame = Shown("CameraFrame", photo.gameObject);
			photo.cameraFrame.active = false;
			// Fader returns the MaterialTransition that cameraFlash takes; its object is then
			// switched off with the frame.
			photo.cameraFlash = Fader(Shown("CameraFlash", photo.gameObject));
			photo.cameraFlash.gameObject.active = false;

			PhotoDisplay display = Add<PhotoDisplay>(Obj("PhotoDisplay", root));
			photo.photoDisplay = display;
			display.thisGUI = Obj("PhotoWindow", display.gameObject);
			GameObject image = Shown("PhotoImage", display.thisGUI);
			display.photoRenderer = image.renderer;
			// The photo image has its own fader for showing the picture; blankTexture is a 1x1
			// placeholder.
			display.materialTransition = Fader(image);
			display.loadingText = Label("PhotoLoadingText", display.thisGUI, "Developing...");
			display.blankTexture = Tex();
			Button("PhotoEmailButton", display.thisGUI, display, "EmailPressed");
			Button("PhotoFacebookButton", display.thisGUI, display, "FacebookPressed");
			Button("PhotoTwitterButton", display.thisGUI, display, "TwitterPressed");
			Button("PhotoBackButton", display.thisGUI, display, "ClosePhoto");
			// The photo window starts hidden, while the PhotoDisplay object itself stays active.
			display.thisGUI.SetActiveRecursively(false);
		}
	}
}
