/*
 * Inventory item that links a furniture subtype to a scene Transform. The parameterless
 * constructor leaves every field at its default.
 */
using System;
using UnityEngine;

[Serializable]
public class FurnitureItem : InventoryItem
{
	public Mesh mesh;
	public Material material;
	public string subType;
	public Transform obTransform;
	
	public FurnitureItem () {
	}
	
	public FurnitureItem (string st, Transform ot) {
		this.subType = st;
		this.obTransform = ot;
	}
	
}
