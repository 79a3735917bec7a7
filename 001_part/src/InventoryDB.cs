/*
 * Keeps a local inventory table in step with a purchasable-items table and builds the item and
 * preview-image lists that other scripts read. Awake publishes the instance through the static
 * inst field and fills the default item lists. On scene 1, Start grants and applies the defaults
 * if the table is empty. On other scenes, it waits for the purchasable download and then re-copies
 * each changed record that also exists here. The query methods refill displayedItems and then call
 * AssignImages, so displayedImages always matches it index for index.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class InventoryDB : MonoBehaviour
{
	// Public variables
	[NonSerialized]
	public static InventoryDB inst;
	/// <summary>
	/// Every record read and write in this class goes through this interface.
	/// </summary>
	public dbinterface dbInterface;
	private string linkedTableName;
	public bool display;
	public int[] consumableTypes;
	private bool[] displayedConsumables;
	/// <summary>
	/// Each element is one record, indexed by the InventoryFields values cast to int;
	/// displayedImages is rebuilt to match it.
	/// </summary>
	public UnityScript.Lang.Array[] displayedItems;
	public Texture2D[] displayedImages;
	private string currentSearchID;
	private string currentTypeID;
	private TextureImportExport imageHandler;
	/// <summary>
	/// This and the stringType and floatType fields are never assigned here; they are passed only
	/// to choose the int, string or float overload of GetValue.
	/// </summary>
	private int intType;
	private string stringType;
	private float floatType;
	private int[] defaultItemIDs;
	private bool[] defaultUse;

	public virtual void Awake()
	{
		inst = this;
		// InitialiseInventoryDB reads defaultUse[k] for each index k of this array, so both arrays
		// must stay the same length and in the same order.
		defaultItemIDs = new int[]{15, 57, 68, 77, 78, 79, 80, 69, 92, 93, 94, 74, 6, 16, 24, 27, 30, 436, 437, 438, 439, 440, 441, 442};
		// defaultUse[k] says whether defaultItemIDs[k] is applied after being granted, so the
		// first, third to eighth entries (15, 68, 77, 78, 79, 80, 69) are used at once.
		defaultUse = new bool[]{true,false,true, true, true, true, true, true, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false};
	}

	public virtual IEnumerator Start()
	{
		// Execute table setting and initialisation
		imageHandler = new TextureImportExport();
		// Set before the first yield so that nothing sees a null displayedItems during the frame
		// being waited out.
		displayedItems = new UnityScript.Lang.Array[0];
		linkedTableName = "inventory";
		currentSearchID = string.Empty;
		currentTypeID = string.Empty;

		// Wait 1 frame
		yield return null;

		// Check if table is empty, if it is then add default items, else synch the avaialble purchasable items
		int totalRecords = dbInterface.GetTotalRecords();
		if(Application.loadedLevel == 1)
		{
			// Defaults are granted only into an empty table; the outfit check below runs either
			// way.
			if(totalRecords == 0)
				StartCoroutine(InitialiseInventoryDB());

			// When the stored value for stats.currentOutfit is zero, the first default item, 15,
			// is used.
			if(garsadex.inst.Get(stats.currentOutfit) == 0)
				InventoryControl.inst.StartCoroutine(InventoryControl.inst.UseInventoryItem(15));
		}
		else
		{
			// Polled once per frame; recordsChanged is only read after the purchasable download
			// has finished.
			while(!PurchasableDB.inst.dbInitialise.downloadComplete)
				yield return null;

			var recordsChanged = PurchasableDB.inst.dbInitialise.recordsChanged;
			if(recordsChanged.length > 0)
			{
				for(int i = 0; i < (int)recordsChanged.length; i++)
				{
					int changedPurchasableID = UnityBuiltins.parseInt(recordsChanged[i].ToString());

					// See if purchasable item is valid for this inventory table
					if(dbInterface.DoesRecordExist(changedPurchasableID))
						SyncInventoryItemToPurchasable(changedPurchasableID);
				}
			}
		}

		yield break;
	}

	public virtual void AssignImages()
	{
		int cnt;

		// Rebuilt on every call, so any failed load leaves only a null at that index.
		displayedImages = new Texture2D[displayedItems.Length];
		for(cnt = 0; cnt < displayedItems.Length; cnt++)
		{
			// Get current purchasableID and imgFile location
			int currentPurchasableID = UnityBuiltins.parseInt(displayedItems[cnt][(int)InventoryFields.id].ToString());
			var imgFile = displayedItems[cnt][(int)InventoryFields.imgFile].ToString();

			// Check if image file is a URL, then assign image to the purchasable item
			// Else load from the default directories, using the relevant sub-directory for the item type
			if(imgFile.IndexOf("http") == 0)
			{
				// The image is read from a local file named by the prefix plus the record ID; for
				// example, ID 57 gives the prefix followed by "57".
				var localFileName = Statics.purchasableFileNamePrefix + currentPurchasableID;
				displayedImages[cnt] = imageHandler.RetrieveLocalTexture(localFileName);

				if(displayedImages[cnt] == null)
					Debug.Log("Error importing image: " + localFileName + " from documents path");
			}
			else
			{
				ItemTypes itemType = (ItemTypes)UnityBuiltins.parseInt(displayedItems[cnt][(int)InventoryFields.typeID].ToString());
				// The enum name becomes the folder name, and a typeID with no matching ItemTypes
				// member turns into its digits instead.
				var strType = itemType.ToString();
				// Resources.Load returns null when nothing is at that path, and the cast throws if
				// the asset found there is not a Texture2D.
				displayedImages[cnt] = (Texture2D)Resources.Load("ItemPreviewImages/" + strType + "/" + imgFile);
			}
		}
	}

/******************** Handle table records ********************/
	public virtual UnityScript.Lang.Array[] GetAllInventoryItems()
	{
		// Return all available items from the database
		displayedItems = dbInterface.GetTableRecords(dbInterface.GetAllRecordIDs());
		AssignImages();
		// The results are left in displayedItems and displayedImages; the return value carries
		// none of them.
		return null;
	}

	public virtual UnityScript.Lang.Array GetFullItemIDList()
	{
		// Returns a list of all available items in the database
		var IDList = dbInterface.GetAllRecordIDs();
		displayedItems = dbInterface.GetTableRecords(IDList);
		AssignImages();
		return IDList;
	}

	public virtual UnityScript.Lang.Array GetItemIDListWhere(InventoryFields fieldType, object fieldValue)
	{
		// The column is matched by the enum member's name and the value by its string form, so a
		// null fieldValue throws here.
		return dbInterface.GetRecordIDsWhere(fieldType.ToString(), fieldValue.ToString());
	}

	public virtual UnityScript.Lang.Array GetItemIDListWhere(UnityScript.Lang.Array fieldTypes, UnityScript.Lang.Array fieldValues)
	{
		return dbInterface.GetRecordIDsWhere(fieldTypes, fieldValues);
	}

	public virtual void SetupItemsFromIDList(UnityScript.Lang.Array arrayPositions)
	{
		displayedItems = new UnityScript.Lang.Array[arrayPositions.length];
		for(int cnt = 0; cnt < arrayPositions.length; cnt++)
		{
			// Retrieve item record from the recordID of the current arrayPosition
			var itemRecordID = UnityBuiltins.parseInt(arrayPositions[cnt].ToString());
			displayedItems[cnt] = dbInterface.GetTableRecord(itemRecordID);
		}

		AssignImages();
	}

	public virtual UnityScript.Lang.Array[] GetSelectedItems(InventoryFields fieldType, object fieldValue)
	{
		var itemArrayPositions = dbInterface.GetRecordIDsWhere(fieldType.ToString(), fieldValue.ToString());
		displayedItems = dbInterface.GetTableRecords(itemArrayPositions);
		AssignImages();

		return displayedItems;
	}

	public virtual bool ItemAlreadyInInventory(int recordID)
	{
		return dbInterface.DoesRecordExist(recordID);
	}

