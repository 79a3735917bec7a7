using UnityEngine;
using System.Collections.Generic;
using System.Collections;


///<summary>
///The EnvControl script is an unexisting object of the game (it's just a script in the game),<br> 
///and it controls all the actions that take place in the game except for in the rooms. <br>
///Rooms will create their own space and perform their actions inside their script.
///</summary>
[System.Serializable]
public class EnvControl : MonoBehaviour{
	
	
	
	//Rooms
	/// <summary>The first room instance </summary>
	[System.NonSerialized]
	public LivingRoom livingRoom;
	
	/// <summary>The second room instance </summary>
	[System.NonSerialized]
	public GymRoom gymRoom;
	
	/// <summary>The third room instance </summary>
	[System.NonSerialized]
	public LibraryRoom libraryRoom;
	
	
	/// <summary>A dummy room instance for avoid null references</summary>
	[System.NonSerialized]
	public DummyRoom dummyRoom;
	
	
	/// <summary>The current room instance</summary>
	[System.NonSerialized]
	public BaseRoom currentRoom;
	
	
	//Curtains
	/// <summary>The front curtains GameObject</summary>
	public GameObject curtainsFront;
	
	/// <summary>The back curtains GameObject</summary>
	public GameObject curtainBack;
	
	/// <summary>The plane behind the curtains</summary>
	public GameObject curtainPlane;
	
	
	//Spot/light
	/// <summary>The spot from the title at the front of the curtains</summary>
	public GameObject titleSpot;
	
	/// <summary>The spot light behind the character</summary>
	public GameObject spotLights;
	
	/// <summary>The ambient light</summary>
	public GameObject ambientLights;
	
	/// <summary>Garsadex GameObject</summary>
	public GameObject garsadexGO;
	
	/// <summary>The states manager reference</summary>
	[System.NonSerialized]
	public StatesManager stMng;
	
	private float waitTime= 1.5f;
	
	/// <summary>GUI controller reference</summary>
	public GUIControl guiControl;
	
	/// <summary>Reference for the 3D Floor object, <br>
	/// it moves under back curtains to change the room floor of the scene.
	/// </summary>
	public Transform roomFloor;
	
	/// <summary>Hide room floor position <br>
	/// When it's time to change already changed the level (usually takes two seconds)
	/// the 3D Room Floor is moved up to make space for the new
	/// floor decoration.</summary>
	public Vector3 roomFloorPos= new Vector3(0, 0, -20);
		
	/// <summary>Reference for the 3D shower object, <br>
	/// it moves under front curtains when druing is entering the shower.
	/// </summary>
	public Transform shower;
	
	/// <summary>Default shower position <br/><br/>
	/// Action moves the shower down to enter it, 
	/// and moves up to hide it from the scene.
	/// </summary>
	public Vector3 showerPos = Vector3.zero;
	
	/// <summary>The env control instance</summary>
	[System.NonSerialized]
	public static EnvControl instance;
	
	private bool backCurtainsDown; // if backCurtainsDown checks to see if they're down
	
	/// <summary>The previous room instance</summary>
	public BaseRoom previousRoom;
	
	/// <summary>Indicates if the frontal curtains are open</summary>
	public bool curtainOpen;
	
	/// <summary>Indicates if can welcome the player when opening curtains</summary>
	public bool canWelcome=true;
	
	
	//music and sounds
	/// <summary>Reference to sound effects list</summary>
	public FX_Sound[] fxSounds;
	
	/// <summary>Seconds to start game</summary>
	public float secondsToStart=5f;
	
	
	/// <summary>Action that will be executed after room loading</summary>
	public ButtonActions actionAfterSet=ButtonActions.none; //when enters in the room, it calls the action
	
	
	/// <summary>Feedback that will be executed after a room is loaded</summary>
	public string feedbackAfterSet="none";

