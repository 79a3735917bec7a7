/*
 * Draws an IMGUI interface for a virtual pet: a draggable stats window, need bars, an actions
 * window, a rooms window and an inventory grid. Start finds the StatesManager and Controller on
 * the garsadex object and the ActionsHandler on this object, then fills the action list with the
 * base actions. OnGUI runs each GUI pass and draws whichever panels the show flags and the
 * Controller's inventory flags select. Opening a panel sets control.canInteract to false, and
 * closing it sets it back to true. Update opens the curtains on a click while the pet sleeps.
 */
using UnityEngine;
using System.Collections;
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class GUIControl : MonoBehaviour {
	
	public GameObject garsadex;
	private StatesManager stMng;
	private Controller control;
	public EnvControl envControl;
	private ActionsHandler actionsHandler;
	
	public GUIStyle customBarLabel;
	
	private float percent;
	public Texture2D barFG;			//full bar
	public Texture2D barFGRed;
	public Texture2D barBG;			//empty bar
	public float barMaxWidth;
	/// <summary>
	/// Horizontal spacing in pixels between bars in the top bar row.
	/// </summary>
	private int barOffset=134;

	public Vector2 barPosition =new Vector2(0,-50);
	public Vector2 bottomButtonPos =new Vector2(0,0);
	public Vector2 scrollPosition = Vector2.zero;
	public bool showRooms =false;
	public bool showActions =false;
	public bool displayStatus=false;
	public bool verbose =false;
	
	private bool showWindow =false;
	/// <summary>
	/// Assigned back from GUI.Window on each pass, so a drag of the stats window keeps its new
	/// position.
	/// </summary>
	private Rect windowRect = new Rect(25,150,250,350);
	
	/// <summary>
	/// Holds ButtonAction objects for the actions window, replaced as a whole by BuildRoomAction.
	/// </summary>
	private UnityScript.Lang.Array actions =new UnityScript.Lang.Array();


	public virtual void Start () {
		percent =100;
		// Bar fill widths are scaled from the full bar texture's width, so barFG must be assigned
		// before Start runs.
		barMaxWidth = barFG.width;
		if(garsadex != null){
			stMng = garsadex.GetComponent(typeof(StatesManager)) as StatesManager;
			control = garsadex.GetComponent(typeof(Controller)) as Controller;	
		}else{
			Debug.Log("Garsadex not assigned");
		}
		actionsHandler=(ActionsHandler) GetComponent(typeof(ActionsHandler));
		// An empty room name matches no case, so only the four base actions are listed until a
		// room is chosen.
		BuildRoomAction("");
	}
	
	private bool EnvControlIsSet(){
		return envControl!=null;
	}
	
	public virtual void DisplayStatusMessage(){
		showWindow = GUI.Toggle(new Rect(10, 60, 120, 20), showWindow, "Garsadex stats");
		if(showWindow){
			// Window id 0 with DoJuneHUD as its body; the toggle above sits outside the window and
			// hides or shows it.
			windowRect = GUI.Window(0, windowRect, DoJuneHUD, "Watwick Stats");			
		}
	}	
	
	public virtual void DoJuneHUD(int windowID){
		var msg = "STATE: "+StatesManager.instance.currentState;
		msg += "\n"+"CURRENT LEVEL: "+ XPHelper.instance.GetCurrentLevel();
		msg += "\n"+"XP: "+ XPHelper.instance.GetCurrentXP();
		msg += "\n"+"HAPPINESS: "+ StatesManager.instance.GetCurrentHappiness();
		msg += "\n"+"TILT ANGLE:"+control.tiltAngle;
		msg += "\n"+"YAW ANGLE:"+control.yawAngle;
		msg += "\n"+"YAW TEMP:"+control.yawDisp;
		
		// The fixed 140 pixel height fits the seven text lines built above.
		GUI.Label(new Rect(15,25,200,140),msg);
		
		var bX=15f;
		var bY=150f;
		// Each need bar sits 20 pixels below the previous one, starting at y 150 inside the
		// window.
		DisplayHorizontalBar("Hunger",control.hunger, barBG, barFG,barFGRed, bX,bY);
		DisplayHorizontalBar("Sleep",control.sleep, barBG, barFG,barFGRed, bX,bY+20);
		DisplayHorizontalBar("Smart",control.smart, barBG, barFG,barFGRed, bX,bY+40);
		DisplayHorizontalBar("Fitness",control.fitness, barBG, barFG,barFGRed, bX,bY+60);
		DisplayHorizontalBar("Hygiene",control.hygiene, barBG, barFG,barFGRed, bX,bY+80);
		DisplayHorizontalBar("Entertainment",control.entertainment, barBG, barFG,barFGRed, bX,bY+100);
		DisplayHorizontalBar("Social",control.social, barBG, barFG,barFGRed, bX,bY+120);
		DisplayStartButton(bX,bY+150);
		if(GUI.Button(new Rect(bX, bY+170, 80, 20),"actions")){
			showActions=true;
			control.canInteract = false;
		}
		if(GUI.Button(new Rect(bX+80, bY+150, 80, 20),"rooms")){
			showRooms =true;
			control.canInteract=false;
		}
		if(GUI.Button(new Rect(bX+80, bY+170, 80, 20),"inventory")){
			XPHelper.instance.AddXPFirstTimeOnly("HasOpenInventory",10);
			control.showOutfitInventory=true;
			control.canInteract = false;	
		}
	
		// With no rectangle given, the whole window acts as the drag handle.
		GUI.DragWindow();
	}
	
	/// <summary>
	/// Positions arrive as objects and are unboxed to floats, so callers must pass boxed float
	/// values.
	/// </summary>
	private void DisplayStartButton(System.Object xpos,System.Object ypos){
		
		var startButtonLbl=string.Empty;
		if(!EnvControlIsSet())
			return;
		
		// The label shows "close" while the curtains are open and "start" otherwise, but either
		// click calls StartGame.
		if(envControl.curtainOpen){
			startButtonLbl="close";
		}else{
			startButtonLbl="start";
		}
		
		if(GUI.Button(new Rect(RuntimeServices.UnboxSingle(xpos), RuntimeServices.UnboxSingle(ypos), 80, 20),startButtonLbl)){
			envControl.StartGame();
		}
	
	}
	
	// The developer HUD, when displayStatus is set, and the actions, rooms and inventory windows it opens.
	public virtual void OnGUI () {
		if(displayStatus)
			DisplayStatusMessage();
		if(showActions)
			DisplayActionsWindow(400, 200);
		if(showRooms)
			DisplayRoomsWindow(400, 200);
		// The food inventory takes priority, so outfits are drawn only while the food flag is off.
		if(control.showFoodInventory)
			DisplayInventory(control.foodInventory, 100, 150, "Food");
		else if(control.showOutfitInventory)
			DisplayInventory(new UnityScript.Lang.Array(control.outfitInventory), 100, 150, "Outfits");
	}

	public virtual void Update () {
		// A left click counts only if the environment and state manager exist, the curtains are
		// closed and the current state is the sleep state.
		if(Input.GetMouseButtonDown( 0 ) && EnvControlIsSet() && stMng != null && !envControl.curtainOpen && stMng.GetCurrentState()==stMng.sleep){
			
			 // Input y runs up from the bottom, so Screen.height minus it measures from the top;
			 // with a height of 1000, downArea is 850 and a click 100 pixels above the bottom
			 // gives 900, inside the ignored bottom 15 percent.
			 var downArea = Screen.height - Screen.height*0.15f;
			 if(!(Screen.height - Input.mousePosition.y >= downArea)){
			 	envControl.StartCoroutine_Auto(envControl.OpenCurtains()); 	
			 }
		 
		}

	}
		
	/// <summary>
	/// Plays the named clip on this object's legacy Animation component.
	/// </summary>
	public virtual void InitHUDs(){
		animation.Play("topBar_in");
	}


	public virtual void HideHUDs(){
		animation.Play("topBar_out");
	}
	
	private void DisplayTopBar(){
		DisplayHorizontalBar("Hunger",control.hunger, barBG, barFG,barFGRed, barPosition.x+barOffset*0,barPosition.y);
		DisplayHorizontalBar("Sleep",control.sleep, barBG, barFG,barFGRed, barPosition.x+barOffset*1,barPosition.y);
		DisplayHorizontalBar("Smart",control.smart, barBG, barFG,barFGRed, barPosition.x+barOffset*2,barPosition.y);
		DisplayHorizontalBar("Fitness",control.fitness, barBG, barFG,barFGRed, barPosition.x+barOffset*3,barPosition.y);
		DisplayHorizontalBar("Hygiene",control.hygiene, barBG, barFG,barFGRed, barPosition.x+barOffset*4,barPosition.y);
		DisplayHorizontalBar("Entertainment",control.entertainment, barBG, barFG,barFGRed, barPosition.x+barOffset*5,barPosition.y);
		DisplayHorizontalBar("Social",control.social, barBG, barFG,barFGRed, barPosition.x+barOffset*5,barPosition.y+25);
	}
	
	private void DisplayRoomsWindow(float w,float h){
		if(!EnvControlIsSet())
			return;

		// The group is centered on screen, so the button rectangles below are relative to its top
		// left corner.
		GUI.BeginGroup(new Rect((Screen.width * 0.5f) - (w/2), (Screen.height * 0.5f) - (h/2), w, h));
		GUI.Box(new Rect(0,0, w,h),"Rooms");	
		if(GUI.Button(new Rect(50,25,100,100),"LIVING")){
			BuildRoomAction("LIVING");
			// The number passed with each room differs per room: living 1, gym 2, library 3.
			envControl.StartCoroutine_Auto(envControl.ChangeRoom(envControl.livingRoom, 1));
			control.canInteract = true;
			showRooms =false;
			
		}
		
		if(GUI.Button(new Rect(150,25,100,100),"LIBRARY")){
			BuildRoomAction("LIBRARY");
			envControl.StartCoroutine_Auto(envControl.ChangeRoom(envControl.libraryRoom, 3));
			control.canInteract = true;
			showRooms =false;
		}
		if(GUI.Button(new Rect(250,25,100,100),"GYM")){
			BuildRoomAction("GYM");
			envControl.StartCoroutine_Auto(envControl.ChangeRoom(envControl.gymRoom, 2));
			control.canInteract = true;
			showRooms =false;
		}
		
		if(GUI.Button(new Rect(150,150,100,25),"CLOSE")){
			showRooms=false;
			control.canInteract = true;
		}
			
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Every room gets the same four base actions first; the room name then adds its own, so the
	/// living room ends with seven and the gym with six.
	/// </summary>
	public virtual void BuildRoomAction(string room){
		actions.Clear();
		// Only the eat action receives this component; the others receive the ActionsHandler.
		actions.Push(new BAction_Eat(this, 0));
		actions.Push(new BAction_Sleep(actionsHandler, 0));
		actions.Push(new BAction_Dance(actionsHandler, 0));
		actions.Push(new BAction_Shower(actionsHandler, 0));
				
				
		switch(room){
			case "LIVING":
				actions.Push(new BAction_TV(actionsHandler, 0));
				actions.Push(new BAction_SitOnCouch(actionsHandler, 0));
				actions.Push(new BAction_PlayConsole(actionsHandler, 0));
			break;
			case "LIBRARY":
				actions.Push(new BAction_PlayComputer(actionsHandler, 0));
				actions.Push(new BAction_SitOnChair(actionsHandler, 0));
				actions.Push(new BAction_ReadBook(actionsHandler, 0));
			break;
			case "GYM":
				actions.Push(new BAction_JumpRope(actionsHandler, 0));
				actions.Push(new BAction_Run(actionsHandler, 0));
			break;
		}
	}
	
	public virtual void OpenFoodInventory(){
		control.showFoodInventory=true;
		showActions=false;
	}
	
	/// <summary>
	/// Only hides the actions window and restores interaction; it changes no inventory flag.
	/// </summary>
	public virtual void CloseFoodInventory(){
		showActions=false;
		control.canInteract = true;
	}
	
	public virtual void CanInteractWithGarsadex(bool value){
		control.canInteract = value;
	}
	public virtual void DisplayActionsWindow(float w,float h){
		if(!EnvControlIsSet())
			return;
		GUI.BeginGroup(new Rect((Screen.width * 0.5f) - (w/2), (Screen.height * 0.5f) - (h/2), w, h));
		GUI.Box(new Rect(0,0, w,h),"Actions");
		
		var count=0;
		// Two rows of four give eight slots, so any action past the eighth is not drawn.
		for(var i=0;i<2;i++) {
			for(var j=0;j<4;j++) {
				if(count < actions.length){
					ButtonAction elem = actions[count] as ButtonAction;
					// A click runs the action only when the front curtains are open; otherwise the
					// click is ignored.
					if(GUI.Button(new Rect(100*j, 25+(50*i), 100, 50),elem.name) && envControl.FrontCurtainsOpen())
						elem.DoAction();
				}
				count++;
			}
		}
		
		
		if(GUI.Button(new Rect(150,150,100,25),"CLOSE")){
			CloseFoodInventory();
		}	
		GUI.EndGroup();
	}
		
	private void DisplayHorizontalBar(string lbl, float percent, Texture2D bg,Texture2D fg, Texture2D fg2,float posX,float posY) {
		var fgcp = fg;
		// Bars under 20 percent use the red foreground texture.
		if(!(percent >=20)){
			fgcp = fg2;
		}
		var texSize=0.85f;
		// The fill width scales with percent: with barMaxWidth 200 and percent 50, 0.5 times 170
		// gives 85 pixels.
		var lblwidth = percent / 100 * (barMaxWidth * texSize); 
		GUI.BeginGroup(new Rect(posX, posY, bg.width*texSize, bg.height*texSize));
		GUI.DrawTexture(new Rect(0, 0, bg.width*texSize, bg.height*texSize), bg);
		// This inner group clips the foreground texture to the fill width, which is how the bar
		// appears partly filled.
		GUI.BeginGroup(new Rect(2, 2,lblwidth ,fgcp.height)); 
		GUI.DrawTexture(new Rect(0, 0, fg.width*texSize, fgcp.height*texSize), fgcp);   
		GUI.EndGroup(); 
		GUI.EndGroup();
		
		// Rounds up to two decimals, so 45.123 becomes 4512.3, then 4513, then 45.13.
		var rounded = Mathf.Ceil( percent * 100 ) / 100;
		var label = lbl+": "+rounded.ToString();
		
		GUI.Label(new Rect(posX+8, posY+3, 150, 25),label,customBarLabel);
	}
	
	private void DisplayBottonButtons(){
		// bottomButtonPos.y is measured up from the screen bottom.
		if(GUI.Button(new Rect(bottomButtonPos.x, Screen.height-bottomButtonPos.y, 100, 50),"ACTIONS")){
			showActions=true;
			control.canInteract = false;
		}
		if(GUI.Button(new Rect(bottomButtonPos.x+100, Screen.height-bottomButtonPos.y, 100, 50),"ROOMS")){
			showRooms =true;
			control.canInteract=false;
		}
		if(GUI.Button(new Rect(Screen.width-100, Screen.height-bottomButtonPos.y, 100, 50),"INVENTORY")){
			XPHelper.instance.AddXPFirstTimeOnly("HasOpenInventory",10);
			control.showOutfitInventory=true;
			control.canInteract = false;	
		}
	}
	
	/// <summary>
	/// It contains no yield, so a call draws the panel at once, and OnGUI discards the returned
	/// empty enumerator.
	/// </summary>
	private IEnumerator DisplayInventory(UnityScript.Lang.Array invArray, float bw, float bh,string label) {
		GUI.BeginGroup(new Rect((Screen.width * 0.5f)-300, (Screen.height * 0.5f)-200, 600, 400));
		GUI.Box(new Rect(0,0, 600,400),label);
		// The division is integer, so Ceil has no effect and the odd check adds the extra column:
		// 5 items give 2, then 3 columns.
		var wid=(int)Mathf.Ceil(invArray.length/2);
		if(invArray.length%2==1){
			wid++;
		}
		
		scrollPosition = GUI.BeginScrollView(new Rect(10, 20, 580, 320), scrollPosition, new Rect(0, 0, bw*wid, bh*2),false,false);
		var count=0;

		for(var i=0;i<2;i++) {
			for(var j=0;j<wid;j++) {
				// count is the one based slot number, walking row 0 and then row 1 across wid
				// columns.
				count++;				
				
				if(count-1 < invArray.length){
					InventoryItem elem = invArray[count-1] as InventoryItem;
					if(GUI.Button(new Rect(bw*j, bh*i, bw, bh),"ID: "+elem.id+"\nTYPE: "+elem.type+"\nNAME: "+elem.name+"\nVALUE: "+elem.value+"\nNUM: "+elem.num)){
						InventoryItem el = invArray[count-1] as InventoryItem;
						if(el.isConsumable){
							// A consumable loses one unit per click and is removed when it reaches
							// zero, which shifts later items down one slot.
							el.num--;
							if(el.num==0){
								invArray.RemoveAt(count-1);
							}
						}
						// The scroll view jumps back to the start after every item click.
						scrollPosition = Vector2.zero;
					}
				}
				
			}
		}
		GUI.EndScrollView();
		// Closing clears both inventory flags, so neither inventory reopens until one is set
		// again.
		if(GUI.Button(new Rect(250,350,100,40),"CLOSE")){
			control.showFoodInventory=false;
			control.showOutfitInventory=false;
			scrollPosition = Vector2.zero;
			control.canInteract = true;
		}
		GUI.EndGroup();
		
		return UnityRuntimeServices.EmptyEnumerator;
	}
	
	public virtual void Main () {}
}

[System.Serializable]
public class InventoryItem {
	public int id;
	public string type;
	public string name;
	public int value;
	/// <summary>
	/// Quantity shown in the inventory grid; for consumables it drops by one per click.
	/// </summary>
	public int num;
	public bool isConsumable;
}
