using UnityEngine;
using System.Collections;

/// <summary>
/// Model is used to control the main agent's behaviour. Interaction is not doing manually in the code but trough the GUI
/// </summary>
[System.Serializable]
public class Model : MonoBehaviour 
{
	
	
	#region ...GUI Variables...
	
	public float sliderValue = 1.0f;
	
	public Texture backTexture;
	public GUIStyle customButtom;
	
	public GUIStyle customBarLabel;
	
	/// <summary>
	/// Items held in the inventory
	/// </summary>
	ArrayList items;
	/// <summary>
	/// Boolean that controls if the inventory is to be shown
	/// </summary>
	bool showInventory;
	
	
	/// <summary>
	/// Percent bar indicating level of the parameter
	/// Used to paint the foregroung texture in the GUI
	/// </summary>
	float percent;
	public Texture2D barFG;
	public Texture2D barFGRed;
	public Texture2D barBG;
	
	/// <summary>
	/// The bar max width.
	/// </summary>
	public float barMaxWidth;
	
	#endregion
	
	
	#region Model Class Attributes
	

	
	/// <summary>
	/// Current state of the agent. Initial state is set to ``idling´´
	/// </summary>
	[System.NonSerialized]
	static public State currentState;
	
	/// <summary>
	/// Localize event to monitor the happiness level
	/// </summary>
	public int happiness;
	
	/// <summary>
	/// Localize event to monitor the hunger level
	/// </summary>
	public int hunger; 
	
	/// <summary>
	/// Localize event to monitor the sleep level
	/// </summary>
	public int sleep;
	
	/// <summary>
	/// Localize event to monitor the health level
	/// </summary>
	public int health;
	
	/// <summary>
	/// Localize event to monitor the smart level
	/// </summary>
	public int smart;
	
	/// <summary>
	/// Localize event to monitor the fit level
	/// </summary>
	public int fit;
	
	/// <summary>
	/// Localize event to monitor the hygiene level
	/// </summary>
	public int hygiene;
	
	/// <summary>
	/// Localize event to monitor the entertainment level
	/// </summary>
	public int entertainment;
	
	/// <summary>
	/// Time "tick" that triggers the processing of the current state.
	/// This can be tweaked in the inspector in the unity player
	/// </summary>
	public float timerTick;
	
	/// <summary>
	/// Timer lapse to be used in the update of the main process counters for the state and parameters.
	/// </summary>
	public float timerLapse;
	
	
	/// <summary>
	/// Used to prompt the warwik info
	/// </summary>
	public string statusMessage;
	
	
	/// <summary>
	/// The available quantity for the food stuff selected
	/// </summary>
	public float availableFood;
	
	System.DateTime currentTime;
	
	/// <summary>
	/// Messages shown randomly while the agent is idling
	/// </summary>
	ArrayList idleMessages;
	bool runStates;
	
	//DEBUG ONLY
	int barOffset=158;
	
	#endregion
	
	
	WRoom currentRoom;
	bool displayAction;
	public Model()	{
		idleMessages = new ArrayList();
		idleMessages.AddRange (new string[] {"idle 1", "idle 2", "idle 3","idle 4"});
		
		runStates = true;
		
		currentRoom = WRoom.living;
	}
	
	
	// Use this for initialization
	public virtual void  Start ()
	{
		#region ...Warwik initial values...
		
		health =100;
		hunger = 50;
		sleep = 50;
		happiness = 100;
		smart = 50;
		fit =50;
		hygiene = 50;
		entertainment = 50;
		
		#endregion
		
		System.DateTime initial = new System.DateTime(2012,3,12);
		currentTime = System.DateTime.Now;
		System.TimeSpan diff =  currentTime.Subtract(initial); 
		
		Debug.Log ("Time spam since last play: "+"Days: "+diff.Days + "/Hours: "+ diff.Hours+"/Minutes: "+diff.Minutes);
	
		
		#region ...Localization variables...
		//Localizing idling state
		currentState = State.Idling;
		
		//statusMessage
		statusMessage = string.Empty;
		
		items = new ArrayList();
		
		
		// Each id is also the Resources path of that item's button texture in DisplayInventory.
		items.Add(new MInventoryItem("item1",2,20));
		items.Add(new MInventoryItem("item2",2,50));
		items.Add(new MInventoryItem("item3",2,50));
		items.Add(new MInventoryItem("item5",2,50));
		
		percent = 100;
		// This overwrites any barMaxWidth set in the Inspector, so every bar scales against
		// barFG's width.
		barMaxWidth = barFG.width;
		#endregion
		
	
	}
	
	
	