	private int timesCalled;

	
	/// <summary>
	///Awake
	///</summary>
	public virtual void Awake(){
		// Set in Awake so other scripts can reach instance from their Start, which Unity runs
		// after every Awake.
		instance= this;
	}
	
	
	
	
	/// <summary>
	///Start is called on the frame when a script is enabled just before
	///any of the Update methods is called the first time.
	///</summary>
	public virtual void Start(){
		
		//add all the components of the room types [composite design pattern]
		livingRoom= (LivingRoom)this.gameObject.AddComponent(typeof(LivingRoom));
		// Every room is a component on this same GameObject, so all rooms share its lifetime.
		gymRoom= (GymRoom)this.gameObject.AddComponent(typeof(GymRoom));
		libraryRoom= (LibraryRoom)this.gameObject.AddComponent(typeof(LibraryRoom));
		dummyRoom= (DummyRoom)this.gameObject.AddComponent(typeof(DummyRoom));

		//set the room at the beginning
		currentRoom= dummyRoom;

		
		//turn front curtains ON
		curtainsFront.SetActiveRecursively(true);
		
		//turn title spot ON
		titleSpot.SetActiveRecursively(true);
		
		//turn back curtains OFF
		curtainBack.SetActiveRecursively(false);
		
		// Ambient lights ON, spot lights ON
		ambientLights.SetActiveRecursively(true);
		spotLights.SetActiveRecursively(true);
		
		//guarantees the StatesManager in the actual level
		stMng = (StatesManager)garsadexGO.GetComponent(typeof(StatesManager));
		// StatesManager keeps its own copy of the current room, so it must be updated wherever
		// currentRoom changes, as ChangeRoom also does.
		stMng.currentRoom = currentRoom;
		
		//Start Garsadex animation (this is not called by GameManager)
		StartCoroutine("StartGameAfterSeconds", secondsToStart);
		
		//start the decorations on the rooms
		StartCoroutine(LoadDecorations());
		
	}
	
	
	/// <summary>
	/// Loads all the decorations set on the clienttool
	/// </summary>
	IEnumerator LoadDecorations(){
		//wait when loaded all the itens
		
		yield return new WaitForSeconds(0.5f);
		// Casts 0..2 to DecorationTypes and reads three slots per type, so this assumes the enum's
		// first three values are livingRoom, gym and study in that order.
		for(int i=0; i<3; i++){
			DecorationTypes decorationType = (DecorationTypes) i;
			for(int j=0; j<3; j++){
				int slot=j;
				//get the id from the db, it will be the slot value in the itens array
				int decorationID = System.Convert.ToInt32(DecorationControlDB.inst.GetDecorationID(decorationType, slot));
				// An ID of zero or less means the slot is empty and is skipped.
				if(decorationID>0){
					//wait for been loaded
					GameObject g= InventoryControl.inst.GetInstanceFromID(decorationID);
					// Waits one frame at a time until the asset bundle instance exists; if that ID
					// never loads, this coroutine never finishes and later slots are never placed.
					while(!g){
						yield return null;
						g = AssetBundleHandler.inst.instances[decorationID];
					}
					
					switch(decorationType){
						case DecorationTypes.livingRoom:
							// false places the decoration at distance 4 instead of 0.1, since the
							// room is not shown while decorations are loaded at startup.
							SetDecorationFromDB("LOUNGE", g, slot, false);
							break;
						case DecorationTypes.gym:
							SetDecorationFromDB("GYM", g, slot, false);
							break;
						case DecorationTypes.study:
							SetDecorationFromDB("STUDY", g, slot, false);
							break;
					}
				}
			}
		}
		
	}
	
