using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;
using System.Collections.Generic;
using UnityScript.Lang;

[System.Serializable]
public class InventoryControl : MonoBehaviour
{	
	// globals statics are bad don't do it please
	public static InventoryControl inst;
	
	public GameObject thisGUI;
	private LerpObjectPos lerper;
	
	public GameObject inventoryScreen;
	private LerpObjectPos inventoryScreenLerper;
	
	public GameObject inventoryCategories;
	private LerpObjectPos inventoryCategoriesLerper;	
	
	public ScrollGUIElements itemScroller; // the main scroller for displaying items
	public GameObject scrollItem;  // the button prefab to insert get, whatever
	public Texture2D defaultItemTexture; //temp value
	public Renderer noItemDisplay; // We'll load the No Items text here
	
	public Renderer loadingText; // we'll load the loading text here
	public GameObject blankLoadingObject; // for use when loading string information

	public bool isDisplayingItems;
	public SpriteText currentCategoryText;
	
	private int currentCategory; // last category selected, so we can query for it programmatically	
	private Array displayedItemsIDs; //will contain all the item records to be loaded into the inventory
	private InventoryGUIItem[] inventoryItems;	// an array of the items we display so we can refresh them, etc	
	private string stringType;
	private int intType;
	private float floatType;
	
	private int scriptID; // id of the script item in the inventory
	
	/// <summary>
	/// The window for repeat use is open from Awake until about three seconds into Start (a one
	/// second wait, then a two second wait). During that window, items restored from a save can be
	/// equipped even though they already count as equipped.
	/// </summary>
	private bool allowRepeatUseage; // when loading from the saved state, this becomes true, so that we can equip clothing/furniture from the inventory and have it equipped after the game loads.  it gets set false to not allow repeat use again
	
	
	public virtual void  Awake (){
		inst = this;
		noItemDisplay.gameObject.active = true;
		thisGUI.SetActiveRecursively(true);
		// get the lerper
		inventoryCategoriesLerper = inventoryCategories.GetComponent(typeof(LerpObjectPos)) as LerpObjectPos;
		inventoryScreenLerper = inventoryScreen.GetComponent(typeof(LerpObjectPos)) as LerpObjectPos;
		
		// init arrays
		inventoryItems = new InventoryGUIItem[0];
		
		
		// note this refers to saves from past sessions. we need it after the 'refresh'
		allowRepeatUseage = true;		
	}
	
	public virtual IEnumerator  Start (){
		// get the lerper
		lerper = (LerpObjectPos)thisGUI.GetComponent(typeof(LerpObjectPos));
		
		// we need to wait here until the purchasablesDB loads
		yield return new WaitForSeconds(1);
		
		// make sure the script gets enabled
		if (InventoryDB.inst.GetFullItemIDList().length > 0){
			GetScriptID();
		}
		
		yield return new WaitForSeconds(2);
		// note this refers to saves from past sessions. we need it after the 'refresh'
		allowRepeatUseage = false;	
			
	}
	
	public virtual void  DisplayInventoryCategories (){
		// no need to display any items since we are just showing categories
		isDisplayingItems = false;
		noItemDisplay.renderer.enabled = false;
		
		lerper.SnapToDisplay(); //our main GUI
		inventoryCategoriesLerper.SnapToDisplay();
		inventoryScreenLerper.SnapToDisplay();
		loadingText.renderer.enabled = false;
		// Going back to the categories stops any list still being populated, so buttons don't keep
		// appearing behind them.
		StopCoroutine("PopulateDisplayItems");
		ClearInventoryItems();
	}
	
	public virtual IEnumerator  CloseInventory (){
		isDisplayingItems = false;
		StopCoroutine("PopulateDisplayItems");
		ClearInventoryItems();
		itemScroller.StopScroller();
		
		//turn things off in a couple seconds
		yield return null;
		// Turning these off is delayed by one frame after the coroutine is stopped and the items
		// are cleared.
		noItemDisplay.renderer.enabled = false;
		inventoryCategoriesLerper.SnapToExit();
		inventoryScreenLerper.SnapToExit();
				
	}
	
