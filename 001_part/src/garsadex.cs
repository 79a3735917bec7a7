using UnityEngine;
using System.Collections;
using System;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

/// <summary>
/// Holds the pet's stat record (row 1 of its table), keeps the need bars current and writes the
/// record back every five seconds.
/// </summary>
[Serializable]
public class garsadex : MonoBehaviour 
{
	//Instance of garsadex, used to make code calls easier and reduce the amount of linked game objects
	[NonSerialized]
	public static garsadex inst;
	
	//Database interface for garsadex
	public dbinterface db;
	
	//Array of names for the fields
	private String[] guiFields;
	
	//Array of names for the stats
	private String[] guiStats;
	
	private float floatType = 0.0f;
	private int intType = 0;
	
	//This stores all of the specific variables for garsadex
	private Array garsadexStats;
	
	//This sets up the instance
	public virtual void Awake()
	{
		inst = this;
		
		garsadexStats = new Array();
	}
	
	// Use this for initialization
	public virtual IEnumerator Start ()
	{		
		var setInitialVariables = false;
		
		//This checks to see if the garsadex variables initial value has been set
		if(	db.GetTotalRecords() != 0 && UnityBuiltins.parseInt(db.GetValue(1,(int)stats.startDate).ToString()) == 0 	) setInitialVariables = true;

		// On an empty table, defaults are written and XP and the phone update time start fresh;
		// setInitialVariables stays false on this path.
		if(db.GetTotalRecords() == 0)
		{
			db.InitialiseWithDefaultValues();
			XPHelper.instance.SetCurrentXP(0.0f);
			PlayerPrefs.SetInt("LastPhoneUpdate", UnixTime.GetUnixTime());
		}
		
		//This gets the current stats from the database
		garsadexStats = db.GetRecord(1);
		
		//This is the first time garsadex is loading - set the inital variables coming from the initial stats set in the server
		if(setInitialVariables)
		{
			// startDate and lastUpdate are written both to the database and to the cached record,
			// because SyncDatabase later overwrites the table from the cache.
			db.UpdateValue(1,(int)stats.startDate,UnixTime.GetUnixTime());
			db.UpdateValue(1,(int)stats.lastUpdate,UnixTime.GetUnixTime());
			Set(stats.startDate, UnixTime.GetUnixTime() );
		 	Set(stats.lastUpdate, UnixTime.GetUnixTime() );
			
			db.UpdateValue(1,(int)stats.mobileDeviceID,iPhoneSettings.uniqueIdentifier);
			Set(stats.mobileDeviceID, iPhoneSettings.uniqueIdentifier );
		}

		// The periodic save only starts here when the database was not set up through the server.
		if(!Startup.inst.initialisedDBThroughServer) StartCoroutine("SyncDatabase");
		
		//Set the initial values of the satus bars based on time elapsed
		yield return new WaitForSeconds(1.0f);

		UpdateStatusBar(stats.hunger, Get(stats.hunger));
		UpdateStatusBar(stats.sleep, Get(stats.sleep));
		UpdateStatusBar(stats.smart, Get(stats.smart));
		UpdateStatusBar(stats.fitness, Get(stats.fitness));
		UpdateStatusBar(stats.entertainment, Get(stats.entertainment));
		UpdateStatusBar(stats.hygiene, Get(stats.hygiene));
	}
	
	public virtual void RestoreClothes()
	{
		var outfitID = (int)Get(stats.currentOutfit);
		var hatID = (int)Get(stats.currentHat);
		var maskID = (int)Get(stats.currentMask);
		
		InventoryControl.inst.StartCoroutine_Auto( InventoryControl.inst.UseInventoryItem(outfitID) );
		InventoryControl.inst.StartCoroutine_Auto( InventoryControl.inst.UseInventoryItem(hatID) );
		InventoryControl.inst.StartCoroutine_Auto( InventoryControl.inst.UseInventoryItem(maskID) );
	}
	
	public virtual string GetDeviceID()
	{
		return (string)db.GetValue(1,1);
	}
	
	//Returns a float value of the variable associated with the enum
	public virtual float Get(stats field)
	{
		return UnityBuiltins.parseFloat(garsadexStats[(int)field].ToString());
	}
	
	//Sets the value of a stat enum with a float
	public virtual void Set(stats field, float value)
	{
		// Only the float overload redraws a status bar; the int and string overloads change the
		// cached value alone.
		garsadexStats[(int)field] = value;
		UpdateStatusBar(field, value);
	}
	
	//Sets the value of a stat enum with an int
	public virtual void Set(stats field, int value)
	{
		garsadexStats[(int)field] = value;
	}
	
	//Sets the value of a stat enum with a string
	public virtual void Set(stats field, string value)
	{
		garsadexStats[(int)field] = value;
	}
	
	//This sets the last update time of garsadex
	public virtual void SetLastUpdate()
	{
		Set(stats.lastUpdate,  UnixTime.GetUnixTime());
	}
	
	//This returns the last update time of garsadex
	public virtual int GetLastUpdate()
	{
		// lastUpdate is read directly; a stored 0 (never set) is treated as now, so the elapsed time
		// is zero.
		var theTime = UnityBuiltins.parseInt(garsadexStats[(int)stats.lastUpdate].ToString());
		if(theTime == 0) theTime = UnixTime.GetUnixTime();
		return theTime;
	}
	
	//This updates the status bar of garsadex
	private void UpdateStatusBar(stats field, float value)
	{	
		switch(field)
		{
			case stats.hunger:
				StatusBarControl.inst.UpdateStatusBar(StatusBars.hunger, value);
				break;
			case stats.sleep:
				StatusBarControl.inst.UpdateStatusBar(StatusBars.sleep, value);
				break;
			case stats.smart:
				StatusBarControl.inst.UpdateStatusBar(StatusBars.smart, value);
				break;
			case stats.fitness:
				StatusBarControl.inst.UpdateStatusBar(StatusBars.fitness, value);
				break;
			case stats.entertainment:
				StatusBarControl.inst.UpdateStatusBar(StatusBars.entertainment, value);
				break;
			case stats.hygiene:
				StatusBarControl.inst.UpdateStatusBar(StatusBars.hygiene, value);
				break;
		}
	}
	
	public virtual IEnumerator SyncDatabase()
	{
		while(db.ReadFullTable().Count == 0) yield return null;
		while(true)
		{ 
			yield return new WaitForSeconds(5.0f);
			// Every five seconds the cached stats are saved, then reread so the cache matches what
			// the database holds.
			db.UpdateEntry(garsadexStats);
			garsadexStats = db.GetRecord(1);
		}
	}
}
