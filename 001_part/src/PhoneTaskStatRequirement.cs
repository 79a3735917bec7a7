/*
 * Shows one stat requirement as a bar filled to a value, with the value's text beside it.
 */
using System;
using UnityEngine;
using System.Runtime.CompilerServices;

using Boo.Lang.Runtime;

[Serializable]
public class PhoneTaskStatRequirement : MonoBehaviour
{
	public StatusBarChanger statusBar;
	public SpriteText statValueText;
	public virtual  void Start( )
	{}
	public virtual  void SetRequirement( float statusBarValue, string statValueString )
	{
		// The bar is snapped to zero first, so each new value is applied from an empty bar and not
		// from the value the row showed before.
		statusBar.SnapStatusBarValue(0);
		statusBar.SetStatusBarValue(statusBarValue);
		statValueText.Text = statValueString;
	}
	public virtual  void Main( )
	{}
}