	/// <summary>
	/// The 'Update' message
 	/// 
	/// IMPORTANT: Inside this module the logic of the decaying parameters is implemented
	/// </summary>
	public virtual void  Update ()
	{
		                    
		if (Input.GetKeyDown (KeyCode.I))
			if (!showInventory)
				showInventory = true;
			else
				showInventory = false;
		
		
		//Main logic of the statue is to be monitored every time tick period
		if (Time.time > timerTick) {
			ExecuteCurrentState();
			
			// At most one state step runs per frame. timerTick starts at its Inspector value and
			// moves on by timerLapse; with timerLapse at zero or below, the step runs every frame.
			timerTick += timerLapse;
			
		}			
	
	}
	
	public virtual void  ExecuteCurrentState ()
	{
		// Reading and Dummy change nothing, so the needs stay frozen during the 2 s pauses spent
		// in Dummy.
		switch (currentState) {
			
		case State.Idling :
			ExecuteIdle();
			break;
			
		case State.Sleeping :
			ExecuteSleep();
			break;
			
			
		case State.Eating :
			ExecuteEat();
			break;	
			
			
		case State.TakingShower :
			ExecuteTakeShower();
			break;
			
		case State.Reading :
			break;
		case State.Dummy:
			break;
			
		}
	}
	
	/// <summary>
	/// Executes the idle. 
	/// 
	/// IMPORTANT: This functions also manage when agent get tired, get hungry or get dirty.
	/// </summary>
	private void  ExecuteIdle ()
	{
						
		//Randomly get a message of the master
        float rand = Random.Range(0, idleMessages.Count);
		
        SetStatusMessage(idleMessages[((int)rand)].ToString());
        
        // Call order sets message priority: the tired warning replaces the hungry one, which
        // replaces the idle line. The int casts make each call take a whole point, so 50 - 0.02 =
        // 49.98 becomes 49.
        DoConsumeEnergyFromFood (0.02f);
        DoGetTired (0.001f);
		DoGetDirty (0.5f);
		
		
	}
	
	
	/// <summary>
	/// Executes the sleep.
	/// </summary>
	private void  ExecuteSleep ()
	{
		
		
		// This runs every tick while Sleeping, so hunger and hygiene keep dropping while sleep
		// rises by 5.
		DoConsumeEnergyFromFood (0.02f);
		
		//Do recover energies takes some time as coroutine
		StartCoroutine(DoRecoverEnergies (5.0f));
		
		
		DoGetDirty (0.5f);
	}
	
	
	
	
	
	/// <summary>
	/// Executes the eat.
	/// </summary>
	private void  ExecuteEat ()
	{
		DoConsumeEnergyFromFood (0.02f);
        DoGetTired (0.001f);
		
		// DoEat runs straight through to its first yield, so the bite lands in this tick after the
		// point lost above: net +9 hunger.
		StartCoroutine(DoEat ());
		
		DoGetDirty (0.5f);
		
	}
	
	/// <summary>
	/// Executes the take shower. 
	/// </summary>
	