	/// <summary>
	/// Changes the wallpaper at the back of the stage
	/// </summary>
	/// <param name='go'> The target GameObject</param>
	/// <param name='roomType'> The RoomTypes enum</param>
	public virtual void ChangeWallpaper(GameObject go, RoomTypes roomType){
		//set the wallpaper only if the room is open
		if(GameObject.Find("CurtainPlane")){
			MaterialsHandler mh = go.GetComponent("MaterialsHandler") as MaterialsHandler;
			GameObject.Find("CurtainPlane").renderer.sharedMaterial = mh.GetMaterial(0);
			//need to change to current floor
			roomFloor.renderer.material = mh.GetMaterial(1);
			
			stMng.RunFeedbackState("celebration1", stMng.idle);
		}
	}
	
	
	/// <summary>
	/// Sets the room floor
	/// </summary>
	/// <param name='go'> The reference to the prefab</param>
	/// <param name='roomType'> The RoomTypes enum</param>
	public virtual void ChangeFloor(GameObject go, RoomTypes roomType){
		MaterialsHandler mh = go.GetComponent("MaterialsHandler") as MaterialsHandler;
		// Material index 1 of the item is the floor; index 0 is used as the wallpaper.
		roomFloor.renderer.material = mh.GetMaterial(1);
	}
	
	
	
	
	/// <summary>
	///Update is called every frame, if the MonoBehaviour is enabled.
	///</summary>
	public virtual void Update(){
		//the screen will not be perfectly centered with the character (probably the camera is not pointing 
		//exactly to the point at the screen it should). With this we prevent that the spot light and the
		//texture of the front curtains (title spot) moves toghether with Garsadex. At the same time, the spot
		//at the front positions correctly above Garsadex wherever he moves
		
		//Spot light move
		float posx= garsadexGO.transform.position.x;
		Vector3 pos= spotLights.transform.position;
		pos.x=posx;
		spotLights.transform.position= pos;
		
		// Rewritten every frame, so animations or other scripts cannot keep the floor's z or the
		// shower's y; only changing roomFloorPos and showerPos moves them on those axes.
		float newPos= roomFloorPos.z;
		Vector3 floorPos= roomFloor.position;
		floorPos.z= newPos;
		roomFloor.position= floorPos;
		
		float showerNewPos= showerPos.y;
		Vector3 showPos= shower.position;
		showPos.y= showerNewPos;
		shower.position= showPos;
	}
	

	
	/// <summary>
	///Animate the shower entering in.
	///</summary>
	public virtual IEnumerator ShowerIn(){
		animation.Play("shower_in");
		shower.animation.Play ("shower_move_down");
		//start shower
		shower.gameObject.SendMessage("StartShower", SendMessageOptions.DontRequireReceiver);
		//sound FX
		StartCoroutine(PlayFXAudio("shower_loop", true, 2));
		
		// Returns an empty enumerator without yielding, so a coroutine started on this finishes at
		// once while the animations and the looped sound carry on.
		return new object[0].GetEnumerator();
	}
	
	
	/// <summary>
	///Animate the shower exiting.
	///</summary>
	public virtual IEnumerator ShowerOut(){
		animation.Play("shower_out");
		shower.animation.Play ("shower_move_up");
		
		//stop shower
		shower.gameObject.SendMessage("StopShower", SendMessageOptions.DontRequireReceiver);
		//sound effect
		audio.Stop();
		
		// The shower is stopped again after the two seconds of the move-up animation, which also
		// cancels the looping audio if PlayFXAudio started it late, since that call waits two
		// seconds before playing.
		yield return new WaitForSeconds(2);

		//stop shower
		shower.gameObject.SendMessage("StopShower", SendMessageOptions.DontRequireReceiver);
		//sound effect
		audio.Stop();
		
		
	}
	

