using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
	
public class dbinterface : MonoBehaviour 
{
	/****** REMEMBER TO CHANGE CLASSNAME AFTER PASTING FILE contents *******/
	/* In order to use the Database functionality simply paste this file in the Assets/Scripts folder
	 * and replace the constants below to define your database. Then simply call its methods from another
	 * script with:
	 *   :
	 *   GameObject db = Instantiate(General_DB, new Vector3(0,0,0), Quaternion.identity) as GameObject;
	 *   :
	 *   db.GetComponent<dbinterface>().InsertRow(new Array());
	 *   :
	 *   ***************************************************************************************************/
	
	
	/**** Important -> Remember to replace data structure below with your own ****/
				public string DatabaseName = "TestDB.sqdb";
				public string TableName = "TestTable";
				private string[] firstNames; 		// Declared but not set
				public bool display; 				// To display table contents in onGUI 	
	
				public string[] fields; 			// These 3 arrays should be equal in length 
				public string[] fieldTypes;			// and each should relate to one another
				public string[] defaultValues;
				
				public bool[] encryptionFields;		// List of fields to encrypt

				public string password 	= "password";
				public string salt 		= "salt";
	
	
	
	private dbAccess db;						// This holds the database access functionality
	public ArrayList databaseData;				// This holds all the data in the database
	private int lastUpdatedRecord = -100;		// Used in the transfer of data type information
	private int DatabaseEntryStringWidth = 100; // Used in our onGUI table cell width
												
												// onGUI - Custommisable
	private Vector2 scrollPosition;				// This holds the scrollposition for the table
	private bool editMode;						// This is in order to hide creation 
	private string[] newRecord;					// A new record
	private string[] editedRecord;				// An edited (existing) record
	private int recordToDelete;					// The id of a record to update
	private int idToRetrieve;					// Structures used to search records
	private int currentSearchField;				// Search field
	private string searchValue;					// Search value
	
/*   
 * 	 database functionality:
 * 
 *  	 InsertRow(Array) 
 *   --> ArrayList ReadFullTable()
 *  	 int GetHighestID()
 *  	 UpdateEntry(Array)
 *  	 DeleteRecord(int)								
 * 	   > object GetValue(int, int)
 *  	 UpdateValue(int, int, object)
 *  	 DeleteTableContents()
 *   > Array GetRecord(int)
 *   > GetRecordValue(int,int)
 *   > GetTableRecord(int)
 *   > Array[] GetTableRecords(Array recordIDs)
 *   
 *   > int GetValueInt(int recordID, int) 
 *   > Array GetAllRecordIDs()
 *   
 *   > Array GetRecordIDsWhere(string whereField, string whereValue)
 *   > GetRecordIDsWhere(Array whereFields, Array whereValues)
 *   > Array GetRecordIDsLike(string likeField, string likeValue)
 * */
	
	
	
	void Awake()
	{
		databaseData = new ArrayList();
		
		// open database if it exists, otherwise create the database
		db = new dbAccess();
		db.OpenDB(DatabaseName);
	
		int i;
		Array fielTemp = new Array();
		for(i = 0; i < fields.Length; i++)
			fielTemp.Push(fields[i]);
	
		Array fieldTypesTemp = new Array();
		for(i = 0; i < fieldTypes.Length; i++)
			fieldTypesTemp.Push(fieldTypes[i]);
	
		// Now create the table (will not write over if same name given)
		try{
			// An exception here is ignored, so an existing table is kept as it is.
			db.CreateTable(TableName, fielTemp, fieldTypesTemp );}
		catch(System.Exception) {}
		
		databaseData = new ArrayList();
		databaseData = ReadFullTable();
	}
	
	
	
	void Start()
	{
		newRecord 		= new string[defaultValues.Length];
		editedRecord 	= new string[defaultValues.Length];
		
		for(int i = 0; i < defaultValues.Length; i++)
		{
			newRecord[i] 		= defaultValues[i];
			editedRecord[i] 	= defaultValues[i];
		}
	}
	
	
	
