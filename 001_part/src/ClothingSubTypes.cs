using UnityEngine;

/// <summary>
/// Stored subTypeID of clothing items; the same numbers as ClothingTypes and Controller.UseItem's
/// clothing cases (0 outfit, 1 hat, 2 mask).
/// </summary>
[System.Serializable]
public enum ClothingSubTypes
{
	outfit,
	hat,
	mask
}