	/// <summary>
	/// Sets all the atributes to start the new room.
	/// </summary>
	/// <param name='newRoom'> The reference to the new room prefab </param>
	/// <param name='roomID'> The room ID (enum value)</param>
	public virtual IEnumerator ChangeRoom(BaseRoom newRoom, int roomID){
		
		Controller.instance.StartCoroutine_Auto(Controller.instance.BlockGarsadexSounds(1.5f));
		timesCalled++;
		//if it's on the Trampoline, exit him before changing rooms
		if(Controller.instance.stateContext == "Trampoline"){
			Controller.instance.Jump(new Vector3(0,0.5f,0), new Vector3(0,30,0), stMng.drag);
			stMng.jumpTrampoline.ResetState();
		}
		
		
		bool canChangeRoom=true;
		//dont apply for the first time
		if(previousRoom!=null)
			canChangeRoom= currentRoom.IsSet();
		
		
		
		//if not setuped, wait and load again
		//this usually occurs when you are on outside the house and babysitting
		//apears as white square because the background is not side tall as the house
		if(!canChangeRoom && timesCalled<2){
			yield return new WaitForSeconds(3);
			canChangeRoom=true;
		}
		
		
		
		//runs only if the current room is changed
		//needs to load each room again at a changing system, not by simple hidding the setup
		//beacause of the js and images patterns
		if( currentRoom!= newRoom  && canChangeRoom){
			
			// Floor and back plane stay hidden while the new room's materials and the saved
			// wallpaper and floor are applied, and are shown again further down.
			roomFloor.gameObject.renderer.enabled= false;
			curtainPlane.renderer.enabled= false;
			
			//this is the first condition for menu show (when the player is setted to show menu after change rooms)
			timesCalled=0;
			
			Tracker.instance.Log("Room changed to "+newRoom.ToString());
			
			//change to new room
			previousRoom= currentRoom;
			// previousRoom must be captured before currentRoom is reassigned; it is used after the
			// curtain wait to hide the old room's renderers.
			garsadex.inst.Set(stats.currentScene, roomID);
			
			//turn back curtains ON
			curtainBack.SetActiveRecursively(true);
			
			
			
			//wait new room setup and exit the old room
			currentRoom.StartCoroutine_Auto(currentRoom.Exit());
			currentRoom= newRoom;
			stMng.currentRoom = currentRoom;
			//new room enter
			//wait the setup rules to start
			currentRoom.StartCoroutine_Auto(currentRoom.Enter());
			

			//change room floor and wall
			//it starts at the same time to avoid black screen transition
			StartCoroutine(ChangeCurtains());
			// One frame lets ChangeCurtains assign the room's default materials first, so the
			// saved wallpaper and floor items used next are applied over them.
			yield return null;
			
			//check new floor and wallpaper
			int roomWallpaperID = DecorationControlDB.inst.GetWallpaperID((RoomTypes)roomID);
			if(roomWallpaperID >0) InventoryControl.inst.StartCoroutine_Auto(InventoryControl.inst.UseInventoryItem(roomWallpaperID));
			
			int roomFloorID = DecorationControlDB.inst.GetFloorID((RoomTypes)roomID);
			if(roomFloorID >0) InventoryControl.inst.StartCoroutine_Auto(InventoryControl.inst.UseInventoryItem(roomFloorID));
			
			yield return null;
			
			
			//rebuild floor and wall
			roomFloor.gameObject.renderer.enabled= true;
			curtainPlane.renderer.enabled= true;
			
			//Garsadex animations
			//if we are already behind 'x player fluff > used for babysitting job
			if(stMng.IsBehindFrontLine()){
				garsadexGO.SendMessage("JumpAtRoomChange", SendMessageOptions.DontRequireReceiver);
				
			}else{ //dont say welcome
				stMng.RunFeedbackState("lookAround", stMng.idle);
			}
			
			
			//wait for back curtains open
			yield return new WaitForSeconds(2);
			
			
			//hide previous room (should be hidden when back curtains were down and it is loading the new level)
			if(previousRoom.setup!=null)
				previousRoom.EnableRenderer(false);
			
			
			//if there was an action, do it
			if(actionAfterSet != ButtonActions.none){
				// actionAfterSet and feedbackAfterSet are consumed only when a room change
				// actually happens; each is reset to none after use.
				yield return new WaitForSeconds(3);
				ActionsHandler.instance.DoAction(actionAfterSet );
				actionAfterSet = ButtonActions.none;
			}
			
			//do feedback
			if(feedbackAfterSet!="none"){
				yield return new WaitForSeconds(1);
				//add a queued state, because otherwise it burns state: example: > in the store leads to invalid states
				stMng.RunFeedbackState(feedbackAfterSet, stMng.idle);
				feedbackAfterSet = "none";
			}
		}
		
	}
	
	/// <summary>
	/// Changes the room from ID.
	/// </summary>
	/// <param name='id'> Room ID </param>
	public virtual void ChangeRoomFromID(int id){
		
		// IDs outside 0..3 are ignored: no menu is built and the room does not change.
		switch(id){
		case 0:
			//show menu
			guiControl.BuildRoomAction("DUMMY");
			//change
			StartCoroutine(ChangeRoom(dummyRoom, 0));
			break;
		case 1:
			//show menu
			guiControl.BuildRoomAction("LIVING");
			//change
			StartCoroutine(ChangeRoom(livingRoom, 1));
			break;
		case 2:
			//show menu
			guiControl.BuildRoomAction("GYM");
			//change
			StartCoroutine(ChangeRoom(gymRoom, 2));
			break;
		case 3:
			//show menu
			guiControl.BuildRoomAction("LIBRARY");
			//change
			StartCoroutine(ChangeRoom(libraryRoom, 3));
			break;
		}
		
	}
	
	
	/// <summary>
	///Activates the setup of a room.
	///</summary>
	public virtual void ActivateRoomSetup(BaseRoom room){
		room.ActivateSetup();
	}

