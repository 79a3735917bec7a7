/*
 * Adds purchase receipts with a gold value to a database through dbinterface. When display starts,
 * it loads the field names and every record into memory. StartDisplay and StopDisplay match the
 * messages DBBasicGUI sends.
 */
using UnityEngine;
using UnityScript.Lang;



[System.Serializable]
public class CurrencyReceiptsControl : MonoBehaviour
{
	[System.NonSerialized]
	public static CurrencyReceiptsControl inst;
	
	public bool display;
	public dbinterface db;
	private string[] guiFields;
	private Vector2 scrollPosition = new Vector2 ();
	/// <summary>
	/// One entry per database record, as GetTableRecord returns it; empty until
	/// GetAllCurrencyReceipts runs.
	/// </summary>
	private Array[] allReceipts;

	public virtual  void  Awake (){
		inst = this;
		allReceipts = new Array[0];
	}
	
	//============
	public virtual  void  AddReceipt ( string deviceID , string purchaseType , string transactionReceipt , int purchaseDate , int goldValue  ){
		// Slots 1 to 5 of the shared default values are overwritten before each insert. Slot 0
		// keeps whatever it already holds, and the values stay set after the record is added.
		db.defaultValues[1] = deviceID;
		db.defaultValues[2] = purchaseType;
		db.defaultValues[3] = transactionReceipt;
		// Date and gold value are stored as strings.
		db.defaultValues[4] = purchaseDate+"";
		db.defaultValues[5] = goldValue+"";
		db.AddDefaultRecord();
	}
	
	//============
	public virtual  void  GetAllCurrencyReceipts (){
		// Wouldn't normally do this, but I don't expect many records that will be relevant, will save time/space by saving all relevant to local memory
		int i;
		Array  dbRecordIDs  = db.GetAllRecordIDs();
		allReceipts = new Array[dbRecordIDs.length];
		for(i=0; i<(allReceipts).Length; i++)
		{
			// Record IDs come back as objects and are parsed through their string form.
			allReceipts[i] = db.GetTableRecord(int.Parse ((dbRecordIDs[i]).ToString ()));
		}
	}
	
	//============
	public virtual  void  StartDisplay (){
		guiFields = new string[(db.fields).Length];
		for(int i=0; i<(db.fields).Length; i++)
		{
			guiFields[i] = db.fields[i];
		}
		GetAllCurrencyReceipts();
		display = true;
	}
	
	//============
	public virtual  void  StopDisplay (){
		display = false;
	}
	
	
}
