/*
 * Pairs a string id with an integer count and holds no behaviour.
 */
using System;

[Serializable]
public class Item {

	public string id;
	public int num;

	public Item (string id, int num) {
		this.id = id;
		this.num = num;
	}
}