	/// <summary>
	/// Changes the curtains.
	/// </summary>
	public virtual IEnumerator ChangeCurtains(){
		
		// The floor must be active before its material is set and its animation queued below.
		roomFloor.gameObject.active=true;
		
		//play animation to go down
		curtainBack.animation.Play(currentRoom.anim_Down);
		//play opening sound effect
		curtainBack.audio.Play();
		
		//anima room floor UP
		animation.PlayQueued("room_floor_in", QueueMode.CompleteOthers);
		
		
		//Get the material of the curtain's texture (actually, the whole back stage area)
		//override current material of the plane
		GameObject.Find("CurtainPlane").renderer.material = currentRoom.backMat;
		//in the same way, change the floor
		roomFloor.renderer.material = currentRoom.floorMat;
		
		
		//wait until curtains are setted
		yield return new WaitForSeconds(curtainBack.animation[currentRoom.anim_Down].clip.length);
		
		//mark that the curtains are down
		backCurtainsDown= true;
		
	}
	
	
	/// <summary>
	/// Startup game.
	/// </summary>
	/// <param name='sec'> Seconds to override the start </param>
	public virtual IEnumerator StartGameAfterSeconds(float sec){
		
		//sounds from where the first sound is choosed randomly
		string[] introSounds= new string[] { "intro_garsadex_alt1", "intro_garsadex_alt2", "intro_garsadex_alt3", "intro_voice_alt1", "intro_voice_alt2", "intro_voice_alt3", "intro_voice_alt4", "intro_voice_alt5"};
		
		
		//multiplier from the same sound above
		float[] startMultiplier= new float[]{ 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f};
		
		//random a sound from the begin of the game
		int rdmValue = Random.Range(0, introSounds.Length);
		string rdm = introSounds[rdmValue];
		//wait sound finish to play music
		float rdmMultiplier = startMultiplier[rdmValue];
		// Each multiplier is paired by index with introSounds, so both arrays must keep the same
		// length and order; GetFXAudio returns null when no fxSounds entry has this name, so every
		// intro name must exist there.
		float waitTime= GetFXAudio(rdm).length * rdmMultiplier;
		StartCoroutine(PlayFXAudio(rdm, false, 0));
		
		yield return new WaitForSeconds(waitTime);
		//start music after sound
		StartCoroutine(PlayFXAudio("intro_music", false, 0));
		
		// Total delay before the curtains open is the intro clip length plus sec, which Start
		// passes as secondsToStart.
		yield return new WaitForSeconds(sec);
		StartGame();
	}
	
	/// <summary>
	/// Opens the front curtains.
	/// </summary>
	public virtual void StartGame(){
		//Open curtains
		StartCoroutine(OpenCurtains());
		//Start imagens (title) alpha
		titleSpot.SendMessage("FadeIn", SendMessageOptions.DontRequireReceiver);
	}
	
	
	public virtual void SetFurnitureFromDB(LivingRoomFurnitureTypes furnitureType, GameObject go){
		livingRoom.loungeControl.PositionFurnitureItem(furnitureType, go);
	}
	
	public virtual void SetFurnitureFromDB(GymFurnitureTypes furnitureType, GameObject go){
		gymRoom.gymControl.StartCoroutine(gymRoom.gymControl.PositionFurnitureItem(furnitureType, go));
	}
	
	public virtual void SetFurnitureFromDB(StudyFurnitureTypes furnitureType, GameObject go){
		libraryRoom.studyControl.PositionFurnitureItem(furnitureType, go);
	}
	
