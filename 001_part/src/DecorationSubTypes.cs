using UnityEngine;

/// <summary>
/// Stored subTypeID values of the party decorations (0 party hat, 1 party balloon).
/// </summary>
[System.Serializable]
public enum DecorationSubTypes
{
	partyHat,
	partyBalloon
}