	/****  Basic Row creation , Remember to replace string array for your own numbers ****/
	public void InsertRow(Array values)
	{
		// Values are encrypted in place, so the caller's array is changed.
		values = EncryptRecord(values);
		
		for(int i = 0; i < values.length; i++)
		{
			// Every value goes in as its plain string form; dbAccess binds it as a parameter, so
			// text needs no quoting.
			values[i] = ""+values[i]+"";
		}
		
		db.InsertInto(TableName, values);
	}
	
	
	
	/****  Returns A full array of the table in its current state ****/
	public ArrayList ReadFullTable()
	{
		ArrayList ret = db.ReadFullTable(TableName);
		
		// Decryption happens before IDs are parsed, so field 0 must be parseable after decryption.
		ret = DecryptRecords(ret);
		
		int highestID 	= GetHighestID(ret);
		
		var dbSortedList = new ArrayList();
		// The list is pre-filled with nulls up to the highest ID so each row can be placed by ID,
		// e.g. IDs 1, 2 and 5 give five slots with indices 2 and 3 left null.
		for(int i = 0; i < highestID; i++){
			dbSortedList.Add(null);
		}
		
		foreach(object item in ret)
		{
			Array row = ToRecord(item);
			int id = System.Int32.Parse(row[0].ToString());
			// Row IDs are 1-based, so record N sits at index N-1 and unused IDs stay null; later
			// lookups index the list directly by ID.
			dbSortedList[id-1] = row;
		}
		
		return dbSortedList;
	}
	
	
	
	/*** Convert a returned database row into a record array ***/
	private Array ToRecord(object row)
	{
		if(row == null || row is Array)
			return (Array)row;
		
		Array record = new Array();
		foreach(object field in (IEnumerable)row)
			record.Push(field);
		
		return record;
	}
	
	
	
	/****  Find the highest ID in the returned database table ****/
	public int GetHighestID()
	{
		int ret = 0;
		
		foreach(Array row in databaseData)
		{
			// Deleted records leave null slots, which hold no ID.
			if(row == null) continue;
			int id = System.Int32.Parse(row[0].ToString());
			if(id > ret)
				ret = id;
		}
		
		return ret;
	}
	
	
	
	/*** Overloaded version of above function used on selected filtered lists ***/
	int GetHighestID(ArrayList dataArray)
	{
		int ret = 0;
		
		foreach(object item in dataArray)
		{
			Array row = ToRecord(item);
			int id = System.Int32.Parse(row[0].ToString());
			if(id > ret)
				ret = id;
		}
		
		return ret;
	}
	
	
	
	/*** Retrive the higherest value in a specified field ***/
	public int GetHighestValueInField(int fieldID)
	{
		int ret = 0;
		
		foreach(Array row in databaseData)
		{
			if(row != null)
			{
				int val = System.Int32.Parse(row[fieldID].ToString());
				if(val > ret)
					ret = val;
			}
		}
		
		return ret;
	}
	
	
	
	/*** A method for resyncing the locally stored version of the database to the sqldb version ***/
	public void SyncLocalDatabase()
	{
		databaseData = ReadFullTable();
	}
	
	
	
/* **************************** Node Updating Functions ************************** 
 * 
 * An update to an existing record changes the local copy straight away and is   *
 * written to the database one frame later. Repeated updates to the same record  *
 * within that window only result in one update being written to the database   *
 * (as they would just be overwritten anyway).                                   */
	
	public void UpdateValue(int recordID, int field, object value)
	{
		// The check only guards the upper bound; a recordID of 0 or less still indexes out of
		// range, and a null slot fails the cast's use.
		if(databaseData.Count >= recordID){
			Array newrecord = (Array) databaseData[recordID-1];
			newrecord[field] = value;
			databaseData[recordID-1] = newrecord;
			
			// Only the first update to a record within a frame starts a write; later ones just
			// change the shared local array, which the pending coroutine writes once. An update to
			// a different record in the same frame replaces lastUpdatedRecord, so a later change
			// back to the first record starts a second write.
			if(recordID != lastUpdatedRecord)
			{
				lastUpdatedRecord = recordID;
				StartCoroutine(WriteRecord(newrecord));
			}
		}
	}
	
	
	
