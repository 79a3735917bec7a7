/*
 * Keeps one database record per book through dbinterface, holding the book ID and the time it was
 * last read. It answers whether a book was read and how recently. Most lookups match the book ID
 * as a string in the named field and take the first matching record.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;
[System.Serializable]
public class ReadBooksControl : MonoBehaviour
{
	[System.NonSerialized]
	public static ReadBooksControl inst;
	public dbinterface db;
	
    private int intType;
    private string stringType;
    public virtual  void  Awake (){
		inst = this;
	}
	
	
	//============
	public virtual  void  ReadBook ( int bookID  ){
		int recordID;
		if (!HasReadBook(bookID) )
		{
			db.AddDefaultRecord();
			// Takes the new record's ID to be the record count, so this relies on IDs being
			// numbered from 1 in insert order.
			recordID = db.GetTotalRecords();
			db.UpdateValue(recordID, (int)(ReadBooksFields.bookID),bookID);
		}
		else
		{
			// Uses the first match if more than one record holds this book ID.
			recordID = int.Parse((db.GetRecordIDsWhere(ReadBooksFields.bookID.ToString (), bookID+""))[0].ToString ());
		}
		// New and existing records alike get the current time.
		db.UpdateValue(recordID, (int)(ReadBooksFields.dateLastRead),UnixTime.GetUnixTime());
	}
	
	//============
	public virtual  bool  HasReadBook ( int bookID  ){
		return (db.GetRecordIDsWhere(ReadBooksFields.bookID.ToString(), bookID+"")).length>0;
	}
	
	//============
	public virtual  int  DateLastRead ( int bookID  ){
		int dateLastRead;
		if (HasReadBook(bookID))
		{
			int recordID = int.Parse((db.GetRecordIDsWhere(ReadBooksFields.bookID.ToString(), bookID+""))[0].ToString ());
			dateLastRead = int.Parse((db.GetValue(recordID, (int)(ReadBooksFields.dateLastRead))).ToString ());
		}
		else
		{
			// -1 marks a book that has never been read.
			dateLastRead = -1;
		}
		return dateLastRead;
	}
	
	//============
	public virtual  bool  HasReadRecently ( int bookID  ){
		int dateLastRead = DateLastRead(bookID);
		// Example: a book read at 1000 with a readRefreshTime of 3600 gives 4600, so the result
		// stays true until the clock reaches 4600. A never-read book gives readRefreshTime minus
		// 1, and a reset date of 0 gives readRefreshTime, so past that time neither counts as
		// recent.
		int refreshDate = DateLastRead(bookID)+Statics.readRefreshTime;
		Debug.Log("Date last read - "+dateLastRead+", Date can read again - "+refreshDate);
		return UnixTime.GetUnixTime()<refreshDate;
	}
	
	//============
	public virtual  int  FindReadBook ( int bookID  ){
		// Looks up by field index rather than field name, unlike the other lookups here. Each
		// argument is boxed so that it becomes the array's one element, not its length.
		Array recordFields = new Array((object)(int)ReadBooksFields.bookID);
		Array recordFieldValues = new Array((object)bookID);
		Array dbRecordIDs = db.GetRecordIDsWhere(recordFields,recordFieldValues);
		if (dbRecordIDs.length>0)
		{
			return  int.Parse ((dbRecordIDs[0]).ToString ());
		}
		else
		{
			// -1 when no record holds the book ID.
			return -1;
		}
	}
	
	//============
	public virtual  IEnumerator  ResetBookReadDate ( int bookID  ){
		// Waits one frame before resetting; a book never read has no record and no date to reset.
		yield return null;
		if (!HasReadBook(bookID)) yield break;
		int recordID = int.Parse ((db.GetRecordIDsWhere(ReadBooksFields.bookID.ToString(),(bookID+""))[0]).ToString ());
		db.UpdateValue(recordID, (int)(ReadBooksFields.dateLastRead),0);
	}
	
	//============
	public virtual  void  SetValue ( int recordID , ReadBooksFields fieldType , object updatedValue  ){
		// Writes straight to the given record, with the field index taken from ReadBooksFields.
		db.UpdateValue(recordID,(int)(fieldType),updatedValue);
	}
	
	
}
