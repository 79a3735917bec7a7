using System;
using UnityEngine;
using System.Runtime.CompilerServices;

using UnityScript.Lang;
using Boo.Lang.Runtime;

/// <summary>
/// Lays out the stat and item requirement rows of a task in the order the objectives are parsed.
/// </summary>
[Serializable]
public class PhoneTaskRequirementsDisplay : MonoBehaviour
{
	public GameObject[] requirementDisplays;
	public float startHeight = -4f;
	public float spacing = 2.75f;
	private int currentObjectivesConverted;
	private float worldLength;
	public virtual  void DisplayRequirements( string objectivesString )
	{
		worldLength = 0;
		int i;
		// Every row is reset to startHeight and hidden, so rows left over from an earlier task
		// never show.
		for ( i = 0; i < requirementDisplays.Length; i++ )
		{
			Vector3 startPosition = requirementDisplays[i].transform.localPosition;
			startPosition.y = startHeight;
			requirementDisplays[i].transform.localPosition = startPosition;
			requirementDisplays[i].SetActiveRecursively(false);
		}
		StatValueConverter sv = new StatValueConverter();
		currentObjectivesConverted = 0;
		bool flag = false;
		// Reads objectives by index until an empty result comes back; each objective row is placed
		// one spacing lower than the one before.
		while ( !flag )
		{
			UnityScript.Lang.Array objective = ObjectivesControl.inst.GetSingleObjective(currentObjectivesConverted, objectivesString);
			if ( objective.length > 0 )
			{
				string objectiveType = ((object)objective[0]).ToString();
				string objectiveValue = ((object)objective[1]).ToString();
				if ( objectiveType == "hunger" || objectiveType == "sleep" || objectiveType == "smart" || objectiveType == "fitness" || objectiveType == "entertainment" || objectiveType == "hygiene" )
				{
					int obj = 0;
					switch ( objectiveType )
					{
						case "hunger":
							obj = 0;
							break;
						case "sleep":
							obj = 1;
							break;
						case "smart":
							obj = 2;
							break;
						case "fitness":
							obj = 3;
							break;
						case "entertainment":
							obj = 4;
							break;
						case "hygiene":
							obj = 5;
							break;
					}
					requirementDisplays[obj].SetActiveRecursively(true);
					// Example: with startHeight -4 and spacing 2.75, the third objective (index 2)
					// sits at -4 - 2*2.75 = -9.5.
					float statYPos = requirementDisplays[obj].transform.localPosition.y - currentObjectivesConverted * spacing;
					Vector3 statPosition = requirementDisplays[obj].transform.localPosition;
					statPosition.y = statYPos;
					requirementDisplays[obj].transform.localPosition = statPosition;
					PhoneTaskStatRequirement statRequirement = (object)requirementDisplays[obj].GetComponent("PhoneTaskStatRequirement") as PhoneTaskStatRequirement;
					int newValue = sv.GetValueFromDescription(objectiveValue);
					statRequirement.SetRequirement(newValue, objectiveValue);
					worldLength = requirementDisplays[obj].transform.localPosition.y - spacing * 2;
				}
				// An item ID of -1 or lower is no requirement, as in ObjectivesControl: it gets no row.
				else if ( UnityBuiltins.parseInt(objectiveValue) > -1 )
				{
					// Any type not listed here falls to row 6.
					int obj2 = 6;
					switch ( objectiveType )
					{
						case "Wear Suit":
							obj2 = 6;
							break;
						case "Wear Hat":
							obj2 = 7;
							break;
						case "Wear Mask":
							obj2 = 8;
							break;
						case "Read Book":
							obj2 = 9;
							break;
						case "Read Script":
							obj2 = 10;
							break;
					}
					requirementDisplays[obj2].SetActiveRecursively(true);
					float itemYPos = requirementDisplays[obj2].transform.localPosition.y - currentObjectivesConverted * spacing;
					Vector3 itemPosition = requirementDisplays[obj2].transform.localPosition;
					itemPosition.y = itemYPos;
					requirementDisplays[obj2].transform.localPosition = itemPosition;
					PhoneTaskRequirement taskRequirement = (object)requirementDisplays[obj2].GetComponent("PhoneTaskRequirement") as PhoneTaskRequirement;
					worldLength = requirementDisplays[obj2].transform.localPosition.y - spacing * 2;
					// The item value is taken as a purchasable ID and looked up to get its name.
					int newInt = UnityBuiltins.parseInt(objectiveValue);
					string newString = PurchasableDB.inst.GetValue(newInt, PurchasableFields.name, objectiveValue);
					if ( objectiveType != "Read Script" )
					{
						taskRequirement.SetPhoneTaskRequirement(newString);
					}
					else
					{
						taskRequirement.SetPhoneTaskRequirement(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Read ", newString), " script. (You have a copy in Garsadex`s Stuff)"));
						// The script text needs more room, so the measured length grows by 0.75
						// spacing.
						worldLength -= spacing * 0.75f;
					}
				}
			}
			else
			{
				flag = true;
			}
			currentObjectivesConverted++;
		}
	}
	/// <summary>
	/// worldLength is negative going down, so it is negated here to give a positive length.
	/// </summary>
	public virtual  float GetReqsWorldLength( )
	{
		return -worldLength;
	}
	public virtual  void Main( )
	{}
}