	private void  ExecuteTakeShower ()
	{
		SetStatusMessage("I'm singing in the raiiiin...");
		
		//Do get clean takes some time as coroutine
		StartCoroutine(DoGetClean ());
	}
	/// <summary>
	/// Does the consume energy from food.
	/// </summary>
	/// <param name='loss'>
	/// Loss.
	/// </param>
	private void  DoConsumeEnergyFromFood (float loss)
	{
		//hunger
		if (hunger > 0)
			hunger = (int)(hunger - loss);
		
		
		if (hunger < 50) SetStatusMessage("Feeling a little hungry. Is there anything to eat?");
		
		
		hunger = Mathf.Clamp(hunger,0,100);
		
	}
	/// <summary>
	/// Does the get tired.
	/// </summary>
	/// <param name='loss'>
	/// Loss.
	/// </param>
	private void  DoGetTired (float loss)
	{
		//sleep
		if (sleep > 0) 	sleep = (int)(sleep - loss);
		
		if (sleep < 20) SetStatusMessage("Feeling tired now, I think I need to sleep now");
		
		sleep = Mathf.Clamp(sleep,0,100);
	
	}
	
	
	/// <summary>
	/// Does the get dirty.
	/// </summary>
	/// <param name='loss'>
	/// Loss.
	/// </param>
	private void  DoGetDirty (float loss)
	{
		//hygiene
		hygiene = (int)(hygiene - loss);
		hygiene = Mathf.Clamp(hygiene,0,100);
		
	}
	
	/// <summary>
	/// Does the get clean.
	/// </summary>
	//Do Get Clean Coroutine call
	IEnumerator  DoGetClean ()
	{
		
		//Temporal conditional, each seconds is associated to take a shower
		hygiene += 20; 
			
		hygiene = Mathf.Clamp(hygiene,0,100);
			
		// At +20 per tick with the clamp, hygiene 50 goes 70, 90, 100, and only on reaching 100
		// does the shower end.
		if (hygiene == 100)	{
				
			SetStatusMessage("Feeling fresh and clean now!!");
				
			StartCoroutine(ChangeState (State.Dummy));
			
			yield return new WaitForSeconds(2);
				
			// Entering Idling runs ExecuteIdle at once, so after the pause the closing line is
			// replaced by an idle message.
			StartCoroutine(ChangeState (State.Idling));
		}
		
	}
	
	/// <summary>
	/// Does the recover energies.
	/// </summary>
	/// <param name='gain'>
	/// Gain.
	/// </param>
	IEnumerator  DoRecoverEnergies (float gain)
	{
		
		SetStatusMessage("ZZZZZZZZZZZZZZZZ");	
			
		// Nothing clamps sleep here, so 98 + 5 gives 103. The wake-up branch runs on the tick
		// after sleep reaches 100.
		if (sleep < 100)
			sleep = (int)(sleep + gain);
		else {
			SetStatusMessage("Ahhhh, what a nice nap!! Feeling completely fresh again!");
			
			StartCoroutine(ChangeState (State.Dummy));
			
			yield return new WaitForSeconds(2);
				
			StartCoroutine(ChangeState (State.Idling));
		}
	}
	
	
	/// <summary>
	/// Does the eat.
	/// </summary>
	IEnumerator  DoEat ()
	{
		// Each tick eats 10 from availableFood. A value of 20 gives two bites (20, 10, 0) and 50
		// gives five. The next tick finds 1 or less and ends the meal if hunger is under 100.
		if (availableFood > 1) {
			hunger += 10;
			availableFood-=10;
			SetStatusMessage("Nice food!!");
					
					
			// Landing exactly on 100 does not end the meal; only passing it does, and hunger is
			// then capped back to 100.
			if (hunger >100){
				hunger = 100;
				SetStatusMessage("That was simply delicious!! I am completely full now");
					
				StartCoroutine(ChangeState (State.Dummy));
				yield return new WaitForSeconds(2);
				StartCoroutine( ChangeState (State.Idling));
					
			}
		} else {
			if (hunger<100) {
				SetStatusMessage("Oops! Food is over and I'm still hungry... Do you have anything else?\t");
					
				StartCoroutine(ChangeState (State.Dummy));
				yield return new WaitForSeconds(2);
				StartCoroutine(ChangeState (State.Idling));
			
			} 
		} 
	}
	
	
	/// <summary>
	/// Does the go for a shower.
	/// </summary>
	IEnumerator  DoGoForAShower () 
	{
		SetStatusMessage("Yeah, I really need to take a shower");
					
		// The agent waits 2 s in Dummy, then ChangeState runs the first shower step at once.
		StartCoroutine(ChangeState (State.Dummy));
		yield return new WaitForSeconds(2);
		StartCoroutine(ChangeState (State.TakingShower));
		
	}
	
