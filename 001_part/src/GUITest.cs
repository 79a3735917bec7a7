using UnityEngine;

[System.Serializable]
public class GUITest : MonoBehaviour {
	public float sliderValue = 1.0f;
    public  Texture backTexture;
    
    public GUIStyle customButtom;
 
    private UnityScript.Lang.Array items;
    
    
    private bool showInventory;
 
    // Use this for initialization
	public virtual void Start (){
		items = new UnityScript.Lang.Array();
		items.Add(new Item("item1", 1));
		items.Add(new Item("item2", 2));
		items.Add(new Item("item3", 3));

		percent = 100;
		// barFG must be assigned before Start runs, because its width becomes the width of a full
		// bar.
		barMaxWidth = barFG.width;
	}

	// health bar
	private float percent;
	public Texture2D barFG;
	public Texture2D barBG;
	public float barMaxWidth;

	// Update is called once per frame
	public virtual void Update (){
		if ( Input.GetKeyDown( KeyCode.I ) )
			if ( showInventory == false )
				showInventory = true;
			else 
				showInventory = false;

			// This check is not inside the key check, so percent drops by 0.01 every frame until
			// it is no longer above zero.
			if (percent > 0)
				percent = percent - 0.01f;	
	}
	 
	 
	 // health bar
	public virtual void OnGUI () {
		displayHorizontalBar(percent, barBG, barFG, 20, 10);
		if (showInventory == true)
			displayInventory();
	}
	private void displayHorizontalBar (float percent, Texture2D bg, Texture2D fg, float posX, float posY){
		// For example, percent 50 with barMaxWidth 200 gives a width of 100.
		float barWidth = ((percent)/100)*barMaxWidth;

		GUI.BeginGroup ( new Rect( posX, posY, bg.width, bg.height ) );
		GUI.DrawTexture( new Rect( 0, 0, bg.width, bg.height ), bg);
 
		// This inner group is only barWidth wide, so it clips the full-size foreground drawn below
		// to show just the filled part. The group sits 5 and 6 pixels inside the background.
		GUI.BeginGroup( new Rect( 5, 6, barWidth, fg.height) );
		GUI.DrawTexture( new Rect(0, 0, fg.width, fg.height), fg );
		
		GUI.EndGroup ();
		GUI.EndGroup ();
    }
	
	
	private void displayInventory () {
		// background
		GUI.DrawTexture ( new Rect(Screen.width*0.5f - 250, Screen.height*0.5f - 150, 500, 300), backTexture );
		
        GUILayout.BeginArea ( new Rect(0, 0, Screen.width, Screen.height) );
        GUILayout.BeginVertical ();
 
        GUILayout.FlexibleSpace ();
       
        int itemsID = 0;
        string tex = string.Empty;
       
        // INVENTORY GRID, R: 3, C: 5, to remove/add tiles just change these numbers
        for (int row = 0; row < 3; row++){
            GUILayout.BeginHorizontal ();
            GUILayout.FlexibleSpace ();
            
            for (int column = 0; column < 5; column++){  
				// itemsID counts tiles across rows. Tiles past the end of the list load the
				// "ButtonTex" resource, and filled tiles load the resource named by the item's id.
				if (itemsID < items.length){
					Item item = items[itemsID] as Item ; 
					tex = item.id;
				}
				else
                    tex = "ButtonTex";
                itemsID++;
           
                if (GUILayout.Button (Resources.Load (tex) as Texture, customButtom, GUILayout.Width (60), GUILayout.Height (60))){          
                    // itemsID has already been incremented, so itemsID - 1 is this tile's index.
                    // For example, the third tile of the first row gives 3 - 1 = 2.
                    if( ( itemsID - 1 ) < items.length )  {
						Item clickedItem = items[itemsID - 1] as Item; 
						if (clickedItem.num > 1 ) {
							clickedItem.num = clickedItem.num - 1;
 							Debug.Log ( "now you have  " + clickedItem.num + " of this item" );
						}
						else {
                    		items.RemoveAt( itemsID - 1 );
                   	 		Debug.Log ( "no more items of this type in your inventory");
                		}
                    }
                    else
                        Debug.Log ( "Nothing in the inventory");
                }
            }
           
            GUILayout.FlexibleSpace ();
            GUILayout.EndHorizontal ();
        }
       
        GUILayout.FlexibleSpace ();
       
        GUILayout.EndVertical ();
        GUILayout.EndArea ();
	}
}