	// This gets called by the pressing of any category, and is handed an array of categories to display
	public virtual IEnumerator  DisplayInventoryType ( ItemTypes[]  typesToDisplay  ){	
		// invoke the DB query and setup the items
		inventoryCategoriesLerper.SnapToExit(); //hide categories
		isDisplayingItems = true;
		
		// set what the back button on this screen does
		ItemMenuBackButtonControl.inst.ChangeButtonMethod("BackToInventoryCategories");
		
		// wait a frame to show the loading icon
		yield return null;
		loadingText.renderer.enabled = true;
		// The extra frames let the loading text render before the database queries below run.
		yield return null;
		
		//make sure our display area is on
		inventoryScreenLerper.SnapToDisplay();
		
		Array idArray = new Array();	
		int j;
		int i = 0;
		while (i < typesToDisplay.Length) {
			int type = (int)typesToDisplay[i];
			Array tempArray = InventoryDB.inst.GetItemIDListWhere(InventoryFields.typeID, type);
			j = 0;
			while (j < tempArray.length) {
				int itemID = int.Parse(tempArray[j].ToString());
				
				// only show items with a quantity/delete flag that are consumable
				if( InventoryDB.inst.GetValue(itemID, InventoryFields.isConsumable, intType) == 1 ){
					if( InventoryDB.inst.GetValue(itemID, InventoryFields.quantity, intType) > 0 && InventoryDB.inst.GetValue(itemID, InventoryFields.deleteFlag, intType) == 0 ){
						idArray.Push(tempArray[j]);
					}
					
				// for giftable non-consumables, show only those not deleted
				} else {
					if ( InventoryDB.inst.GetValue(itemID, InventoryFields.deleteFlag, intType) == 0 ){
						idArray.Push(tempArray[j]);
						
					}
				}
				j++;
			}
			
			i++;		
		}
		
		// clear inventory first
		ClearInventoryItems();
		
		// wait a frame to give the loading icon some on screen time
		yield return null;
		
		yield return null;
		
		// Any population already running is stopped before the new list starts.
		StopCoroutine("PopulateDisplayItems");
		StartCoroutine("PopulateDisplayItems", idArray);
	}
	
	
	
