/*
 * Wraps a purchasable-items table reached through a dbinterface, giving typed field reads and
 * writes, filtered ID queries and the download of each server item's preview image and asset
 * bundle. Start changes the mdlFile extraction name, checks which items already have their files
 * on disk, then syncs the local database. DownloadNewPurchasables pulls server records, waits
 * until they arrive, then opens the shop download screen or starts the main game.
 * DownloadItemAssets runs the image and bundle coroutines side by side; both increase currentItems
 * and notify DownloadShopItemsControl for each item. The query methods store their records in
 * displayedItems, and AssignImages fills displayedImages at the same indexes.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using UnityScript.Lang;

public class PurchasableDB : MonoBehaviour
{
	[System.NonSerialized]
	public static PurchasableDB inst;
	public dbinterface db;
	public dbTableServerInitialise dbInitialise;
	public UnityScript.Lang.Array[] displayedItems;
	public Texture2D[] displayedImages;
	/// <summary>
	/// Not assigned by the code shown; it and the two fields below are passed only to choose which
	/// GetValue overload runs.
	/// </summary>
	private string stringType;
	private int intType;
	private float floatType;
	private UnityScript.Lang.Array[] purchasables;
	/// <summary>
	/// Flipped by the P key in Update: while false, the next press sets assetsLocal to 0 on every
	/// record; while true, it sets them back to 1.
	/// </summary>
	private bool turnedOff;
	/// <summary>
	/// Two downloads per item, one image and one bundle, so three undownloaded items give 6.
	/// </summary>
	private int totalItems;
	private int currentItems;
	
	public virtual void Awake()
	{
		inst = this;
		{
			// Starts empty so that AssignImages sees a length of 0 before any query has run.
			displayedItems = new UnityScript.Lang.Array[0];
		}
	}
	
	public virtual IEnumerator Start()
	{
		// Stores the name "mdlFileAndroid" in the mdlFile slot of the extraction field list, so
		// later lookups through that list use the Android-suffixed name.
		dbInitialise.jsonHashtableExtract.fields[(int)PurchasableFields.mdlFile] = PurchasableFields.mdlFile.ToString() + "Android";
		yield return new WaitForSeconds(1);
		// The list is discarded here; the call runs for its side effect of setting assetsLocal to
		// 1 on items whose files are already present.
		if (Application.loadedLevelName != "MainGame")
		{
			GetUndownloadedItemIDs();
		}
		yield return null;
		yield return null;
		db.SyncLocalDatabase();
		yield return null;
	}
	
	public virtual void Update()
	{
		if (Input.GetKeyDown("p"))
		{
			int i = 0;
			UnityScript.Lang.Array itemIDs = GetFullItemIDList();
			if (!turnedOff)
			{
				for (i = 0; i < itemIDs.length; i++)
				{
					int itemID = UnityBuiltins.parseInt(itemIDs[i].ToString());
					SetValue(itemID, PurchasableFields.assetsLocal, 0);
				}
			}
			else
			{
				for (i = 0; i < itemIDs.length; i++)
				{
					int itemID = UnityBuiltins.parseInt(itemIDs[i].ToString());
					SetValue(itemID, PurchasableFields.assetsLocal, 1);
				}
			}
			turnedOff = !turnedOff;
		}
	}
	
	public virtual void DownloadNewPurchasables()
	{
		dbInitialise.GetServerRecords();
		StartCoroutine("WaitForDBUpdate");
	}
	
	public virtual IEnumerator WaitForDBUpdate()
	{
		Debug.Log("Waiting for db to update");
		// Polls once per frame; if downloadComplete never becomes true, this coroutine never moves
		// on.
		while (dbInitialise.downloadComplete != true)
		{
			yield return null;
		}
		// ServerUpdateControl is optional; when it is absent, this second wait is skipped.
		if (ServerUpdateControl.inst != null)
		{
			while (ServerUpdateControl.inst.isCompleted != true)
			{
				yield return null;
			}
		}
		// Besides counting, this call sets assetsLocal to 1 on any items it finds already stored
		// locally.
		if (GetUndownloadedItemIDs().length > 0)
		{
			if (DownloadShopItemsControl.inst != null)
			{
				DownloadShopItemsControl.inst.Display();
			}
			else
			{
				// With no download screen in the scene, pending items are left as they are and
				// loading passes to Startup.
				Startup.inst.AllowLoadLevel(true);
				Startup.inst.StartCoroutine(Startup.inst.LoadMainGame());
			}
		}
		else
		{
			Debug.Log("No items to download");
			if (DownloadShopItemsControl.inst != null)
			{
				DownloadShopItemsControl.inst.StartCoroutine(DownloadShopItemsControl.inst.NoItemsToDownload());
			}
		}
	}
	
	public virtual void DownloadItemAssets()
	{
		UnityScript.Lang.Array itemIDs = GetUndownloadedItemIDs();
		// Items whose image is not a URL never reach this list, so every listed item expects both
		// downloads.
		totalItems = itemIDs.length * 2;
		StartCoroutine(DownloadImages(itemIDs));
		StartCoroutine(DownloadNewAssetBundles(itemIDs));
		DownloadShopItemsControl.inst.SetTotalDownloads(totalItems);
	}
	
	private IEnumerator DownloadImages(UnityScript.Lang.Array idArray)
	{
		int i = 0;
		while (i < idArray.length)
		{
			int recordID = UnityBuiltins.parseInt(idArray[i].ToString());
			string originalImagePath = GetValue(recordID, PurchasableFields.imgFile, stringType);
			// Only items whose image path starts with "http" are fetched and counted; other paths
			// are skipped without progress.
			if (originalImagePath.IndexOf("http") == 0)
			{
				string fileName = Statics.purchasableFileNamePrefix + recordID;
				if (!TextureImportExport.inst.FileExists(fileName))
				{
					TextureImportExport.inst.StartCoroutine(TextureImportExport.inst.DownloadAndSaveTexture(originalImagePath, fileName));
					yield return null;
					// Waits on the handler's single isDownloading flag, so images download one at
					// a time.
					while (TextureImportExport.inst.isDownloading)
					{
						yield return null;
					}
					yield return null;
				}
				// Counted whether the file was just downloaded or was already on disk.
				currentItems++;
				DownloadShopItemsControl.inst.StartCoroutine(DownloadShopItemsControl.inst.ItemDownloaded());
			}
			i++;
		}
	}
	
	private IEnumerator DownloadNewAssetBundles(UnityScript.Lang.Array idArray)
	{
		int i = 0;
		while (i < idArray.length)
		{
			int recordID = UnityBuiltins.parseInt(idArray[i].ToString());
			// The model URL comes from the mdlFile field.
			string originalModelPath = GetValue(recordID, PurchasableFields.mdlFile, stringType);
			if (originalModelPath.IndexOf("http") == 0)
			{
				string fileName = Statics.purchasableFileNamePrefix + recordID;
				// Bundles are saved under the same prefix-plus-ID name as images, and the
				// existence check uses that name.
				if (!AssetBundleHandler.inst.AssetExistsLocally(fileName))
				{
					AssetBundleHandler.inst.StartCoroutine(AssetBundleHandler.inst.DownloadAndSaveAssetBundle(originalModelPath, fileName));
					yield return null;
					while (AssetBundleHandler.inst.isDownloading)
					{
						yield return null;
					}
				}
				yield return null;
				currentItems++;
				DownloadShopItemsControl.inst.StartCoroutine(DownloadShopItemsControl.inst.ItemDownloaded());
			}
			i++;
		}
	}
	
	public virtual void AssignImages()
	{
		int i;
		// Sized from displayedItems, so call this only after a query has filled that array.
		displayedImages = new Texture2D[this.displayedItems.Length];
		for (i = 0; i < this.displayedItems.Length; i++)
		{
			int recordID = UnityBuiltins.parseInt(this.displayedItems[i][(int) PurchasableFields.id].ToString());
			string originalImagePath = GetValue(recordID, PurchasableFields.imgFile, stringType);
			//if original image path is a URL, its a server item, otherwise we'll have to get it from the local resources
			if (originalImagePath.IndexOf("http") == 0)
			{
				string fileName = Statics.purchasableFileNamePrefix + recordID;
				displayedImages[i] = TextureImportExport.inst.RetrieveLocalTexture(fileName);
			}
			else
			{
				// The item type's enum name gives the resource subfolder, so a path reads
				// ItemPreviewImages/<type name>/<imgFile>; a missing resource leaves that slot
				// null.
				ItemTypes itemType = (ItemTypes) GetValue(recordID, PurchasableFields.typeID, intType);
				string folderPath = itemType.ToString();
				string resourceFilePath = GetValue(recordID, PurchasableFields.imgFile, stringType);
				displayedImages[i] = (Texture2D) Resources.Load("ItemPreviewImages/" + folderPath + "/" + resourceFilePath);
			}
		}
	}
	
	public virtual int GetTotalItems()
	{
		return db.GetTotalRecords();
	}
	
	public virtual UnityScript.Lang.Array[] GetAllPurchasableItems()
	{
		UnityScript.Lang.Array itemIDs = GetFullItemIDList();
		displayedItems = db.GetTableRecords(itemIDs);
		return displayedItems;
	}
	
	public virtual UnityScript.Lang.Array GetFullItemIDList()
	{
		return db.GetAllRecordIDs();
	}
	
	//Get just the ids of the items
	public virtual UnityScript.Lang.Array GetItemIDListWhere(PurchasableFields fieldType, object fieldValue)
	{
		// Matches the given field and also requires deleteFlag to be 0, so deleted records are
		// left out.
		UnityScript.Lang.Array fields = new UnityScript.Lang.Array(new object[]{UnityBuiltins.parseInt((int) fieldType), UnityBuiltins.parseInt((int) PurchasableFields.deleteFlag)});
		UnityScript.Lang.Array fieldValues = new UnityScript.Lang.Array(new object[]{fieldValue, 0});
		UnityScript.Lang.Array itemIDs = db.GetRecordIDsWhere(fields, fieldValues);
		// Side effect: displayedItems is replaced with the matching records, even though only the
		// IDs are returned.
		displayedItems = db.GetTableRecords(itemIDs);
		return itemIDs;
	}
	
	//Get the full item records that match the field & value
	public virtual UnityScript.Lang.Array[] GetSelectedItems(PurchasableFields fieldType, object fieldValue)
	{
		UnityScript.Lang.Array fields = new UnityScript.Lang.Array(new object[]{UnityBuiltins.parseInt((int) fieldType), UnityBuiltins.parseInt((int) PurchasableFields.deleteFlag)});
		UnityScript.Lang.Array fieldValues = new UnityScript.Lang.Array(new object[]{fieldValue, 0});
		UnityScript.Lang.Array itemIDs = db.GetRecordIDsWhere(fields, fieldValues);
		displayedItems = db.GetTableRecords(itemIDs);
		return displayedItems;
	}
	
	/// <summary>
	/// Passes the filters straight through: no deleteFlag filter is added and displayedItems is
	/// left unchanged.
	/// </summary>
	public virtual UnityScript.Lang.Array GetItemIDListWhere(UnityScript.Lang.Array fields, UnityScript.Lang.Array fieldValues)
	{
		return db.GetRecordIDsWhere(fields, fieldValues);
	}
	
	public virtual void SetupItemsFromIDList(UnityScript.Lang.Array itemIDs)
	{
		// Refreshes the records and their images together so that displayedImages keeps the same
		// indexes as displayedItems.
		displayedItems = db.GetTableRecords(itemIDs);
		AssignImages();
	}
	
	public virtual string GetValue(int recordID, PurchasableFields field, string stringType)
	{
		return db.GetValue(recordID, (int) field).ToString();
	}
	
	public virtual int GetValue(int recordID, PurchasableFields field, int intType)
	{
		object value = db.GetValue(recordID, (int) field);
		// The stored value is read as text, then parsed.
		return UnityBuiltins.parseInt(value.ToString());
	}
	
	public virtual float GetValue(int recordID, PurchasableFields field, float floatType)
	{
		object value = db.GetValue(recordID, (int) field);
		return UnityBuiltins.parseFloat(value.ToString());
	}
	
	public virtual int GetIDFromName(string name)
	{
		// Returns the first matching ID, or -1 when none match; deleted records are not filtered
		// out here.
		UnityScript.Lang.Array matchIDs = db.GetRecordIDsWhere(PurchasableFields.name.ToString(), name);
		if (matchIDs.length > 0)
		{
			int itemID = UnityBuiltins.parseInt(matchIDs[0].ToString());
			return itemID;
		}
		return -1;
	}
	
	public virtual void SetValue(int recordID, PurchasableFields field, object updatedValue)
	{
		db.UpdateValue(recordID, (int) field, updatedValue);
	}
	
	public virtual bool IsPurchasableAvailable(int recordID)
	{
		int assetsLocal = GetValue(recordID, PurchasableFields.assetsLocal, intType);
		// Only a stored value of exactly 1 counts as available.
		return assetsLocal == 1;
	}
	
	/// <summary>
	/// Scans records whose deleteFlag is "0". A URL image with typeID 0 needs only its image file;
	/// other types need both the image and the bundle. A non-URL image counts as local.
	/// </summary>
	private UnityScript.Lang.Array GetUndownloadedItemIDs()
	{
		UnityScript.Lang.Array recordIDs = db.GetRecordIDsWhere(PurchasableFields.deleteFlag.ToString(), "0");
		UnityScript.Lang.Array undownloadedIDs = new UnityScript.Lang.Array();
		for (int i = 0; i < recordIDs.length; i++)
		{
			int recordID = UnityBuiltins.parseInt(recordIDs[i].ToString());
			int assetsLocal = GetValue(recordID, PurchasableFields.assetsLocal, intType);
			bool isLocal = false;
			string saveLocation = Statics.purchasableFileNamePrefix + recordID;
			string imagePath = GetValue(recordID, PurchasableFields.imgFile, stringType);
			if (imagePath.IndexOf("http") == 0)
			{
				int typeID = GetValue(recordID, PurchasableFields.typeID, intType);
				if (typeID == 0)
				{
					if (TextureImportExport.inst.FileExists(saveLocation))
					{
						isLocal = true;
					}
				}
				else
				{
					if (TextureImportExport.inst.FileExists(saveLocation) && AssetBundleHandler.inst.AssetExistsLocally(saveLocation))
					{
						isLocal = true;
					}
				}
			}
			else
			{
				isLocal = true;
			}
			// Example: files present with flag 0 → the flag is set to 1 and the ID is not
			// returned. Files missing with flag 0 → the ID is returned. A flag of 1 is never
			// returned, even if the files are gone.
			if (isLocal && assetsLocal == 0)
			{
				SetValue(recordID, PurchasableFields.assetsLocal, 1);
			}
			else
			{
				if (assetsLocal == 0)
				{
					undownloadedIDs.Push(recordID);
				}
			}
		}
		return undownloadedIDs;
	}
}
