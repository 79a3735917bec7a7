using UnityEngine;

/// <summary>
/// Stored subTypeID of items of type ItemTypes.script (0 script).
/// </summary>
[System.Serializable]
public enum UnderTheHoodSubTypes
{
	script
}
