/*
 * Builds a book inventory item. The float value is truncated toward zero into the int value.
 */
using System;
using UnityEngine;

[Serializable]
public class BookItem : InventoryItem
{
	public Texture2D bookTexture;
	
	public BookItem (int bid, string bookName, Texture2D bt, float cv) {
		this.bookTexture = bt;
		this.id = bid;
		this.value = (int)cv;
		this.name = bookName;
	}
}
