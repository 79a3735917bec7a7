/*
 * Picks phone tips from a tip database, reading and writing single fields. GetNewTipID compares
 * the active tips, those whose delete flag is "0", with the IDs held in PhoneTipsHistory. It
 * returns the first one not found there. It does not write to the history itself, so the same ID
 * keeps coming back until it is recorded there.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Runtime.CompilerServices;

using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class PhoneTipsControl : MonoBehaviour
{
	public dbinterface db;
	public dbTableServerInitialise dbInitialise;
	[NonSerialized()]
	public static PhoneTipsControl inst;
	private int intType;
	private string stringType;
	public virtual  void Awake( )
	{
		inst = this;
	}
	public virtual  IEnumerator Start( )
	{
		yield return new WaitForSeconds(1);
	}
	public virtual  void DownloadNewTips( )
	{
		this.dbInitialise.GetServerRecords();
	}
	public virtual  int GetNewTipID( )
	{
		int i;
		int j;
		int tipID = -1;
		// Record IDs come back boxed, so the comparison below uses runtime equality rather than
		// reference equality.
		UnityScript.Lang.Array totalActive = db.GetRecordIDsWhere(TipFields.deleteFlag.ToString(), "0");
		UnityScript.Lang.Array totalHistory = PhoneTipsHistory.inst.GetIDs();
		for ( i = 0; i < totalActive.length; i++ )
		{
			bool found = false;
			for ( j = 0; j < totalHistory.length; j++ )
			{
				if ( RuntimeServices.EqualityOperator(totalHistory[j], totalActive[i]) )
				{
					found = true;
					// Setting the index to the length ends the inner loop at the first match.
					j = totalHistory.length;
				}
			}
			if ( !found )
			{
				tipID = UnityBuiltins.parseInt(totalActive[i].ToString());
				// Ends the outer loop, so the first unseen tip in database order wins.
				i = totalActive.length;
			}
		}
		// -1 means every active tip is already in the history, or no tip is active.
		if ( tipID > -1 )
		{
			Tracker.instance.Log("Phone tip received - " + GetTip(tipID, TipFields.title, stringType));
		}
		return tipID;
	}
	public virtual  void SetTip( int tipID, TipFields field, object updatedValue )
	{
		db.UpdateValue(tipID, (int)field, updatedValue);
	}
	public virtual  int GetValue( int tipID, TipFields field, int returnType )
	{
		// The stored value is turned to text and parsed as an integer.
		return UnityBuiltins.parseInt(db.GetValue(tipID, (int)field).ToString());
	}
	public virtual  string GetTip( int tipID, TipFields field, string returnType )
	{
		return db.GetValue(tipID, (int)field).ToString();
	}
	public virtual  int GetTotalTips( )
	{
		return db.GetTotalRecords();
	}
	public virtual  void Main( )
	{}
}