	/*** Yields for a frame in order to delay writing update to the database. This is in place
	 * to combine multiple updates to the same entry into a single entry, rather than all writing to
	 * the database one after the other. Only the value of the newest update will be written to the
	 * database in this design. 
	 * 
	 * 'lastUpdatedRecord' is set to -100 so that the delay queue can continue after the yield has returned ***/
	private IEnumerator WriteRecord(Array record)
	{
		// Waiting one frame lets every update made this frame land in the local record first.
		yield return null;
		// Reset before writing so that the next update to this record, even in the following
		// frame, schedules a fresh write.
		lastUpdatedRecord = -100;
		UpdateEntry(record);
	}
	
	
	
	/*** a public version of above - used on instantiated entries ***/
	public void WriteRecord(int id)
	{
		UpdateEntry(GetRecord(id));
	}
	
	
	
	/* ********************************* Get Methods ************************************ */
	
	
	/*** Get the parsed version of the returned value (int) ***/
	public int GetValueInt(int recordID, int field)
	{
		object value = GetValue(recordID, field);
		// A missing value, null or an empty string, gives -1 instead of a parse; a stored 0 gives 0.
		return (value != null && value.ToString() != "") ? int.Parse(value.ToString()) : -1;
	}
	
	
	
	/*** Return a single field's value ***/
	public object GetValue(int recordID, int field)
	{
		if(databaseData.Count == 0)
			databaseData = ReadFullTable();
		
		if(databaseData.Count > 0){
			// IDs below 1 return null rather than indexing before the list start.
			if(recordID - 1 < 0) return null;
			
			Array row = (Array)databaseData[recordID - 1];
		
			if(row != null){
				object item = row[field];
				return item;
			}
			else
				return null;
		}
	
		return null;
	}
	
	
	
	/*** Retrieve a whole record ***/
	public Array GetRecord(int recordID)
	{
		// if there is less than two active records - resync the local database version
		if(databaseData.Count < 2)
			databaseData = ReadFullTable();
		
		return (Array)databaseData[recordID - 1];
	}
	
	
	
	/*** Find the first empty slot in the local copy of the database ***/
	public int FindFreeSlot()
	{
		for(int i = 0; i < databaseData.Count; i++)
		{
			if(databaseData[i] == null)
				return i+1;
		}
		
		// With no gaps, the next ID after the highest is used; an empty cache gives 1.
		return GetHighestID(databaseData) + 1;
	}
	
	
	
	/*** Delete the contents of the table ***/
	public void DeleteTableContents()
	{
		db.DeleteTableContents(TableName);
	}
	
	
	
	/*** Update an entire record ***/
	public void UpdateEntry(Array values)
	{
		Array copy = new Array();
		
		for(int i = 0; i < values.length; i++)
			copy.Push(values[i]);
		
		// The copy is encrypted, so the cached record held in databaseData keeps its plain values.
		copy = EncryptRecord(copy);
		
		for(int i = 0; i < copy.length; i++)
		{
			// Only indices covered by fieldTypes become strings; extra values pass through unchanged.
			if(i < fieldTypes.Length){
				copy[i] = ""+copy[i].ToString()+"";
			}
		}
		
		// Field 0 of the record is used as the ID for the update.
		db.UpdateRecord(TableName, copy[0].ToString(), (Array)fields, copy);
	}
	
	
	
	/*** Update a single database value ***/
	/* !!! Always posts to the live database, careful when in play mode !!! */
	public void UpdateDBValue(int recordIndex, int fieldIndex, object value)
	{				
		string valueToInsert = value.ToString();
		
		// Fields beyond the end of encryptionFields are stored unencrypted.
		if(encryptionFields.Length > fieldIndex && encryptionFields[fieldIndex])
			valueToInsert = Encryption.EncryptString(valueToInsert, password, salt);
		
		db.UpdateValue(TableName, recordIndex + "", fields[fieldIndex], valueToInsert);
	}
	
	
	