	public virtual void SetItemModifier(LivingRoomFurnitureTypes subType, int itemValue){
		
		switch (subType){
		case LivingRoomFurnitureTypes.sofa:
			//set all the stats that can be modified
			stMng.watchTV.sofa_mod = GetModifierValue(itemValue);
			stMng.sitOnCouch.sofa_mod = GetModifierValue(itemValue);
		break;
		case LivingRoomFurnitureTypes.tv:
			//set the watch tv state
			stMng.watchTV.tv_mod = GetModifierValue(itemValue);
		break;
		}
	}
	
	
	public virtual void SetItemModifier(GymFurnitureTypes subType, int itemValue){
		
		switch (subType){
			
		case GymFurnitureTypes.gymSlot1:
			//set all the stats that can be modified
			stMng.jumpRope.rope_mod = GetModifierValue(itemValue);
		break;
		case GymFurnitureTypes.gymSlot2:
			//set all the stats that can be modified
			stMng.runInMachine.machine_mod = GetModifierValue(itemValue);
		break;
		}
	}
	
	public virtual void SetItemModifier(StudyFurnitureTypes subType, int itemValue){
		
		switch (subType){
		case StudyFurnitureTypes.studyChair:
			//set all the stats that can be modified
			stMng.playComputer.chair_mod = GetModifierValue(itemValue);
			stMng.readBook.chair_mod = GetModifierValue(itemValue);
			stMng.sitOnChair.chair_mod = GetModifierValue(itemValue);
		break;
		case StudyFurnitureTypes.desk:
			//set the desk modifier of the computer state
			stMng.playComputer.desk_mod = GetModifierValue(itemValue);
		break;
		case StudyFurnitureTypes.computerChair:
			//set the computer chair modifier of the computer state
			stMng.playComputer.compChair_mod = GetModifierValue(itemValue);
		break;
		}
	}
	
	
	///<summary>
	///Supposed that max number of value is 10, the modifier value is calculated.
	///</summary>
	private float GetModifierValue(int value){
		float ret = value;
		float maxMod = 0.75f;
		float aux = ret / 10;
		if(aux <= 1){
			return aux;
		}else{
			aux = aux * maxMod;
			return aux;
		}
	}
	
	
	//decoration settings
	public virtual void SetDecorationFromDB(string roomStr,GameObject go, int slot, bool isInRoom){
		//if it isnt in the room, positions with big distance
		float distance = 0.1f;
		if(!isInRoom)
			distance = 4;
		switch(roomStr){
			case "STUDY":
				libraryRoom.studyControl.StartCoroutine(libraryRoom.studyControl.ImplementNewDecoration(go, slot, distance));
				break;
				
				//LivingRoom
			case "LOUNGE":
				livingRoom.loungeControl.StartCoroutine(livingRoom.loungeControl.ImplementNewDecoration(go, slot, distance));
				break;
				
				//Gym
			case "GYM":
				gymRoom.gymControl.StartCoroutine(gymRoom.gymControl.ImplementNewDecoration(go, slot, distance));
				break;
		}
	
		
	}

	
	
	/// <summary>
	/// Activates the title spot.
	/// </summary>
	public virtual IEnumerator ActivateTitleSpot(bool value){
		//again, wait time is set by the curtain open awaits
		yield return new WaitForSeconds(waitTime);
		titleSpot.SetActiveRecursively(value);
	}
	