	// populate the items in the inventory
	public virtual IEnumerator  PopulateDisplayItems ( Array idArray  ){
		if(idArray.length > 0){
			int scrollerButtonInd;
			noItemDisplay.enabled = false;
			
			displayedItemsIDs = idArray;
			
			// This must run before the button loop below, because that loop reads displayedItems
			// and displayedImages by button index.
			InventoryDB.inst.SetupItemsFromIDList(displayedItemsIDs);
			
			
			// ClearInventoryItems replaces itemScroller.buttons with an empty array, so it has to
			// run before the new buttons array is assigned, not after.
			ClearInventoryItems();
			
			
			
			// populate our scrollerObjects with the correct number of buttons
			itemScroller.buttons = new GameObject[ idArray.length ];
			inventoryItems =  new InventoryGUIItem[idArray.length];
			
			for( scrollerButtonInd = 0; scrollerButtonInd < itemScroller.buttons.Length; scrollerButtonInd++ ){
				itemScroller.buttons[ scrollerButtonInd ] = (GameObject)Instantiate(blankLoadingObject);
				itemScroller.buttons[ scrollerButtonInd ].transform.parent = itemScroller.gameObject.transform;
				itemScroller.buttons[scrollerButtonInd].transform.localPosition = Vector3.zero;
			}
			
			// initializes the scroller
			itemScroller.RunSetup();
			
			itemScroller.running = true;
			
			// This gives the loading placeholders time to exist before real item buttons are
			// parented under them.
			yield return new WaitForSeconds(0.5f);// a frame to instantiate our scroll items
			
			
			
			//  LOOP THROUGH EACH BUTTON OBJECT IN THE SCROLLER.  WHILE YOU DO THAT, REPLACE THE LOADING OBJECTS WITH OUR ITEM BUTTONS, PUT THE ITEM DISPLAY ON THE PREVIEW
			
			// our loading screens will most likely appear - so turn them off
			loadingText.renderer.enabled = false;
			
			
			for(scrollerButtonInd = 0; scrollerButtonInd < itemScroller.buttons.Length; scrollerButtonInd++ ){
				//if we have a button there.
				if( itemScroller.buttons[scrollerButtonInd] ){
					
					GameObject scrollItem = (GameObject)Instantiate(this.scrollItem);
					InventoryGUIItem inventoryItem = scrollItem.GetComponent(typeof(InventoryGUIItem)) as InventoryGUIItem;
					inventoryItems[ scrollerButtonInd ] = inventoryItem;
					
					yield return null;

					scrollItem.transform.parent = itemScroller.buttons[scrollerButtonInd].transform;
					scrollItem.transform.localPosition = Vector3.zero;

					ScaleUpDown scaleUpDown = (ScaleUpDown)scrollItem.GetComponent(typeof(ScaleUpDown));
					// Snapping to the target scale and then scaling back to the original makes
					// each button grow in from the target scale.
					scaleUpDown.SnapToTargetScale();
					scaleUpDown.ScaleToOriginal();
          
					// now use the item data we have to set the item data
					int itemID = int.Parse(InventoryDB.inst.displayedItems[scrollerButtonInd][(int)InventoryFields.id].ToString());
					string itemName = InventoryDB.inst.displayedItems[scrollerButtonInd][(int)InventoryFields.name].ToString();
					int itemTypeID = int.Parse(InventoryDB.inst.displayedItems[scrollerButtonInd][(int)InventoryFields.typeID].ToString());
					int itemSubTypeID = int.Parse(InventoryDB.inst.displayedItems[scrollerButtonInd][(int)InventoryFields.subTypeID].ToString());
					Texture2D itemImage = InventoryDB.inst.displayedImages[scrollerButtonInd];
					if(!itemImage){ itemImage = defaultItemTexture; }
					int quantity = int.Parse(InventoryDB.inst.displayedItems[scrollerButtonInd][(int)InventoryFields.quantity].ToString());
					int itemValue = int.Parse(InventoryDB.inst.displayedItems[scrollerButtonInd][(int)InventoryFields.value].ToString());
					int isConsumable = int.Parse(InventoryDB.inst.displayedItems[scrollerButtonInd][(int)InventoryFields.isConsumable].ToString());
					// if the item is equipped, we don't want to be able to remove it, so enable it or not based on its current equip status.
					bool itemEquipped = IsItemAlreadyEquipped(itemID, (ItemTypes)itemTypeID, itemSubTypeID);
					//disable removal of some furniture types
					bool enableRemove = false;
					// Only equipped items can get a remove button when the list is first built.
					if(itemEquipped){
						if(itemTypeID == (int)ItemTypes.studyFurniture){
							if(itemSubTypeID == (int)FurnitureSubTypes.wall || itemSubTypeID == (int)FurnitureSubTypes.floor){
								enableRemove = true;	
							}
						}
						if(itemTypeID == (int)ItemTypes.gymFurniture){
							if(itemSubTypeID != (int)FurnitureSubTypes.wall && itemSubTypeID != (int)FurnitureSubTypes.floor){
								enableRemove = true;							
							}						
						}						
					}
					
					inventoryItem.SetupInventoryItem(gameObject, itemID, itemName, itemTypeID, itemSubTypeID, itemImage, quantity, itemValue, isConsumable, enableRemove);
					
					yield return new WaitForSeconds(0.1f); //if we don't wait 2 frames, our removebutton obj never gets instantiated into the inventory item
					
				}
				
			}
			
		}
		else{
			// With no ids to show, only the "no items" text is displayed, and the scroller keeps
			// whatever buttons it already had.
			loadingText.enabled = false;
			noItemDisplay.enabled = true;
		}
		
	} //end PopulateDisplayItems
	
