/*
 * Serializable enum of nine alignment names, valued 0 to 8 in declared order.
 */
using System;
using UnityScript.Lang;

[Serializable]
public enum Alignment
{
	Center,
	MidTop,
	MidBottom,
	MidLeft,
	MidRight,
	TopLeft,
	TopRight,
	BottomLeft,
	BottomRight,
}
