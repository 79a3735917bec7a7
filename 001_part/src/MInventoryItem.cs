using UnityEngine;

/// <summary>
/// Minventory item as a simple serialized object so I can do not have to handcode the 
/// inventory again. Everything is hardcoded.
/// </summary>

[System.Serializable]
public class MInventoryItem  
{
	
	/// <summary>
	/// The identifier of the item
	/// </summary>
	public string id;
	
	/// <summary>
	/// quantity variable. Not used in all occasions
	/// </summary>
	public int num;
	
	
	/// <summary>
	/// The value of the item (i.e food nutritional value).
	/// </summary>
	public float value;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="MInventoryItem"/> class.
	/// </summary>
	/// <param name='id'>
	/// Identifier.
	/// </param>
	/// <param name='num'>
	/// Number of aavailable items
	/// </param>
	/// <param name='value'>
	/// Value of the item.
	/// </param>
	public MInventoryItem(string id, int num, float value) {
		// Model takes one from num per use and removes the item when the last one goes; value
		// becomes availableFood, eaten 10 per tick.
		this.id = id;
		this.num = num;
		this.value = value;
	}
	
}