	public virtual void  ClearInventoryItems (){
		// destroy any currently instantiated items

		bool anyDestroyed = false;
		int i;

		if (itemScroller.buttons.Length > 0) {
			for (i = 0; i < itemScroller.buttons.Length; i++) {
				if ( itemScroller.buttons[ i ] ) {
					anyDestroyed = true;
					Destroy(itemScroller.buttons[ i ]);
          
				}
			}
		}
		// The buttons array is always reset, even when it was already empty, so later code can
		// rely on an empty array and never a stale one.
		itemScroller.buttons = new GameObject[0];

		// Unused assets are unloaded only when something was actually destroyed, which keeps this
		// call off the path when the scroller was already empty.
		if ( anyDestroyed ) Resources.UnloadUnusedAssets();
	}
	
	public virtual void RefreshItems () {
		for( int i = 0; i < inventoryItems.Length; i++){
			if( inventoryItems[i] ){
				inventoryItems[i].RefreshItem();	
			}
		}	
	}

	// This loops through our inventory grid, updating our inventoryItems' quantity, but only on the one item whose id matches the one we want.
	private void UpdateGUIItemQuantity ( int itemID, int newQuantity ) {
		for( int i = 0; i < inventoryItems.Length; i++){
			if( inventoryItems[i] && inventoryItems[i].GetItemID() == itemID ){
				inventoryItems[i].UpdateQuantity(newQuantity);
				// Setting i to Length ends the loop, so only the first button with this id gets
				// the new quantity.
				i = inventoryItems.Length; //so we don't have to loop through the rest
			}
		}	
	}
	