/******************** Field Parameters ********************/
	public virtual string GetValue(int recordID, InventoryFields fieldType, string stringType)
	{
		object tempVal = dbInterface.GetValue(recordID, (int)fieldType);
		// The last parameter only selects this overload. A value that ToBool treats as false, such
		// as null, comes back as null.
		return RuntimeServices.ToBool(tempVal) ? tempVal.ToString() : null;
	}

	public virtual string GetValueFromArray(int recordID, InventoryFields fieldType, string stringType)
	{
		object tempVal = dbInterface.GetValue(recordID, (int)fieldType);
		return RuntimeServices.ToBool(tempVal) ? tempVal.ToString() : null;
	}

	public virtual int GetValue(int recordID, InventoryFields fieldType, int intType)
	{
		object tempVal = dbInterface.GetValue(recordID, (int)fieldType);
		// A stored value that ToBool treats as false gives 0, the same result as a stored zero.
		return RuntimeServices.ToBool(tempVal) ? UnityBuiltins.parseInt(tempVal.ToString()) : 0;
	}

	public virtual float GetValue(int recordID, InventoryFields fieldType, float floatType)
	{
		object tempVal = dbInterface.GetValue(recordID, (int)fieldType);
		return RuntimeServices.ToBool(tempVal) ? UnityBuiltins.parseFloat(tempVal.ToString()) : 0;
	}

	public virtual void SetValue(int recordID, InventoryFields fieldType, int updatedValue)
	{
		dbInterface.UpdateValue(recordID, (int)fieldType, updatedValue);
	}

	public virtual void SetValue(int recordID, InventoryFields fieldType, string updatedValue)
	{
		dbInterface.UpdateValue(recordID, (int)fieldType, updatedValue);
	}

	public virtual void SetValue(int recordID, InventoryFields fieldType, float updatedValue)
	{
		dbInterface.UpdateValue(recordID, (int)fieldType, updatedValue);
	}

	public virtual void IncrementQuantityOfItem(int recordID, int quantity)
	{
		// Read-modify-write. For example, a quantity of 2 incremented by 3 becomes 5, and a
		// negative quantity lowers the count.
		var currentQuantity = GetValue(recordID, InventoryFields.quantity, intType);
		SetValue(recordID, InventoryFields.quantity, currentQuantity + quantity);
	}

