using UnityEngine;
using System.Collections;
using System.IO;
using System;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

/// <summary>
/// Downloads a table's new rows from the server and merges them into the local database in
/// update-time order.
/// </summary>
[System.Serializable]
public class dbTableServerInitialise : MonoBehaviour 
{
    public string linkedTableName;
	public dbinterface dbInterface;
	public JSONHashtableExtract jsonHashtableExtract;
	public bool downloadComplete = false;
	
	public Array recordsChanged;
	
	private int lastUpdatedFieldID;
	private int deleteFieldID;
	
	//This sets up the class variables when the game is started
	public virtual void Awake()
	{
		lastUpdatedFieldID = -1;
		deleteFieldID = -1;
		 
		// Scanning downward means the lowest index named lastUpdated wins if the name appears more
		// than once; -1 stays if it is absent.
		for(var i = dbInterface.fields.Length-1; i>-1; i--)
			if(dbInterface.fields[i] == "lastUpdated") lastUpdatedFieldID = i;
		
		recordsChanged = new Array();
		
		jsonHashtableExtract.SetFields(dbInterface.fields);
	}
	
	//This sets up the call to get new server data
	public virtual void GetServerRecords()
	{
		StartCoroutine(GetNewServerRecords());	
	}
	
	public virtual void CancelGetServerRecords() 
	{
		StopAllCoroutines();	
	}
	
	//This calls the server and passes the returned JSON string on to be added
	private IEnumerator GetNewServerRecords()
	{
		downloadComplete = false;
		RESTClient.inst.setDebug = true;
		while(!RestClientInterface.inst.hasInternetConnectivity)
			yield return new WaitForSeconds(0.25f);
		
		yield return new WaitForSeconds(2.0f);
		
		int currentDBTotal = dbInterface.GetTotalRecords();
		int tableLastUpdated = dbInterface.GetHighestValueInField(lastUpdatedFieldID);
        // The stored offset is added to the newest local timestamp, so a table that just synced
        // asks from one past its last seen value.
        tableLastUpdated += PlayerPrefs.GetInt(linkedTableName + "CacheAppend", 0);
		int pollID = RESTClient.inst.callGet("/authenticate/" + linkedTableName + "/index/" + tableLastUpdated);
		Debug.Log("/authenticate/" + linkedTableName + "/index/" + tableLastUpdated);
		string pollValue = string.Empty;
		// An empty string means the request is still pending; polling every 0.1 seconds continues
		// until a value or "Error" arrives.
		while(pollValue == string.Empty)
		{
			pollValue = RESTClient.inst.pollValue(pollID);
			yield return new WaitForSeconds(0.1f);
		}
		
		if(pollValue == "Error") Debug.Log("Error downloading " + linkedTableName);
		else
		{
			Debug.Log(pollValue);
			string filePath = ApplicationPath.GetDocumentsPath() + linkedTableName + ".txt";
			if(File.Exists(filePath)) File.Delete(filePath);
		}
		// This runs even after "Error", with no records, so the sync still ends.
		StartCoroutine("AddNewEntries", pollValue == "Error" ? string.Empty : pollValue);
	}
	
	//This adds the new server entries to the client database
	public virtual IEnumerator AddNewEntries(string jsonData)
	{
		jsonHashtableExtract.ExtractJSONHash(jsonData);
		
		var i = 0;
		var total = jsonHashtableExtract.recordStrings.Length;
		if(ServerUpdateControl.inst) ServerUpdateControl.inst.IncrementTotal(total);
		
		var recordStorage = new System.Collections.ArrayList();
		var timeStampStorage = new Array();
		
		//The position of the string in the table is stored with the timestamp of the final update so that they can be reordered by update time, oldest first
		for(i = 0; i < total; i++)
		{
			// Each record is one pipe-separated line, and its columns are in the same order as
			// dbInterface.fields.
			var recordValues  = (Array)jsonHashtableExtract.recordStrings[i].Split("|"[0]);
			recordStorage.Add(recordValues);
			timeStampStorage.Push(recordValues[lastUpdatedFieldID]);
		}
		
		
		var sortedIndices = SortEntriesAscending(timeStampStorage);
		
		for(i = 0; i < total; i++)
		{
            // This loop reuses i, so once it finishes the outer loop's condition is false and the
            // outer body runs only once.
            for (i = 0; i < total; i++)
            {
                // The offset is cleared as soon as any record is applied.
                PlayerPrefs.SetInt(linkedTableName + "CacheAppend", 0);
                var records = (Array)recordStorage[UnityBuiltins.parseInt(sortedIndices[i].ToString())];
                
                if (!dbInterface.DoesRecordExist(UnityBuiltins.parseInt(records[0].ToString())))
                    dbInterface.InsertRow(records);
                else
                {
                    dbInterface.UpdateEntry(records);
                    // Only rows that already existed are recorded as changed, identified by their
                    // first column.
                    recordsChanged.Push(records[0]);
                }
                
				if(ServerUpdateControl.inst) ServerUpdateControl.inst.RecordUpdated();
				yield return null;
            }
		}
		
		dbInterface.SyncLocalDatabase();
		
		yield return null;
		yield return null;
		
		downloadComplete = true;
        
        // The offset is incremented after a run that applied records, so it ends at 1; a run with
        // none leaves it.
        if(total > 0) PlayerPrefs.SetInt(linkedTableName + "CacheAppend", PlayerPrefs.GetInt(linkedTableName + "CacheAppend", 0) +1);
	}
	
	//This returns the indices of the array ordered by time stamp, oldest first
	private Array SortEntriesAscending(Array records)
	{
		//Store indices
		var i = 0;
		var order = new Array();
		for(i = 0; i < records.length; i++)
			order.Push(i);

		//Store index time stamps
		var timeStamps = new int[records.length];
		for(i = 0; i < timeStamps.Length; i++)
			timeStamps[i] = UnityBuiltins.parseInt(records[i].ToString());
		
		var pass = true;
		while(pass)
		{
			pass = false;
			for(i = 1; i < timeStamps.Length; i++)
			{
				if(timeStamps[i] < timeStamps[i-1])
				{
					pass = true;
					var t = timeStamps[i]; timeStamps[i] = timeStamps[i-1]; timeStamps[i-1] = t;
					var o = order[i]; order[i] = order[i-1]; order[i-1] = o;
				}
			}	
		}
		return order;	
	}
}