	// trigger for using consumables and wearing clothes.
	// anything that passes through here should be something you can have more than 1 of
	public virtual IEnumerator  UseInventoryItem ( int recordID  ){
		// Record ids of zero or below are ignored.
		if ( recordID > 0 ){
			
			ItemTypes itemType = (ItemTypes)InventoryDB.inst.GetValue(recordID, InventoryFields.typeID, intType);
			int itemSubTypeID = InventoryDB.inst.GetValue(recordID, InventoryFields.subTypeID, intType);
			
			//use this to pevent redundant items from being equipped
			if(IsItemAlreadyEquipped(recordID, itemType, itemSubTypeID) && !allowRepeatUseage) {
				TipsHandler.inst.DisplayTip(TipTypes.alreadyEquipped);
				yield break;
			}

			int itemQuantity = InventoryDB.inst.GetValue(recordID, InventoryFields.quantity, intType);
			int itemIsConsumable = InventoryDB.inst.GetValue(recordID, InventoryFields.isConsumable, intType);
			bool skipConsumeProcess = false;
			
			//check some tips
			
			if(itemIsConsumable == 1 && itemQuantity == 0) {
				TipsHandler.inst.DisplayTip(TipTypes.noQuantity);
				skipConsumeProcess = true;
			}
			
			
			if(itemType == ItemTypes.book && itemIsConsumable == 0) {
				int lastRead = ReadBooksControl.inst.DateLastRead( recordID ) ;
				int readIn24 = ReadBooksControl.inst.DateLastRead( recordID ) + Statics.readRefreshTime;
				// Books are blocked until their last read time plus readRefreshTime. For example,
				// last read at 1000 with a refresh time of 86400 means the book can't be read
				// again until 87400.
				if(UnixTime.GetUnixTime() < readIn24) {
					skipConsumeProcess = true;
					TipsHandler.inst.DisplayTip(TipTypes.readingBooks);
				}
			}
			
			if(itemType == ItemTypes.clothing){
				if(HappinessClass.instance != null && HappinessClass.instance.IsGarsadexSad()){
					skipConsumeProcess = true;
					TipsHandler.inst.DisplayTip(TipTypes.wontGetDressed);				
				}
			}
			
			if(skipConsumeProcess) {
				yield break;
			}
			
			string purchasableName = InventoryDB.inst.GetValue(recordID, InventoryFields.name, stringType);
			int itemValue = InventoryDB.inst.GetValue(recordID, InventoryFields.value, intType);
			float itemCycle = InventoryDB.inst.GetValue(recordID, InventoryFields.cycle, floatType);
			// The previous item is unloaded before SetFurniture runs. GetCurrentFurniture must
			// still return the old id here, and after SetFurniture it would return the new one.
			DestroyPreviousItem(itemType, itemSubTypeID);
			//set our furniture prefs if need be
			if(itemType == ItemTypes.livingRoomFurniture || itemType == ItemTypes.gymFurniture || itemType == ItemTypes.studyFurniture) {
				FurnitureControl.inst.SetFurniture(itemType, itemSubTypeID, recordID);
			}
			
			GameObject instance = GetInstanceFromID(recordID);
			
			if(!instance) {
				Debug.Log("No asset bundle / resource to load for: " + recordID + " " + purchasableName);
				//actually, re: above, if it's a store item that'll quickly be available, we can wait a sec to see if we can enable
				if(purchasableName != string.Empty) {
					string imageFile = PurchasableDB.inst.GetValue(recordID, PurchasableFields.imgFile, stringType);
					
					if(imageFile.IndexOf("http") == 0) {
						// A model file starting with "http" is loaded as a bundle, so this waits
						// one frame at a time until the bundle handler holds an instance. If none
						// ever appears, this coroutine keeps polling.
						while(!instance) {
							instance = AssetBundleHandler.inst.instances[recordID];
							yield return null;
						}
					}
				}
				//else continue on with the methods, we won't be loading anything, just doing scripted events etc
			}
			
			//turn off the shop if nesc
			if(ShopInventoryControl.inst.isMenuOn) {
				ShopInventoryControl.inst.TurnMenusOff();
			}
			
		
			
			if(instance && Controller.instance) {
				Controller.instance.UseItem(recordID, itemType, itemSubTypeID, itemValue, itemCycle, instance);
			}
			if(Tracker.instance) {
				Tracker.instance.Log("Used inventory item: " + purchasableName);
			}
			int ii;
			for(ii = 0; ii < inventoryItems.Length; ii++) {
				if( inventoryItems[ii] ) {
					// Buttons of the same type and subtype that are no longer equipped lose their
					// remove button.
					if(inventoryItems[ii].IsMatchingItemType((int)itemType, itemSubTypeID) && !IsItemAlreadyEquipped(inventoryItems[ii].GetItemID(), itemType, itemSubTypeID)) {
						inventoryItems[ii].RemoveRemove();
					}
					if(recordID == inventoryItems[ii].GetItemID()) {
						bool enableRemove = false;
						if(itemType == ItemTypes.clothing){
							if(itemSubTypeID == (int)ClothingSubTypes.hat || itemSubTypeID == (int)ClothingSubTypes.mask){
								enableRemove = true;	
							}
						}
						if(itemType == ItemTypes.decoration){
							if(itemSubTypeID != (int)DecorationSubTypes.partyHat || itemSubTypeID != (int)DecorationSubTypes.partyBalloon){
								Debug.Log("*************** Sub item type - " + itemSubTypeID);
								enableRemove = true;							
							}						
						}
						// The remove button is switched on only for the item just used.
						if(enableRemove){ inventoryItems[ii].EnableRemove(); }
						
					}
				}
			}
			
			if(itemIsConsumable == 1 ) {
				// Quantity is lowered only after the item has been used. The visible button is
				// patched directly with the new count instead of re-querying.
				int newQuantity = itemQuantity - 1;
				InventoryDB.inst.SetValue(recordID, InventoryFields.quantity, newQuantity);
				UpdateGUIItemQuantity(recordID, newQuantity); //otherwise, we'd have to force a re-query of the Inventory, and that's excessive
			}
		}
	}
	
