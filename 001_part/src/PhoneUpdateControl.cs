/*
 * Runs a phone update once on the frame after updatePhoneThisFrame is set. It checks for a new
 * message only while the phone is closed.
 */
using System;
using UnityEngine;
using System.Runtime.CompilerServices;

using Boo.Lang.Runtime;

[Serializable]
public class PhoneUpdateControl : MonoBehaviour
{
	public bool updatePhoneThisFrame;
	private int lastUpdate;
	private int intType;
	private int phoneWaitTime;
	public virtual  void Update( )
	{
		if ( updatePhoneThisFrame == true )
		{
			UpdatePhone();
			// Cleared after the update, so one set of the flag gives exactly one update.
			updatePhoneThisFrame = false;
		}
	}
	public virtual  void UpdatePhone( )
	{
		if ( !PhoneControl.inst.isPhoneOpen )
		{
			PhoneControl.inst.StartCoroutine_Auto(PhoneControl.inst.AddNewMessage());
			lastUpdate = UnixTime.GetUnixTime();
		}
	}
	public virtual  void Main( )
	{}
}
