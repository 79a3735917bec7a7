/*
 * Keeps the list of tips already given to the player, which PhoneTipsControl uses to skip them.
 * Each tip ID is stored as text in the first default field of a new record.
 */
using System;
using UnityEngine;
using System.Runtime.CompilerServices;

using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class PhoneTipsHistory : MonoBehaviour
{
	public dbinterface db;
	[NonSerialized()]
	public static PhoneTipsHistory inst;
	private int intType;
	private string stringType;
	public virtual  void Awake( )
	{
		inst = this;
	}
	public virtual  void RecordTipHistory( int tipID )
	{
		db.defaultValues[0] = tipID + string.Empty;
		db.AddDefaultRecord();
	}
	public virtual  UnityScript.Lang.Array GetIDs( )
	{
		return db.GetAllRecordIDs();
	}
	public virtual  void Main( )
	{}
}