	// find an existing instance of the item, or load it from an asset bundle or the resources
	public virtual GameObject GetInstanceFromID ( int recordID ){
		GameObject instance = null;
		string modelFile = InventoryDB.inst.GetValue(recordID, InventoryFields.mdlFile, stringType);
		ItemTypes itemType = (ItemTypes)InventoryDB.inst.GetValue(recordID, InventoryFields.typeID, intType);
		instance = AssetBundleHandler.inst.GetInstance(recordID);
		
		if(instance) {
			return instance;
		}
		
		if(!string.IsNullOrEmpty(modelFile)) {
			// Models whose name starts with "http" come from a locally stored bundle. Any other
			// name is loaded from Resources under a folder named after the item type enum, as in
			// "clothing/" + modelFile.
			if(modelFile.IndexOf("http") == 0) {
				if(InstantiateAssetBundle(recordID)) {
					instance = AssetBundleHandler.inst.GetInstance(recordID);
				}
			} else if(modelFile != string.Empty) {
				string typeFolder = itemType.ToString();
				instance = AssetBundleHandler.inst.LoadResource(typeFolder + "/" + modelFile, recordID);
			}
		}
		return instance;
	}
	
	// start instantiating a locally stored bundle, returns false if there is none
	public virtual bool InstantiateAssetBundle ( int id ){
		// The local bundle name is the purchasable prefix followed by the id, so id 42 gives
		// prefix + "42".
		string bundleName = Statics.purchasableFileNamePrefix + id;
		if(!AssetBundleHandler.inst.AssetExistsLocally(bundleName)) {
			return false;
		}
		// This only starts loading, so GetInstance called right after may still return null while
		// the bundle is instantiating.
		AssetBundleHandler.inst.StartCoroutine(AssetBundleHandler.inst.InstantiateLocalBundle(bundleName, id));
		return true;
	}
	
	// anything coming through here we want to deactivate or empty out old instances
	public virtual void  DestroyPreviousItem ( ItemTypes itemType, int subItemTypeID  ){
		//turn off any prefs or existing instances
		// clothing goods
		
		if(itemType == ItemTypes.clothing) {
			// detect previous bundle and unload it
			switch(subItemTypeID) {
				case (int)ClothingSubTypes.outfit:
					AssetBundleHandler.inst.UnloadResource((int)garsadex.inst.Get(stats.currentOutfit));
					break;
				case (int)ClothingSubTypes.hat:
					AssetBundleHandler.inst.UnloadResource((int)garsadex.inst.Get(stats.currentHat));
					break;
			}
		}
		
		// furniture items
		if(itemType == ItemTypes.livingRoomFurniture || itemType == ItemTypes.gymFurniture || itemType == ItemTypes.studyFurniture) {
			AssetBundleHandler.inst.UnloadResource(FurnitureControl.inst.GetCurrentFurniture(itemType, subItemTypeID));
		}
		
	}

	//keep the buttons from being too active - can't equip 2 hats etc
	public virtual bool IsItemAlreadyEquipped ( int itemID, ItemTypes itemType, int subItemTypeID  ){
		bool alreadyOn = false;
		int currentID = 0;
		if(itemType == ItemTypes.clothing){
			switch(subItemTypeID) {
				case (int)ClothingSubTypes.outfit:
					currentID = (int)garsadex.inst.Get(stats.currentOutfit);
					break;
				case (int)ClothingSubTypes.hat :
					currentID = (int)garsadex.inst.Get(stats.currentHat);
					break;	 
				case (int)ClothingSubTypes.mask :
					currentID = (int)garsadex.inst.Get(stats.currentMask);
					break;	
			}
		}
		
		// furniture items
		if(itemType == ItemTypes.livingRoomFurniture || itemType == ItemTypes.gymFurniture || itemType == ItemTypes.studyFurniture) {
			currentID = FurnitureControl.inst.GetCurrentFurniture(itemType, subItemTypeID);
		}
		
		// currentID stays 0 when the type or subtype has no equip slot. Only an itemID of 0 would
		// then count as equipped.
		if(currentID == itemID) alreadyOn = true;
		
		// Decorations ignore currentID entirely, and their equipped state comes only from whether
		// they are in the scene.
		if(itemType == ItemTypes.decoration) alreadyOn = DecorationControlDB.inst.IsDecorationInScene(itemID);
		
		return alreadyOn;
	}
	
