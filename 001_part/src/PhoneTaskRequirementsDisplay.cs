/*
 * Lays out one row for each task objective in a vertical list, one slot apart, and records how far
 * the list reaches down. All rows are first reset and hidden, then objectives are read by index
 * from ObjectivesControl until an empty one ends the loop. Stat objectives go to rows 0 to 5 with
 * a bar value, item objectives to rows 6 to 10 with an item name. TaskMessageLayout reads
 * GetReqsWorldLength to place what follows.
 */
using System;
using UnityEngine;
using System.Runtime.CompilerServices;

using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class PhoneTaskRequirementsDisplay : MonoBehaviour
{
	/// <summary>
	/// Needs at least 11 rows: six stats in a fixed order, then five item kinds.
	/// </summary>
	public GameObject[] requirementDisplays;
	public float startHeight = -4f;
	public float spacing = 2.75f;
	private int currentObjectivesConverted;
	/// <summary>
	/// Holds the bottom edge of the last row placed, as a negative local y.
	/// </summary>
	private float worldLength;
	public virtual  void DisplayRequirements( string objectivesString )
	{
		worldLength = 0;
		int i;
		// Each row goes back to startHeight, so offsets from an earlier call do not add up.
		for ( i = 0; i < requirementDisplays.Length; i++ )
		{
			Vector3 startPosition = requirementDisplays[i].transform.localPosition;
			startPosition.y = startHeight;
			requirementDisplays[i].transform.localPosition = startPosition;
			requirementDisplays[i].SetActiveRecursively(false);
		}
		StatValueConverter sv = new StatValueConverter();
		currentObjectivesConverted = 0;
		bool objectivesEnded = false;
		while ( !objectivesEnded )
		{
			// Element 0 is the objective type and element 1 its value; an empty result ends the
			// list.
			UnityScript.Lang.Array objective = ObjectivesControl.inst.GetSingleObjective(currentObjectivesConverted, objectivesString);
			if ( objective.length > 0 )
			{
				string objectiveType = objective[0].ToString();
				string objectiveValue = objective[1].ToString();
				if ( objectiveType == "hunger" || objectiveType == "sleep" || objectiveType == "smart" || objectiveType == "fitness" || objectiveType == "entertainment" || objectiveType == "hygiene" )
				{
					int statRow = 0;
					switch ( objectiveType )
					{
						case "hunger":
							statRow = 0;
							break;
						case "sleep":
							statRow = 1;
							break;
						case "smart":
							statRow = 2;
							break;
						case "fitness":
							statRow = 3;
							break;
						case "entertainment":
							statRow = 4;
							break;
						case "hygiene":
							statRow = 5;
							break;
					}
					requirementDisplays[statRow].SetActiveRecursively(true);
					// Objective index times spacing, below startHeight. With startHeight -4 and
					// spacing 2.75, the third objective (index 2) sits at -9.5.
					float statYPos = requirementDisplays[statRow].transform.localPosition.y - currentObjectivesConverted * spacing;
					Vector3 statPosition = requirementDisplays[statRow].transform.localPosition;
					statPosition.y = statYPos;
					requirementDisplays[statRow].transform.localPosition = statPosition;
					PhoneTaskStatRequirement statRequirement = requirementDisplays[statRow].GetComponent("PhoneTaskStatRequirement") as PhoneTaskStatRequirement;
					int newValue = sv.GetValueFromDescription(objectiveValue);
					statRequirement.SetRequirement(newValue, objectiveValue);
					// Two slots below this row: for a row at -9.5 this gives -15, which
					// GetReqsWorldLength returns as 15.
					worldLength = requirementDisplays[statRow].transform.localPosition.y - spacing * 2;
				}
				// An item ID of -1 or lower is no requirement, as in ObjectivesControl: it gets no row.
				else if ( UnityBuiltins.parseInt(objectiveValue) > -1 )
				{
					// An item type that matches no case falls back to row 6.
					int itemRow = 6;
					switch ( objectiveType )
					{
						case "Wear Suit":
							itemRow = 6;
							break;
						case "Wear Hat":
							itemRow = 7;
							break;
						case "Wear Mask":
							itemRow = 8;
							break;
						case "Read Book":
							itemRow = 9;
							break;
						case "Read Script":
							itemRow = 10;
							break;
					}
					requirementDisplays[itemRow].SetActiveRecursively(true);
					float itemYPos = requirementDisplays[itemRow].transform.localPosition.y - currentObjectivesConverted * spacing;
					Vector3 itemPosition = requirementDisplays[itemRow].transform.localPosition;
					itemPosition.y = itemYPos;
					requirementDisplays[itemRow].transform.localPosition = itemPosition;
					PhoneTaskRequirement taskRequirement = requirementDisplays[itemRow].GetComponent("PhoneTaskRequirement") as PhoneTaskRequirement;
					worldLength = requirementDisplays[itemRow].transform.localPosition.y - spacing * 2;
					int itemID = UnityBuiltins.parseInt(objectiveValue);
					string itemName = PurchasableDB.inst.GetValue(itemID, PurchasableFields.name, objectiveValue);
					if ( objectiveType != "Read Script" )
					{
						taskRequirement.SetPhoneTaskRequirement(itemName);
					}
					else
					{
						taskRequirement.SetPhoneTaskRequirement("Read " + itemName + " script. (You have a copy in Garsadex`s Stuff)");
						// The script line is longer, so the list reaches three quarters of a slot
						// further down.
						worldLength -= spacing * 0.75f;
					}
				}
			}
			else
			{
				objectivesEnded = true;
			}
			// Incremented for skipped objectives too, so an objective with no row still leaves its
			// empty slot.
			currentObjectivesConverted++;
		}
	}
	public virtual  float GetReqsWorldLength( )
	{
		// Negated, so callers get a positive distance downward.
		return -worldLength;
	}
	public virtual  void Main( )
	{}
}