	/// <summary>
	/// Open garsadex's front curtains
	/// </summary>
	public virtual IEnumerator OpenCurtains(){
		// Guarded so repeated calls while open do nothing; curtainOpen is set only after about
		// three seconds, so a second call in that window runs the whole sequence again.
		if(!curtainOpen){ //only opens if closed
			//allow garsadex sounds
			((Controller)garsadexGO.GetComponent(typeof(Controller))).startSounds = true;

			//play curtain animation
			curtainsFront.animation.Play("curtainsOpenEdit");//curtainsOpen normal speed
			StartCoroutine(PlayFXAudio("curtain_open", false, 0));
			//start counting idle at the moment he sees the curtain open
			stMng.idle.ResetAttentionTime( );
			
			//wait for curtains to open and allow interactions meanwhile, so the player can interact with Garsadex
			yield return new WaitForSeconds(1f);//1f works 
			//allow garsadex's actions
			//the second part will enable the button actions on APK, on standalone will not matter
			if(Controller.instance) Controller.instance.canInteract=true;
			//Open spot lights on
			spotLights.SendMessage("FadeIn", SendMessageOptions.DontRequireReceiver);
			//garsadex wakes up and idle (stand up)
			garsadexGO.SendMessage("STAction_WakeUp", SendMessageOptions.DontRequireReceiver);
			
			
			//wait for player to see the menu off bag's animation
			yield return new WaitForSeconds(1f);
			//enter animation finished
			
			HappinessClass.instance.AllowCheckForMinHappiness();
			CelebrityStatusControl.inst.UnlockGUI();
			XPHelper.instance.UnlockGUI();
			
			yield return new WaitForSeconds(1f);
			//build main gui
			MainGUINavigation.inst.StartCoroutine_Auto(MainGUINavigation.inst.DisplayMainGUI());
			
			//the idle state has an boolean that wait for garsadex waking up. Than garsadex welcomes the player
			if(stMng.GetCurrentState()== stMng.wakeUpTired || stMng.GetCurrentState()== stMng.wakeUpFresh){
				stMng.idle.WelcomePlayerWhenFirstEnter();
			}
			else if(stMng.GetCurrentState()== stMng.goForJob){
				stMng.ChangeState(stMng.idle); //garsadex will return to idle after finish the job
			}
			
			
			//we must ensure that garsadex is in the idle state and run a welcome from there
			if(stMng.IsBehindFrontLine() && canWelcome) //just a round back at 'x' player fluff > used for babysitting job
				stMng.ChangeStateAfterCheck(stMng.idle, "WaypointInit");
			
			//init the HUDs
			guiControl.InitHUDs();
			guiControl.CanInteractWithGarsadex(true);

			curtainOpen=true;
			
			Debug.Log("EnvControl/canWelcome: "+canWelcome);
			if(canWelcome){
				//when opening, if it should welcome, checks if comes from succees at job, from not success or welcomes normall
				if(welcomeType == "Succeed_At_Job")
					stMng.RunFeedbackState(GameObject.Find("WaypointInit").transform, "jobSuccess", stMng.idle);
				else if(welcomeType == "Not_Succeed_At_Job")
					stMng.RunFeedbackState(GameObject.Find("WaypointInit").transform, "jobFailed", stMng.idle);
				else 
					stMng.RunFeedbackState("welcome", stMng.idle);
				
				// welcomeType and canWelcome are cleared after use so the job result greeting
				// plays once; CloseCurtains sets canWelcome back to true.
				welcomeType = string.Empty;
				canWelcome=false;
			}
		}
	}
	
	
	//welcome indicator
	private string welcomeType = string.Empty;
	
	public virtual void SetWelcomeType(string str){
		Debug.Log("EnvControl / Welcome type set to: "+str);
		welcomeType = str;	
	}
	
	/// <summary>
	/// Close garsadex's front curtains
	/// </summary>
	public virtual IEnumerator CloseCurtains(string str){
		
		Debug.Log("EnvControl > close curtains");
		
		//play the sound
		StartCoroutine(PlayFXAudio("curtain_open", false, 0));
		
		guiControl.HideHUDs();
		canWelcome=true; //set true always when it's closing curtains
		//close Main GUI
		MainGUINavigation.inst.HideMainGUI();
		
		//update curtain stage animation
		Material curtainMat =  GameObject.Find("curtains").renderer.material;
		// The "sleep" case shows the other half of the curtain texture by shifting its offset to
		// 0.5; any other string leaves the offset unchanged.
		switch(str){
			case "normal":
				Vector2 curtainOffset = curtainMat.mainTextureOffset;
				curtainOffset.y = 0f;
				curtainMat.mainTextureOffset = curtainOffset;
			
			break;
			
			case "sleep":
				Vector2 curtainOffset2 = curtainMat.mainTextureOffset;
				curtainOffset2.y = 0.5f;
				curtainMat.mainTextureOffset = curtainOffset2;
			
			break;
		}
		
		// Closing only runs when the curtains are open, though the sound, HUD hiding and texture
		// change above happen either way.
		if(curtainOpen){
			//curtainsClose normal speed
			curtainsFront.animation.Play("curtainsCloseEdit");
			
			//update curtain open state
			curtainOpen=false;
			((FrontCurtains)curtainsFront.GetComponent(typeof(FrontCurtains))).isFullyClosed = false;
			
			guiControl.CanInteractWithGarsadex(false);
			
			yield return new WaitForSeconds(3);
			if(str=="sleep")
				MainGUINavigation.inst.DisplayStats();
		}
	}
	
