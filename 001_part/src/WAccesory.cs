/*
 * Holds a hat or mask item's id and its five directional textures. HeadController picks one of
 * them to match the facing of the current expression.
 */
using System;
using UnityEngine;

[Serializable]
public class WAccesory
{
	/// <summary>
	/// 0 for accessories built without an item id and for the transparent removal accessory.
	/// </summary>
	public int id;
	public string name;
	public Texture2D texFront;
	public Texture2D texRight;
	public Texture2D texLeft;
	public Texture2D texUpRight;
	public Texture2D texUpleft;

	public WAccesory(int id, string name, Texture2D texFront, Texture2D texRight, Texture2D texLeft, Texture2D texUpRight, Texture2D texUpleft)
	{
		this.id = id;
		this.name = name;
		this.texFront = texFront;
		this.texRight = texRight;
		this.texLeft = texLeft;
		this.texUpRight = texUpRight;
		this.texUpleft = texUpleft;
	}
}