	public virtual void RemoveItem ( int recordID  ){
		
		ItemTypes itemType = (ItemTypes)InventoryDB.inst.GetValue(recordID, InventoryFields.typeID, intType);
		int itemSubTypeID = InventoryDB.inst.GetValue(recordID, InventoryFields.subTypeID, intType);
		int itemValue = 0;
		float itemCycle = 0.1f;
		GameObject instance = null;
		
	
		if(itemType == ItemTypes.clothing) {
			if(Controller.instance) {
				// The removal is reported through UseItem with value 0, cycle 0.1 and a null
				// instance, because no new item replaces the removed one.
				Controller.instance.UseItem(recordID, itemType, itemSubTypeID, itemValue, itemCycle, instance);
			}
			
			//manually call turn off for our nothing?
			switch(itemSubTypeID) {
				case (int)ClothingSubTypes.hat:
					// Hat and mask slots are reset to 0 here, and 0 is what IsItemAlreadyEquipped
					// treats as nothing equipped.
					garsadex.inst.Set(stats.currentHat, 0);
					break;
				case (int)ClothingSubTypes.mask:
					garsadex.inst.Set(stats.currentMask, 0);
					break;
			}
		}
	
		if( itemType == ItemTypes.decoration ) {
			//manually call turn off for our nothing?
			DecorationControlDB.inst.RemoveDecoration(recordID);
		}
		
		// A removed piece frees its furniture slot, so it can be placed again.
		if(itemType == ItemTypes.livingRoomFurniture || itemType == ItemTypes.gymFurniture || itemType == ItemTypes.studyFurniture) {
			FurnitureControl.inst.SetFurniture(itemType, itemSubTypeID, 0);
		}
		
		
		
		//so we don't have to force another query of the DB, find whatever inventoryitem listed the item we just removed and remove it from the GUI scroller
		int ii;
		for(ii = 0; ii < inventoryItems.Length; ii++){
			if( inventoryItems[ii] && inventoryItems[ii].GetItemID() == recordID ){
				inventoryItems[ii].RemoveRemove();
			}
		}
		
		// always unload it
		AssetBundleHandler.inst.UnloadResource(recordID);
			
		
	}
	
	public virtual int GetCurrentCategory() {
			return currentCategory;
	}
	
	public virtual void  CategoryPressed ( int category  ){
		// Category values not listed here are ignored, and currentCategory keeps its previous
		// value.
		switch(category) {
			case (int)Categories.Food:
				FoodAndDrinkPressed();
				break;
			case (int)Categories.Clothing:
				ClothingPressed();
				break;
			case (int)Categories.Gym:
				GymPressed();
				break;
			case (int)Categories.Library:
				LibraryPressed();
				break;
			case (int)Categories.Furniture:
				FurniturePressed();
				break;
			case (int)Categories.Decoration:
				DecorationPressed();
				break;
			// add more as needed
		}
	}
	
	public virtual void  FoodAndDrinkPressed (){
		currentCategory = (int)Categories.Food;
		ShopInventoryControl.inst.CategoryPressed((Categories)currentCategory);

		ItemTypes[] typesToDisplay = new ItemTypes[] { ItemTypes.food, ItemTypes.drink };
		StartCoroutine(DisplayInventoryType(typesToDisplay));
	}
	
	public virtual void ClothingPressed (){
		currentCategory = (int)Categories.Clothing;
		ShopInventoryControl.inst.CategoryPressed((Categories)currentCategory);

		ItemTypes[] typesToDisplay = new ItemTypes[] { ItemTypes.clothing };
		StartCoroutine(DisplayInventoryType(typesToDisplay));
	}
	
	public virtual void  GymPressed (){
		currentCategory = (int)Categories.Gym;
		ShopInventoryControl.inst.CategoryPressed((Categories)currentCategory);

		ItemTypes[] typesToDisplay = new ItemTypes[] { ItemTypes.gymFurniture };
		StartCoroutine(DisplayInventoryType(typesToDisplay));
	}
	
