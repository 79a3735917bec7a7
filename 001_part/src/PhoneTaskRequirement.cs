/*
 * Shows the text line for one item requirement row.
 */
using System;
using UnityEngine;
using System.Runtime.CompilerServices;

using Boo.Lang.Runtime;

[Serializable]
public class PhoneTaskRequirement : MonoBehaviour
{
	public SpriteText itemText;
	public virtual  void SetPhoneTaskRequirement( string itemString )
	{
		itemText.Text = itemString;
	}
	public virtual  void Main( )
	{}
}
