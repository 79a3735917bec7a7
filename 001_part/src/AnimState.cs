/*
 * Serializable enum of six animation state names, valued 0 to 5 in declared order.
 */
using System;
using UnityScript.Lang;

[Serializable]
public enum AnimState
{
	lookRight,
	lookLeft,
	lookFront,
	dragged,
	falling,
	landing,
}