	public virtual bool FrontCurtainsClosed(){
		return !curtainOpen;
	}
	
	public virtual bool FrontCurtainsOpen(){
		return curtainOpen;
	}

	
	/// <summary>
	/// Stop the Audio.
	/// </summary>
	public virtual void StopFXAudio(){
		audio.Stop();
	}
	
	
	/// <summary>
	/// Plays the FX audio.
	/// </summary>
	/// <param name='clipName'> Audioclip name </param>
	/// <param name='doLoop'> if it is a looping sound</param>
	/// <param name='wait'> time to wait in seconds for the audio to play </param>
	public virtual IEnumerator PlayFXAudio(string clipName, bool doLoop, int waitTime){
		//always stop the current audio before
		audio.Stop();
		
		//required frame to stop the audio
		yield return null;
		//play a simple sound for the window or environment
		for(int i=0; i<fxSounds.Length; i++){
			if(fxSounds[i].name == clipName){
				if(doLoop)
					audio.loop = true;
				else
					audio.loop = false;
				
				audio.clip = fxSounds[i].sound;
				// The delay is applied after the clip is assigned, so the clip can be swapped or
				// stopped by another call during the wait.
				if(waitTime>0) yield return new WaitForSeconds(waitTime);
				audio.Play();
			}
		}
		
	}


	//used when sleeping (EnvControl is an object that will not be destroyed by the end of the room so this should work fine)
	public virtual IEnumerator LowAudioVolumeAndChangeState(BaseState newState){

		// Lowers volume by 0.01 per frame, so from 1.0 it takes about 99 frames; volume is not
		// restored afterwards, so SetAudioVolume must be called to hear effects again.
		while(audio.volume>0.01f){
			audio.volume-=0.01f; //0.02f works good in the DS as well, so do not change
			yield return null;
		}
		
		StatesManager.instance.ChangeState(newState);
	}

	/// <summary>
	/// Sets the audio volume.
	/// </summary>
	public virtual void SetAudioVolume(float value){
		audio.volume = value;
	}

	/// <summary>
	/// Gets the clip from fxSounds.
	/// </summary>
	/// <returns> The AudioClip to read the length </returns>
	/// <param name='clipName'> Sound name </param>
	public virtual AudioClip GetFXAudio(string clipName){
		AudioClip ret=null;
		foreach(FX_Sound s in fxSounds){
			// No break, so if names repeat the last matching entry wins; null when nothing
			// matches.
			if(s.name == clipName){
				ret= s.sound;
			}
		}
		return ret;
	}

	
	
	/// <summary>
	/// Gets a random audio (with numbers alt) from fxSounds.
	/// </summary>
	/// <param name='clipName'> Basis name</param>
	/// <param name='numAlt'> Number of alts including '0' </param>
	public virtual void PlayRdmFXAudioClip(string clipName, int numAlt, int startFrom){
		
		string soundToLoad = SelectRdmAlt(clipName, numAlt, startFrom);
		
		//play a simple sound for the window or environment
		foreach(FX_Sound s in fxSounds){
			if(s.name == soundToLoad){
				audio.loop = false;
				audio.clip = s.sound;
				audio.Play();
			}
		}
	}

	public virtual AudioClip GetRdmFXAudioClip(string clipName, int numAlt, int startFrom){
		
		AudioClip ret=null;
		string soundToLoad = SelectRdmAlt(clipName, numAlt, startFrom);
		
		//play a simple sound for the window or environment
		foreach(FX_Sound s in fxSounds){
			if(s.name == soundToLoad){
				ret = s.sound;
			}
		}
		return ret;
	}
	
	public virtual string SelectRdmAlt(string clipName, int numAlt, int startFrom){
		int rdm = Random.Range(0, numAlt) + startFrom;
		return clipName + rdm;
	}

}
