/*
 * Serializable enum of six AI state names, valued 0 to 5 in declared order.
 */
using System;
using UnityScript.Lang;

[Serializable]
public enum AIState
{
	Asleep,
	DressingUp,
	HavingBreakfast,
	GoingToWork,
	Fleeing,
	HavingLaunch,
}
