/*
 * Runs a singleton shop screen that lists purchasable items in a scrolling list and turns a chosen
 * item into a purchase. A category press picks item types, DisplayShopItems collects the matching
 * IDs from PurchasableDB, keeps the available ones and sorts them by silver price.
 * PopulateDisplayItems then fills the scroller over several frames: placeholder buttons first,
 * then one real item per tenth of a second. ClearShopItems is the shared teardown. It runs before
 * every repopulation and on close. The purchase path charges currency, updates InventoryDB, and
 * records a receipt.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ItemShop:MonoBehaviour{}

[System.Serializable]
public class ShopControl : MonoBehaviour 
{
	/// <summary>
	/// Global access point, assigned in Awake. A later instance overwrites it.
	/// </summary>
	[System.NonSerialized]
	public static ShopControl inst;
	public GameObject shopFrame;
	LerpObjectPos shopLerper;
	public ScrollGUIElements itemScroller;
	ShopGUIItem[] shopItems;
	public GameObject blankLoadingObject;
	public GameObject scrollItem;
	public GameObject categories;
	LerpObjectPos categoriesLerper;
	public GameObject itemDisplay;
	public ConfirmPurchase confirmPurchase;
	public Renderer loadingText;
	ScaleUpDown useOnPurchaseScaler;
	public Texture2D defaultItemTexture;
	float floatType;

	bool[] affordableDisplayItems;


	/// <summary>
	/// IDs currently handed to the scroller, in display order.
	/// </summary>
	UnityScript.Lang.Array displayedItemsIDs;

	/// <summary>
	/// Available IDs for the current category, sorted by silver price. DelayItemDisplay reuses them
	/// without querying the database again.
	/// </summary>
	UnityScript.Lang.Array itemTypeIDs;
	ItemTypes[] currentItemTypes;
	Tiers lastDisplayedTier;
	int intType;
	string stringType;
	TimeProcess timeProcess;
	public bool isDisplayingItems;
	int currentCategory;

	public void Awake()
	{
		inst = this;
		timeProcess = new TimeProcess();
		shopFrame.SetActiveRecursively( true );
	}

	/// <summary>
	/// Waits one frame before snapping the frame off screen, so the lerpers fetched above are set
	/// up first.
	/// </summary>
	public IEnumerator Start()
	{
		shopLerper = shopFrame.GetComponent(typeof(LerpObjectPos)) as LerpObjectPos;
		categoriesLerper = categories.GetComponent(typeof(LerpObjectPos)) as LerpObjectPos;

		yield return null;
		shopLerper.SnapToExit();
	}

	/// <summary>
	/// Fills the list in two phases. Empty placeholders are created at once, so the scroller can
	/// lay out every slot. After 0.25 s each slot gets a real item, one every 0.1 s. With 10 IDs,
	/// item 0 appears at 0.25 s and item 9 at 1.15 s. Started by name, so ClearShopItems can stop
	/// it by name.
	/// </summary>
	public IEnumerator PopulateDisplayItems(UnityScript.Lang.Array idArray)
	{
		displayedItemsIDs = idArray;
		ClearShopItems();
		// Loads the records for these IDs. The image lookup below reads displayedImages by
		// position i, so it relies on that list following the order of idArray.
		PurchasableDB.inst.SetupItemsFromIDList(displayedItemsIDs);
		itemScroller.buttons = new GameObject[idArray.length];
		shopItems = new ShopGUIItem[idArray.length];
		
		for(int i = 0; i < itemScroller.buttons.Length; i++)
		{
			itemScroller.buttons[i] = Instantiate(blankLoadingObject) as GameObject;
			itemScroller.buttons[i].transform.parent = itemScroller.gameObject.transform;
			itemScroller.buttons[i].transform.localPosition = new Vector3();
		}
		
		itemScroller.RunSetup();
		itemScroller.running = true;

		yield return new WaitForSeconds(0.25f);
		loadingText.renderer.enabled = false;

		for(int i = 0; i < itemScroller.buttons.Length; i++)
		{
			// Skips slots whose placeholder has already been destroyed, for example by a
			// ClearShopItems call during the delays.
			if(itemScroller.buttons[i] && i < idArray.length)
			{
				GameObject item = Instantiate(scrollItem) as GameObject;
				ShopGUIItem shopItem = item.GetComponent("ShopGUIItem") as ShopGUIItem;
				shopItems[i] = shopItem;
				
				item.transform.parent = itemScroller.buttons[i].transform;
				item.transform.localPosition = new Vector3();
				
				int recordID = int.Parse(idArray[i].ToString());
				int tierID = PurchasableDB.inst.GetValue(recordID, PurchasableFields.tierID, intType);
				string name = PurchasableDB.inst.GetValue(recordID, PurchasableFields.name, stringType);
				int typeID = PurchasableDB.inst.GetValue(recordID, PurchasableFields.typeID, intType);
				Texture2D image = PurchasableDB.inst.displayedImages[i];
				// Records without a loaded image fall back to the default texture.
				if(!image)
					image = defaultItemTexture;
				int silver = PurchasableDB.inst.GetValue(recordID, PurchasableFields.silver, intType);
				int gold = PurchasableDB.inst.GetValue(recordID, PurchasableFields.gold, intType);
				int value = PurchasableDB.inst.GetValue(recordID, PurchasableFields.value, intType);
				int xpLevel = PurchasableDB.inst.GetValue(recordID, PurchasableFields.xpLevel, intType);
				
				shopItem.SetupScrollItem(gameObject,recordID,(Tiers)tierID,name,typeID,image,silver,gold,value,xpLevel);
					
			}

			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Asks each live list item to recheck its locked state. Destroyed entries test false and are
	/// skipped.
	/// </summary>
	public void CheckLockedItems()
	{
		if(shopItems != null)
		{
			for(int i = 0; i < shopItems.Length;i++)
			{
				if(shopItems[i])
					shopItems[i].CheckIfUnlocked();
			}
		}
	}

	/// <summary>
	/// Stops any name-started population and destroys every placeholder; Unity destroys the child
	/// list items with it. Then releases assets no longer referenced, such as item textures.
	/// </summary>
	public void ClearShopItems()
	{
		StopCoroutine("PopulateDisplayItems");
		if(itemScroller.buttons.Length > 0)
		{
			for(int i = 0; i < itemScroller.buttons.Length; i++)
			{
				if(itemScroller.buttons[i])
					Destroy(itemScroller.buttons[i]);
			}
		}
		itemScroller.buttons = new GameObject[0];
		Resources.UnloadUnusedAssets();
	}

	public IEnumerator DisplayShopCategories()
	{
		isDisplayingItems = false;
		ClearShopItems();

		yield return null;
		shopLerper.SnapToDisplay();
		categoriesLerper.SnapToDisplay();
	}

	/// <summary>
	/// The first two frame waits let the category panel leave and the loading text show before the
	/// database work. For each requested type, a consumable counts as available when its
	/// assetsLocal field is 1. A non-consumable also needs to be absent from the inventory, so
	/// owned unique items are hidden.
	/// </summary>
	public IEnumerator DisplayShopItems(ItemTypes[] typesToDisplay)
	{
		isDisplayingItems = true;

		categoriesLerper.SnapToExit();
		ItemMenuBackButtonControl.inst.ChangeButtonMethod("BackToShopCategories");

		yield return null;

		categoriesLerper.SnapToExit();
		loadingText.renderer.enabled = true;

		yield return null;

		timeProcess.StartTimer();

		currentItemTypes = typesToDisplay;
		int i = 0;
		int j = 0;
		int tier = (int)lastDisplayedTier;
		
		itemTypeIDs = new UnityScript.Lang.Array();
		
		while(i < typesToDisplay.Length)
		{
			int type = (int)typesToDisplay[i];
			UnityScript.Lang.Array idArray = PurchasableDB.inst.GetItemIDListWhere(PurchasableFields.typeID, type);
	
			j = 0;

			while(j < idArray.length)
			{
				bool available = false;	

				int recordID = int.Parse(idArray[j].ToString());
				string image = PurchasableDB.inst.GetValue(recordID, PurchasableFields.imgFile, stringType);
				string name = PurchasableDB.inst.GetValue(recordID, PurchasableFields.name, stringType);
				int assetLocal = PurchasableDB.inst.GetValue(recordID, PurchasableFields.assetsLocal, intType);
				int isConsumable = PurchasableDB.inst.GetValue(recordID, PurchasableFields.isConsumable, intType);
				if( isConsumable == 0)
				{
					string name2 = PurchasableDB.inst.GetValue(recordID, PurchasableFields.name, stringType);

					if(!InventoryDB.inst.ItemAlreadyInInventory(recordID) && assetLocal == 1)
						available = true;
				}
				else
				{
					if(assetLocal == 1)
						available = true;
				}
		
				if(available)
					itemTypeIDs.Push(idArray[j]);
				
				j++;
			}
			
			i++;
		}

		// Orders the available IDs by silver price before they are shown.
		itemTypeIDs = SortItemListAscending(itemTypeIDs,PurchasableFields.silver);


		// The list is cleared and two frames are yielded before the new population starts.
		ClearShopItems();


		yield return null;

		yield return null;
	
		UnityScript.Lang.Array idDisplayArray = FilterFieldValueFromArray(PurchasableFields.tierID, (int)lastDisplayedTier, itemTypeIDs);

		StartCoroutine("PopulateDisplayItems",idDisplayArray);

		itemScroller.StartScroller();


	}

	/// <summary>
	/// Bubble sort that swaps the price array and the ID list in step. newItemList refers to the
	/// same Array object, so the input is reordered in place and also returned. Example with prices
	/// [30,10,20]: pass one swaps to [10,30,20], then to [10,20,30]. Pass two makes no swap, so the
	/// loop ends. Only strictly smaller values swap, so equal prices keep their order.
	/// </summary>
	UnityScript.Lang.Array SortItemListAscending(UnityScript.Lang.Array itemList, PurchasableFields field)
	{
		
		UnityScript.Lang.Array newItemList = itemList;

		int[] fieldValues = new int[itemList.length];

		for(int i = 0; i < fieldValues.Length; i++)
		{	
			int recordID = int.Parse(itemList[i].ToString());
			fieldValues[i] = PurchasableDB.inst.GetValue(recordID, field, intType);
		}


		bool performedSorting = true;

		while(performedSorting)
		{
			performedSorting = false;
			
			for(int i = 1; i < fieldValues.Length; i++)
			{
				if(fieldValues[i] < fieldValues[i-1])
				{
					performedSorting = true;
					int temp = fieldValues[i];
					fieldValues[i] = fieldValues[i-1];
					fieldValues[i-1] = temp;
					
					object tempItem = newItemList[i];
					newItemList[i] = newItemList[i-1];
					newItemList[i-1] = tempItem;
					
				}
			}
		}

		return newItemList;


	}

	/// <summary>
	/// Rebuilds the list for the last chosen item types, for example after inventory changes alter
	/// availability.
	/// </summary>
	public void ReloadCurrentItems()
	{
		StartCoroutine(DisplayShopItems(currentItemTypes));
	}

	
	/// <summary>
	/// Returns itemArray itself; the field and value arguments do not affect the result.
	/// </summary>
	public UnityScript.Lang.Array FilterFieldValueFromArray(PurchasableFields purchasableType, int typeValue, UnityScript.Lang.Array itemArray)
	{

		return itemArray;
	}

	/// <summary>
	/// Remembers the tier for later DisplayShopItems calls and shows the loading text before the
	/// delayed rebuild.
	/// </summary>
	public void FilterTier(Tiers tier)
	{
		lastDisplayedTier = tier;
		loadingText.renderer.enabled = true;
		StartCoroutine(DelayItemDisplay(tier));
	}

	/// <summary>
	/// Moves the scroller up by 100 for about a third of a second, then back to 0. After that it
	/// clears and repopulates from the cached itemTypeIDs.
	/// </summary>
	public IEnumerator DelayItemDisplay(Tiers tier)
	{
		Vector3 scrollerPos = itemScroller.transform.localPosition;
		scrollerPos.y = 100;
		itemScroller.transform.localPosition = scrollerPos;
		yield return new WaitForSeconds(0.33333f);
	
		scrollerPos = itemScroller.transform.localPosition;
		scrollerPos.y = 0;
		itemScroller.transform.localPosition = scrollerPos;

		ClearShopItems();

		UnityScript.Lang.Array idArray = FilterFieldValueFromArray(PurchasableFields.tierID, (int)tier, itemTypeIDs);
		StartCoroutine("PopulateDisplayItems",idArray);
	}

	/// <summary>
	/// Stops population and clears items at once. The frame then slides out one frame later and the
	/// scroller is stopped.
	/// </summary>
	public IEnumerator CloseShop()
	{
		isDisplayingItems = false;
		StopCoroutine("PopulateDisplayItems");
		ClearShopItems();
		
		yield return null;
		shopLerper.SnapToExit();
		itemScroller.StopScroller();
	}

	/// <summary>
	/// Reads both prices and the consumable flag, then lets the confirmation dialog decide how the
	/// purchase proceeds.
	/// </summary>
	public void ShopItemPressed(int recordID)
	{
		int silver = PurchasableDB.inst.GetValue(recordID, PurchasableFields.silver, intType);
		int gold = PurchasableDB.inst.GetValue(recordID, PurchasableFields.gold, intType);
		int isConsumable = PurchasableDB.inst.GetValue(recordID, PurchasableFields.isConsumable, intType);
		confirmPurchase.DisplayConfirmation(recordID,silver,gold,isConsumable);
	}

	public void LockedShopItemPressed(int n)
	{}

	/// <summary>
	/// Marks the first list item with a matching ID and ends the loop by pushing i to the bound.
	/// Consumables are not marked, since they can be bought again. The bound is the button count,
	/// which ClearShopItems sets to zero, so after a clear nothing is marked.
	/// </summary>
	public void PurchasedItem(int itemID)
	{
		for(int i = 0; i < itemScroller.buttons.Length; i++)
		{
			if(shopItems[i] && shopItems[i].GetItemID() == itemID)
			{
				if(PurchasableDB.inst.GetValue(itemID, PurchasableFields.isConsumable, intType) == 0)
					shopItems[i].MarkAsPurchased();
				i = itemScroller.buttons.Length;
			}
		}
	}

	public void ShopItemPressedAlreadyPurchased(int n)
	{
		TipsHandler.inst.DisplayTip(TipTypes.alreadyPurchased);
	}

	/// <summary>
	/// Cost is unit price times quantity: 25 silver × 3 = 75, so silver changes by −75. For any
	/// field other than silver or gold, no currency changes and cur keeps its default-constructed
	/// value. The order is: charge, refresh stats, update inventory, then write a receipt with the
	/// device ID and Unix time, then log.
	/// </summary>
	public void PurchaseItem(int recordID, PurchasableFields currencyField, int quantity)
	{
		int cost = PurchasableDB.inst.GetValue(recordID, currencyField, intType) * quantity;
		Currencies cur= new Currencies();

		switch(currencyField)
		{
			case PurchasableFields.silver:
				CurrencyControl.inst.IncrementCurrency(Currencies.silver,-cost);
				cur = Currencies.silver;
				break;
			case PurchasableFields.gold:
				CurrencyControl.inst.IncrementCurrency(Currencies.gold,-cost);
				cur = Currencies.gold;
				break;
		}

		ShopInventoryControl.inst.SetStats();
		

		UpdateInventory(recordID,quantity);
		string name = PurchasableDB.inst.GetValue(recordID, PurchasableFields.name, stringType);

		PurchasableReceiptsControl.inst.AddReceipt(garsadex.inst.GetDeviceID(),recordID,quantity,cur,cost,UnixTime.GetUnixTime());

		Tracker.instance.Log("Purchased " + quantity + " of " + name + " using " + cost + " " + currencyField.ToString());

		// Offers to use the item right away only while the item display is active.
		if(itemDisplay.active)
			UseOnPurchaseControl.inst.DisplayUseOnPurchase(recordID);


	}
	
	public void CantAffordItem(int recordID)
	{
		Debug.Log("Can't afford item - " + recordID);
	}

	/// <summary>
	/// Stacks onto an existing inventory entry. Otherwise copies the record's fields into a new
	/// entry with upkeep starting at 0.
	/// </summary>
	public void UpdateInventory(int recordID, int quantity)
	{
		if(InventoryDB.inst.ItemAlreadyInInventory(recordID))
			InventoryDB.inst.IncrementQuantityOfItem(recordID,quantity);
		else{
			int typeID = PurchasableDB.inst.GetValue(recordID, PurchasableFields.typeID, intType);
			int subtypeID = PurchasableDB.inst.GetValue(recordID, PurchasableFields.subtypeID, intType);
			string name = PurchasableDB.inst.GetValue(recordID, PurchasableFields.name, stringType);
			string image = PurchasableDB.inst.GetValue(recordID, PurchasableFields.imgFile, stringType);
			string mesh = PurchasableDB.inst.GetValue(recordID, PurchasableFields.mdlFile, stringType);
			int value = PurchasableDB.inst.GetValue(recordID, PurchasableFields.value, intType);
			float cycle = PurchasableDB.inst.GetValue(recordID, PurchasableFields.cycle, floatType);
			float lastUpkeep = 0;
			int isConsumable = PurchasableDB.inst.GetValue(recordID, PurchasableFields.isConsumable, intType);

			
			InventoryDB.inst.AddNewInventoryItem(recordID,typeID,subtypeID,name,image,mesh,value,cycle,(int)lastUpkeep,isConsumable,quantity);
		}
	}

	public int GetCurrentCategory()
	{
		return currentCategory;
	}

	/// <summary>
	/// Maps a category number to its handler. Values outside the six listed cases do nothing.
	/// </summary>
	public void CategoryPressed(int category)
	{
		switch(category){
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
		}
	}

	/// <summary>
	/// Each category handler follows the same steps: record the category, notify
	/// ShopInventoryControl, then show the item types for it. Food covers both food and drink.
	/// </summary>
	public void FoodAndDrinkPressed()
	{
		currentCategory = (int)Categories.Food;
		ShopInventoryControl.inst.CategoryPressed((Categories)currentCategory);
		ItemTypes[] types = {ItemTypes.food,ItemTypes.drink};
		StartCoroutine(DisplayShopItems(types));
	}

	public void ClothingPressed()
	{
		currentCategory = (int)Categories.Clothing;
		ShopInventoryControl.inst.CategoryPressed((Categories)currentCategory);
		ItemTypes[] types = {ItemTypes.clothing};
		StartCoroutine(DisplayShopItems(types));
	}

	public void GymPressed()
	{
		currentCategory = (int)Categories.Gym;
		ShopInventoryControl.inst.CategoryPressed((Categories)currentCategory);
		ItemTypes[] types= {ItemTypes.gymFurniture};
		StartCoroutine(DisplayShopItems(types));
	}

	public void LibraryPressed()
	{
		currentCategory = (int)Categories.Library;
		ShopInventoryControl.inst.CategoryPressed((Categories)currentCategory);
		ItemTypes[] types = {ItemTypes.book};
		StartCoroutine(DisplayShopItems(types));
	}

	/// <summary>
	/// Furniture combines living room and study furniture into one list.
	/// </summary>
	public void FurniturePressed()
	{
		currentCategory = (int)Categories.Furniture;
		ShopInventoryControl.inst.CategoryPressed((Categories)currentCategory);
		ItemTypes[] types = {ItemTypes.livingRoomFurniture,ItemTypes.studyFurniture};
		StartCoroutine(DisplayShopItems(types));
	}

	public void DecorationPressed()
	{
		currentCategory = (int)Categories.Decoration;
		ShopInventoryControl.inst.CategoryPressed((Categories)currentCategory);
		ItemTypes[] types = {ItemTypes.decoration};
		StartCoroutine(DisplayShopItems(types));
	}
}
