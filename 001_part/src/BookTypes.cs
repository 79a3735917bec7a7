/*
 * Serializable enum of three book type names, valued 0 to 2 in declared order.
 */
using System;
using UnityScript.Lang;

[Serializable]
public enum BookTypes
{
	book,
	publication,
	script,
}