	/*** Insert a basic record, used to initiate a new record ***/
	public void InitialiseWithDefaultValues()
	{
		int totalRecords = GetTotalRecords();
		
		if(totalRecords == 0)
			InsertRow((Array)defaultValues);
	}
	
	
	
	/*** Insert a basic record, used to initiate a new record, including modifications for multiple records  ***/
	public void AddDefaultRecord()
	{
		InsertRow((Array)defaultValues);

		databaseData = ReadFullTable();
		
		// After the first default record, every field but the first is reset to "0" for records
		// added later; this changes the public defaultValues array.
		for(int i = 1; i < defaultValues.Length; i++)
			defaultValues[i] = "0";
	}
	
	
	
	/*** Return the number of active (non-empty) records in the current database ***/
	public int GetTotalRecords()
	{
		int totalRecords = 0;
		
		if(databaseData.Count < 2) databaseData = ReadFullTable();
		
		for(int i = 0; i < databaseData.Count; i++)
		{
			if(databaseData[i] != null)
				totalRecords ++;
		}
		
		return totalRecords;
	}
	
	
	
	/*** Return a table's record with all its members ***/
	public Array GetTableRecord(int recordID)
	{
		if(databaseData.Count < 2) databaseData = ReadFullTable();
		
		return (Array)databaseData[recordID-1];
	}
	
	
	
	/*** Return a set of table records with their members ***/
	public Array[] GetTableRecords(Array recordIDs)
	{
		Array [] retRecords = new Array[recordIDs.length];
		
		for(int i = 0; i < recordIDs.length; i++)
		{
			int idCurrent = int.Parse(recordIDs[i].ToString());
			retRecords[i] = (Array)databaseData[idCurrent - 1];
		}
		
		return retRecords;
	}
	
	
	
	/*** Check whether a database record exists ***/
	public bool DoesRecordExist(int id)
	{
		// Reloads when the ID may lie beyond the cache, then checks the 1-based range and that the
		// slot is not a deleted gap.
		if(id >= databaseData.Count)
			databaseData = ReadFullTable();
		
		return (id <= databaseData.Count && id > 0 && databaseData[id-1] != null) ? true : false;
	}
	
	
	
	/*** (String) Get a single record's field value ***/
	public string GetRecordValue(int recordIndex, int fieldIndex)
	{
		ArrayList rec = db.GetByID(TableName, recordIndex + "");	
		
		string retValue = string.Empty;
		
		// If several rows come back, the last one's value is kept; with none, the empty string is
		// returned and still passed to decryption when that field is encrypted.
		foreach(ArrayList r in rec)
		{
			Array arrStringValue = new Array();
			
			foreach(object field in r)
			arrStringValue.Push(field.ToString());
			
			retValue = arrStringValue[fieldIndex].ToString();
		}
		
		
		if(encryptionFields.Length > fieldIndex && encryptionFields[fieldIndex])
			retValue = Encryption.DecryptString(retValue, password, salt);


		return retValue;
	}
	
	
	
	/*** Get the id list of the passed in dataarray ***/
	private Array GetIDList(ArrayList dataArrayList)
	{
		Array idArray = new Array();		
		foreach(object item in dataArrayList){
			Array record = ToRecord(item);
			if(record != null)
				idArray.Push(record[0]);
		}
		
		return idArray;
	}
	
	
	
	/*** Return all record ids in a table ***/
	public Array GetAllRecordIDs()
	{
		// Update Database abstraction
		if(databaseData.Count < 2) 
			databaseData = ReadFullTable();
		
		return GetIDList(databaseData);
	}
	
	
	
	/*** Get Record IDs (by passed in column fieldname) whose value matches the string stored in whereValue ***/
	public Array GetRecordIDsWhere(string whereField, string whereValue)
	{
		ArrayList retArray = db.SelectWhere(TableName, whereField, whereValue);
		
		retArray = DecryptRecords(retArray);
		
		return GetIDList(retArray);
	}
	
	
	
