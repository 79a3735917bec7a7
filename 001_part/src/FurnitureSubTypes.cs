using UnityEngine;

/// <summary>
/// Stored subTypeID values that give a furniture item a remove button in the inventory (0 wall,
/// 1 floor).
/// </summary>
[System.Serializable]
public enum FurnitureSubTypes
{
	wall,
	floor
}