	public virtual void LibraryPressed (){
		currentCategory = (int)Categories.Library;
		ShopInventoryControl.inst.CategoryPressed((Categories)currentCategory);

		ItemTypes[] typesToDisplay = new ItemTypes[] { ItemTypes.book };
		StartCoroutine(DisplayInventoryType(typesToDisplay));
	}
	
	public virtual void FurniturePressed (){
		currentCategory = (int)Categories.Furniture;
		ShopInventoryControl.inst.CategoryPressed((Categories)currentCategory);
		ItemTypes[] typesToDisplay = new ItemTypes[] { ItemTypes.livingRoomFurniture, ItemTypes.studyFurniture };
		StartCoroutine(DisplayInventoryType(typesToDisplay));		
	}
	
	public virtual void DecorationPressed (){
		currentCategory = (int)Categories.Decoration;
		ShopInventoryControl.inst.CategoryPressed((Categories)currentCategory);
		ItemTypes[] typesToDisplay = new ItemTypes[] { ItemTypes.decoration };
		StartCoroutine(DisplayInventoryType(typesToDisplay));
	}
	
	
	// get the item id of the script item
	public virtual int GetScriptID (){
		// The script id is cached, and 0 means it has not been found yet. If neither database has
		// a script item, it stays 0 and each call queries again.
		if( scriptID == 0 ){
			Array conditions = new Array(new object[] { (int)InventoryFields.typeID, (int)InventoryFields.subTypeID });
			Array values = new Array(new object[] { (int)ItemTypes.book, (int)UnderTheHoodSubTypes.script });
			Array scriptItemIDs = InventoryDB.inst.GetItemIDListWhere( conditions, values );
			if(scriptItemIDs.length > 0 ){
				// When several script records match, only the first id is used.
				scriptID = int.Parse(scriptItemIDs[0].ToString());
			} else {
				// if it doesn't exist, see if it is in the purchasables db, move it over.
				Array pCond = new Array(new object[] { (int)PurchasableFields.typeID, (int)PurchasableFields.subtypeID });
				Array pVal = new Array(new object[] { (int)ItemTypes.book, (int)UnderTheHoodSubTypes.script });
				Array purchasableScriptItems = PurchasableDB.inst.GetItemIDListWhere(pCond, pVal);
				if(purchasableScriptItems.length > 0) {
					scriptID = int.Parse(purchasableScriptItems[0].ToString());
					//need to add this to the shop's inventory just in our internal system
					ShopControl.inst.UpdateInventory(scriptID, 1);
					//also add to iDB and turn off visibility
					InventoryDB.inst.SetValue(scriptID, InventoryFields.deleteFlag, 1);
					ReadBooksControl.inst.ReadBook(scriptID);
					ReadBooksControl.inst.StartCoroutine(ReadBooksControl.inst.ResetBookReadDate(scriptID));
				}
			}
		}
		return scriptID;
	}
	
	
	// make the player able to receive activation of scripts
	public virtual void EnableScript ( string scriptName ){
		// make sure we have a scribbles item id
		if(scriptID == 0) {
			GetScriptID();
		}
		
		// set the name and the 'deleteflag'
		PurchasableDB.inst.SetValue(scriptID, PurchasableFields.name, scriptName);
		InventoryDB.inst.SetValue(scriptID, InventoryFields.name, scriptName);
		//we need this to revive our scribbles
		InventoryDB.inst.SetValue(scriptID, InventoryFields.deleteFlag, 0);
		
		// The read date is reset so the script item can be read straight away.
		ReadBooksControl.inst.StartCoroutine(ReadBooksControl.inst.ResetBookReadDate(scriptID));
	
	}
	
	// make script removed
	public virtual void DisableScriptItem (){
		if(scriptID == 0) {
			GetScriptID();
		}
		// If no script id could be found, this writes to id 0.
		InventoryDB.inst.SetValue(scriptID, InventoryFields.deleteFlag, 1);
		
		ReadBooksControl.inst.StartCoroutine(ReadBooksControl.inst.ResetBookReadDate(scriptID));
	
	}
}
