using UnityEngine;

/// <summary>
/// Stored subTypeID of the script item, a book (ItemTypes.book) listed in the library: 2, as
/// BookTypes.script.
/// </summary>
[System.Serializable]
public enum UnderTheHoodSubTypes
{
	script = 2
}
