/*
 * Builds an inventory item with a consumable flag, a per-cycle change amount and seven stat
 * multipliers, all of which start at 1.
 */
using System;
using UnityEngine;

[Serializable]
public class FoodItem : InventoryItem
{
	public float changePerCycle;
	/// <summary>
	/// The multipliers are excluded from serialization, so they are not saved and keep the
	/// constructor's 1 unless they are set at runtime.
	/// </summary>
	[NonSerialized]
	public float sleepMod;
	[NonSerialized]
	public float hungerMod;
	[NonSerialized]
	public float hygieneMod;
	[NonSerialized]
	public float entertainmentMod;
	[NonSerialized]
	public float fitnessMod;
	[NonSerialized]
	public float smartMod;
	[NonSerialized]
	public float socialMod;
	
	public FoodItem (int id, string type, string name, int value, bool isCons, float chPC) {
		this.id = id;
		this.type = type;
		this.name = name;
		this.value = value;
		this.isConsumable = isCons;
		changePerCycle = chPC;
		sleepMod = 1f;
		hungerMod = 1f;
		hygieneMod = 1f;
		entertainmentMod = 1f;
		fitnessMod = 1f;
		smartMod = 1f;
		socialMod = 1f;
	}
}
