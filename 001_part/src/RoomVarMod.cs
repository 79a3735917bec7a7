using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// A room's stat modifiers, added to the character's stats by Controller.Action_UpdateAllValues
/// when the room is entered; 0 leaves a stat unchanged.
/// </summary>
[System.Serializable]
public class RoomVarMod {
	public float food;
	public float sleep;
	public float smart;
	public float fit;
	public float hyg;
	public float ent;
}