	/*** Get Record IDs whose fields (by passed in field index) all equal the values at the same position in whereValues ***/
	public Array GetRecordIDsWhere(Array whereFields, Array whereValues)
	{
		Array retArray = new Array();
		
		// Unlike the other reload checks this also reloads when exactly two entries are cached.
		if(databaseData.Count <= 2) databaseData = ReadFullTable();
		
		// Loop through dataset
		for(int i = 0; i < databaseData.Count; i++)
		{
			if(databaseData[i] != null)
			{
				bool storeIndex = true;
				
				Array record = (Array)databaseData[i];
				
				for(int j = 0; j < whereFields.length; j++)
				{
					int fieldID = int.Parse(whereFields[j].ToString());
					// Matching compares cached, decrypted values with the runtime's equality, so a
					// number and its string form may not match.
					if(!RuntimeServices.EqualityOperator(whereValues[j], record[fieldID]))
					{
						storeIndex = false;
						// Setting j past the end leaves the field loop at the first mismatch.
						j = whereFields.length;
					}
				}
					                                    
				if(storeIndex){
					retArray.Push(record[0]);
				}
					
			}
		}
		
		return retArray;
	}	
	
	
	
	/*** Get Record IDs (by passed in column fieldname) like (containing) the string stored in likeValue ***/
	public Array GetRecordIDsLike(string likeField, string likeValue)
	{
		print("We're trying to get like");

		ArrayList retArray = db.SelectLike(TableName, likeField, likeValue);
		
		retArray = DecryptRecords(retArray);
		
		return GetIDList(retArray);
	}
	
	
	/*** Decrypt the encrypted fields of every passed in record ***/
	public ArrayList DecryptRecords(ArrayList aL)
	{
		ArrayList arrays = new ArrayList();
		
		foreach(ArrayList record in aL)
		{
			int count = 0;
			ArrayList decodedRecord = new ArrayList();
			
			foreach(object item in record){
				object field = item;
				
				// The field position in the row decides encryption, so encryptionFields must
				// follow the column order of the table.
				if(encryptionFields.Length > count && encryptionFields[count])
					field = Encryption.DecryptString(field.ToString(), password, salt);
				
				decodedRecord.Add(field);
				
				count++;
			}
			
			arrays.Add(decodedRecord);
		}
		
		return arrays;
	}
	
	
	
	/*** Encrypt the fields of a record that are marked for encryption ***/
	public Array EncryptRecord(Array a)
	{
		for(int i = 0; i < a.length; i++){
			if(encryptionFields.Length > i && encryptionFields[i])
				a[i] = Encryption.EncryptString(a[i].ToString(), password, salt);
		}
		
		return a;
	}

	
	
	public Array DecryptRecord(Array a)
	{
		for(int i = 0; i < a.length; i++){
			if(encryptionFields.Length > i && encryptionFields[i])
				a[i] = Encryption.DecryptString(a[i].ToString(), password, salt);
		}
		
		return a;
	}
	
	
	
	/*** Delete a single record ***/
	public void DeleteRecord(int id)
	{
		// The slot is set to null rather than removed, keeping every other record at index ID-1;
		// a record inserted since the last read has no slot yet.
		if(databaseData.Count >= id)
			databaseData[id-1] = null;
		db.DeleteRecord(TableName, id + "");
	}
	
	
	
	/*** Run a basic query (no return) ***/
	public void CustomSQL(string q)
	{
		db.BasicQuery(q, true);
	}
	
	
	
	public void StartDisplay()
	{
		display = true;
	}
	
	
	
	public void StopDisplay()
	{
		display = false;
	}
	
	
	
