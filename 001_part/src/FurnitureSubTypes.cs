using UnityEngine;

/// <summary>
/// Stored subTypeID values that give a furniture item a remove button in the inventory (4 wall,
/// 5 floor): after the study's four types (StudyFurnitureTypes) and the gym's two
/// (GymFurnitureTypes), so no stored study or gym piece is one.
/// </summary>
[System.Serializable]
public enum FurnitureSubTypes
{
	wall = 4,
	floor
}