/******************** Insert new inventory item ********************/
	public virtual void AddNewInventoryItem(int recordID, int typeID, int subTypeID, string name, string imgFile, string mdlFile, int value, float cycle, int xpChng, int isConsumable, int quantity)
	{
		// Initalise database entry
		dbInterface.defaultValues[0] = recordID + string.Empty;
		dbInterface.AddDefaultRecord();

		// Set values
		SetValue(recordID, InventoryFields.typeID, typeID);
		SetValue(recordID, InventoryFields.subTypeID, subTypeID);
		SetValue(recordID, InventoryFields.name, name);
		SetValue(recordID, InventoryFields.imgFile, imgFile);
		SetValue(recordID, InventoryFields.mdlFile, mdlFile);
		SetValue(recordID, InventoryFields.value, value);
		SetValue(recordID, InventoryFields.cycle, cycle);
		SetValue(recordID, InventoryFields.xpChng, xpChng);
		SetValue(recordID, InventoryFields.quantity, quantity);
		SetValue(recordID, InventoryFields.isConsumable, isConsumable);
	}

	public virtual void SyncInventoryItemToPurchasable(int recordID)
	{
		// Get the new purchasable values
		var typeID = PurchasableDB.inst.GetValue(recordID, PurchasableFields.typeID, intType);
		var subTypeID = PurchasableDB.inst.GetValue(recordID, PurchasableFields.subtypeID, intType);
		var name = PurchasableDB.inst.GetValue(recordID, PurchasableFields.name, stringType);
		var value = PurchasableDB.inst.GetValue(recordID, PurchasableFields.value, intType);
		var cycle = PurchasableDB.inst.GetValue(recordID, PurchasableFields.cycle, floatType);

		// Only type, subtype, value and cycle are overwritten; quantity, images, model and the
		// consumable flag keep their inventory values.
		SetValue(recordID, InventoryFields.typeID, typeID);
		SetValue(recordID, InventoryFields.subTypeID, subTypeID);
		SetValue(recordID, InventoryFields.value, value);
		SetValue(recordID, InventoryFields.cycle, cycle);
	}

	public virtual IEnumerator InitialiseInventoryDB()
	{
		// Wait for purchases to download
		while(!PurchasableDB.inst.dbInitialise.downloadComplete)
			yield return new WaitForSeconds(0.1f);

		// Grant default items - go through the recordIDs contained in the default items array
		for(int k = 0; k < defaultItemIDs.Length; k++)
		{
			// Shop purchase
			int recordID = defaultItemIDs[k];
			// Each default is granted with a quantity of 1. The frame yield that follows lets the
			// grant settle before the record is read back.
			ShopControl.inst.UpdateInventory(recordID, 1);
			yield return null;

			// Get these values from the items database
			string itemName = GetValue(recordID, InventoryFields.name, stringType);

			// Apply item (if applicable) depending on the item purchased
			if(defaultUse[k] == true)
				InventoryControl.inst.StartCoroutine(InventoryControl.inst.UseInventoryItem(recordID));

			// Apply special decoration settings
			var itemType = (ItemTypes)PurchasableDB.inst.GetValue(recordID, PurchasableFields.typeID, intType);

			// The type comes from the purchasable table, not from the inventory record just
			// granted.
			if(itemType == ItemTypes.decoration)
			{
				var decorationName = PurchasableDB.inst.GetValue(defaultItemIDs[k], PurchasableFields.name, stringType);
				// The match is on the exact name. Each wallpaper sets the wall and the floor to
				// the same index, 1, 2 or 3, and any other decoration gets no extra setting.
				switch(decorationName)
				{
					case "Wallpaper (Red)":
						DecorationControlDB.inst.AssignWallpaper(recordID, DecorationTypes.wallpaper, 1);
						DecorationControlDB.inst.AssignWallpaper(recordID, DecorationTypes.floor, 1);
						break;
					case "Wallpaper (Blue)":
						DecorationControlDB.inst.AssignWallpaper(recordID, DecorationTypes.wallpaper, 2);
						DecorationControlDB.inst.AssignWallpaper(recordID, DecorationTypes.floor, 2);
						break;
					case "Wallpaper (Green)":
						DecorationControlDB.inst.AssignWallpaper(recordID, DecorationTypes.wallpaper, 3);
						DecorationControlDB.inst.AssignWallpaper(recordID, DecorationTypes.floor, 3);
						break;
				}
			}
		}

		// Get scripts
		InventoryControl.inst.GetScriptID();

		// Wait for default items to be applied
		yield return null;
		// Runs one frame after GetScriptID, once all defaults have been granted and applied, so
		// the local database is synced with the full set.
		dbInterface.SyncLocalDatabase();
	}

	public virtual void Main()
	{
	}
}
