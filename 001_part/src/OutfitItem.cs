/*
 * Inventory item that bundles an outfit's mesh, material and GameObject with its id and name.
 */
using System;
using UnityEngine;

[Serializable]
public class OutfitItem : InventoryItem
{
	public Mesh mesh;
	public Material material;
	public GameObject go;
	
	public OutfitItem (int id, string outfitName, Mesh mesh, Material mat, GameObject gObject) {
		this.id = id;
		this.mesh = mesh;
		this.material = mat;
		this.name = outfitName;
		this.go = gObject;
	}
	
}