	/*** Using onGUI for testing purposes ***/
	public void OnGUI()
	{
		if(display)
		{
			GUI.Box(new Rect(25, 25, Screen.width - 50, Screen.height - 50), "");
			
			GUILayout.BeginArea(new Rect(50, 50, Screen.width-100, Screen.height-100));
			
			if(GUILayout.Button("Edit mode - " + editMode))
				editMode = !editMode;
			
			if(editMode)
			{
				GUILayout.Label("******** Create a new record here **********");
				
				GUILayout.BeginHorizontal();
				
				for(int i = 0; i < fields.Length; i++)
				{
					GUILayout.Label(fields[i]);
					newRecord[i] = (GUILayout.TextField(newRecord[i]));
				}
				
				if(GUILayout.Button("Add Entry"))
					InsertRow((Array)newRecord);
				
				GUILayout.EndHorizontal();
				
				
				GUILayout.Label("");
				
				GUILayout.Label("******** Update an existing record here **********");
				
				GUILayout.BeginHorizontal();
				
				for(int i = 0; i < fields.Length; i++)
				{
					GUILayout.Label(fields[i]);
					editedRecord[i] = (GUILayout.TextField(editedRecord[i]));
				}
				
				if(GUILayout.Button("Update Entry"))
				{
					UpdateEntry((Array)editedRecord);
					databaseData = ReadFullTable();
				}
				
				GUILayout.EndHorizontal();
				
				
				
				GUILayout.Label("");
				
				GUILayout.Label("******** Delete Record Options **********");
				
				
				GUILayout.BeginHorizontal();
				
				
				// An empty or non-numeric field reads as 0.
				int.TryParse(GUILayout.TextField(recordToDelete + ""), out recordToDelete);
				
				if(GUILayout.Button("Delete Record"))
				{
					DeleteRecord(recordToDelete);
					databaseData = ReadFullTable();
				}
				
				GUILayout.Label("");
				
				if(GUILayout.Button("Delete All Data"))
				{
					DeleteTableContents();
					databaseData = ReadFullTable();
				}
				
				GUILayout.EndHorizontal();	
				
				
				
				GUILayout.Label("");
				
				GUILayout.Label("******** Search Options **********");
				
				GUILayout.BeginHorizontal();
				
				int.TryParse(GUILayout.TextField(idToRetrieve + ""), out idToRetrieve);
				
				if(GUILayout.Button("<-- Get Record by ID"))
				{
				}
			
				GUILayout.Label("");
				GUILayout.Label("");
				
				GUILayout.EndHorizontal();
				
	
				GUILayout.BeginHorizontal();
				
				GUILayout.Label("Search Field - ");
				
				if(GUILayout.Button(fields[currentSearchField] + " (Press to change)"))
				{	
					currentSearchField ++;
					
					// Wraps the search field index back to the first column.
					if(currentSearchField == fields.Length)
						currentSearchField = 0;
				}
				
				GUILayout.Label("Value - ");
				
				searchValue = GUILayout.TextField(searchValue + "");
				
				
				if(GUILayout.Button("<-- Get Records Like"))
					GetRecordIDsLike(fields[currentSearchField], searchValue);
				
				if(GUILayout.Button("<-- Or Get Records Where"))
					GetRecordIDsWhere(fields[currentSearchField], searchValue);
				
				GUILayout.EndHorizontal();
			}		
			
			
			GUILayout.Label("");
			GUILayout.Label("********* Database Contents *************");
			
			scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Height(100));
			
			
				foreach(Array record in databaseData)
				{
					if(record != null)
					{
						
						GUILayout.BeginHorizontal();
						
						foreach(object field in record)
							GUILayout.Label(field.ToString(), GUILayout.Width(DatabaseEntryStringWidth));
						
						GUILayout.EndHorizontal();
					}
				}
	
			GUILayout.EndScrollView();
			
			
			GUILayout.BeginHorizontal();
			
			if(GUILayout.Button("Read Database"))
				databaseData = ReadFullTable();
			
			if(GUILayout.Button("Clear"))
				databaseData.Clear();
			
			GUILayout.EndHorizontal();
		
			GUILayout.EndArea();
		}
	}
}