	IEnumerator  DoWakeUp () 
	{
		// The SLEEP button toggles: while sleeping it returns to Idling after a 2 s pause,
		// otherwise it starts sleep.
		if (currentState == State.Sleeping) {
			SetStatusMessage("Wake up???, Feeling still tired...");
					
			StartCoroutine(ChangeState (State.Dummy));
					
			yield return new WaitForSeconds(2);
					
			StartCoroutine(ChangeState (State.Idling));
		}
		else 
			StartCoroutine (ChangeState (State.Sleeping));
		
		
	}
	
	/// <summary>
	/// This sets the state and runs it at once, so a new state takes its first step now, not at the
	/// next tick. It never yields, so StartCoroutine finishes it within the call.
	/// </summary>
	IEnumerator   ChangeState (State newState)
	{
		currentState = newState;
		ExecuteCurrentState();
		yield break;
	}
	
	#region GUI management
	
	public virtual void  OnGUI ()
	{
		
		//Draw status message Warwik is saying
		GUI.Label(new Rect(25,100,200,200),statusMessage);
		
		//Draw bars
		DisplayHorizontalBar("Health",health,barBG, barFG, barFGRed, 10,10);
		// Bars sit barOffset = 158 px apart, at x = 10, 168, 326, 484, 642 and 800.
		DisplayHorizontalBar("Food",hunger,barBG, barFG, barFGRed, 10+barOffset*1,10);
		DisplayHorizontalBar("Sleep",sleep	,barBG, barFG, barFGRed,10+barOffset*2,10);
		DisplayHorizontalBar("Hapiness",happiness,barBG, barFG, barFGRed,10+barOffset*3,10);
		DisplayHorizontalBar("Hygiene",hygiene,barBG, barFG, barFGRed, 10+barOffset*4,10);
		DisplayHorizontalBar("Entertainment",entertainment,barBG, barFG, barFGRed, 10+barOffset*5,10);

		//Draw buttoms (icons) for eating, taking a shower, reading and exercising
		if (GUI.Button (new Rect (0,Screen.height-50,100,50),"EAT"))
			showInventory = true;
		
		if (GUI.Button (new Rect (100,Screen.height-50,100,50),"TAKE\nSHOWER"))
			StartCoroutine(DoGoForAShower ());
		
		if (GUI.Button (new Rect (200,Screen.height-50,100,50),"READ"))
			{}
		
		if (GUI.Button (new Rect (300,Screen.height-50,100,50),"EXERCISE"))
			{}
		
		if (GUI.Button (new Rect (400,Screen.height-50,100,50),"SLEEP"))
			StartCoroutine(DoWakeUp ());
		
		//if inventory requires to be open
		if (showInventory) DisplayInventory();
			
		
	}
	
	
	/// <summary>
	/// Sets the status message.
	/// </summary>
	/// <param name='str'>
	/// String.
	/// </param>
	public virtual void  SetStatusMessage (string str)
	{
		statusMessage = "\n" + "GARSADEX SAYS: " + str;
	}
	
	
	/// <summary>
	/// Displaies the horizontal bar.
	/// </summary>
	/// <param name='lbl'>
	/// Lbl.
	/// </param>
	/// <param name='percent'>
	/// Percent.
	/// </param>
	/// <param name='bg'>
	/// Background texture.
	/// </param>
	/// <param name='fg'>
	/// Foreground texture.
	/// </param>
	/// <param name='fg2'>
	/// Foreground texture if parameters is under 20.
	/// </param>
	/// <param name='posX'>
	/// Position x.
	/// </param>
	/// <param name='posY'>
	/// Position y.
	/// </param>
	void DisplayHorizontalBar(string lbl,float percent, Texture2D bg,Texture2D fg, Texture2D fg2, float posX, float posY)
	  {
	     //start of bar group:
		 Texture2D fgTemp = fg;
		 if (percent < 20)
		   fgTemp = fg2;
		 
	     GUI.BeginGroup (new Rect (posX, posY, bg.width , bg.height));
	        
	     GUI.DrawTexture (new Rect (0, 0, bg.width, bg.height), bg);
	            
	     // The inner group starts 2 px in and its width scales with percent, clipping the
	     // full-width foreground: 50 with barMaxWidth 200 shows 100 px.
	     GUI.BeginGroup (new Rect (2, 2, percent/100 * barMaxWidth, fgTemp.height));
	            
	     GUI.DrawTexture (new Rect (0, 0, fg.width, fgTemp.height), fgTemp);
	            
	     GUI.EndGroup ();
	     GUI.EndGroup ();
		 
		 
		 GUI.Label (new Rect(posX+8,posY+3,100,25),lbl,customBarLabel);
		 
}


		
		void  closeInventory ()
		{
	        showInventory = false;
	    }
	
	

	
	void  DisplayInventory ()
	{
		
		
		// A 500 × 300 backdrop centred on screen.
		GUI.DrawTexture(new Rect(Screen.width * 0.5f - 250 , Screen.height * 0.5f - 150 , 500, 300),backTexture);
	    
	    
	    
	    GUILayout.BeginArea( new Rect(0,0,Screen.width,Screen.height) );
	        GUILayout.BeginVertical( );
	            GUILayout.FlexibleSpace( );

				// The grid is fixed at 3 rows of 5, which is 15 buttons. count walks items in row
				// order, and slots past the end show ButtonTex.
				int count = 0;
				string tmpId = string.Empty;
				for(int j=0; j < 3; j++)
	            {
	                GUILayout.BeginHorizontal( ); 
	                    GUILayout.FlexibleSpace( );
							for(int i=0; i < 5;i++){
							
								if (count < items.Count) {	
										MInventoryItem itemTmp = (MInventoryItem)items[count];
										tmpId = itemTmp.id;
								} else
	                                   tmpId = "ButtonTex";
								
								count ++;
								
								if (GUILayout.Button((Texture)Resources.Load(tmpId),customButtom,GUILayout.Width(60),GUILayout.Height(60))){
	                            	
									// count was already advanced, so count - 1 is this slot's
									// index.
									if (count-1 < items.Count)
										{
											//consume the item
											MInventoryItem auxItem = (MInventoryItem)items[count-1];
											// The last unit removes the entry, but auxItem still
											// holds it, so its value is read below.
											if (auxItem.num > 1)
												auxItem.num = auxItem.num -1;
											else
											{	items.RemoveAt(count-1);
												Debug.Log("no more items of this type in your inventory");
											}
											// This replaces any food left over from an earlier
											// pick rather than adding to it.
											availableFood = auxItem.value;
											
											//Change the state of the agent to eatting			
											StartCoroutine(ChangeState(State.Eating));
										}
										else
											Debug.Log("Nothing in the inventory");
									closeInventory();
							}
								
								
							}
	                    GUILayout.FlexibleSpace( );
	                GUILayout.EndHorizontal( );
	            } 
	            GUILayout.FlexibleSpace( );
	        GUILayout.EndVertical( );
	    GUILayout.EndArea( );
		

		
    }

	#endregion
	
	
	public virtual void  Main ()
	{
	}
}
