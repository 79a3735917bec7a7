using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// One item in the shop's scroller. Its button (ButtonUI, methodToInvoke "ButtonPressed") tells the
/// shop which item was pressed: ShopItemPressed, or LockedShopItemPressed while the player's level
/// is below the item's, or ShopItemPressedAlreadyPurchased once it is bought.
/// </summary>
[System.Serializable]
public class ShopGUIItem : MonoBehaviour
{
	public Renderer icon;
	public SpriteText titleText;
	public SpriteText silverText;
	public SpriteText goldText;
	// What using the item adds, e.g. to hunger.
	public SpriteText valueText;
	// Shown while locked, with the level that unlocks the item.
	public GameObject lockedObject;
	public SpriteText levelText;
	public GameObject purchasedObject;

	private GameObject messageRecipient;
	private int itemID;
	private int unlockLevel;
	private bool isLocked;
	private bool isPurchased;

	public virtual void SetupScrollItem(GameObject recipient, int recordID, Tiers tier, string itemName, int typeID, Texture2D image, int silver, int gold, int value, int xpLevel)
	{
		messageRecipient = recipient;
		itemID = recordID;
		unlockLevel = xpLevel;
		icon.material.mainTexture = image;
		titleText.Text = itemName;
		silverText.Text = silver + "";
		goldText.Text = gold + "";
		valueText.Text = value + "";
		levelText.Text = xpLevel + "";
		purchasedObject.SetActiveRecursively(false);
		CheckIfUnlocked();
	}

	public virtual void CheckIfUnlocked()
	{
		isLocked = XPHelper.instance.GetCurrentLevel() < unlockLevel;
		lockedObject.SetActiveRecursively(isLocked);
	}

	public virtual int GetItemID()
	{
		return itemID;
	}

	public virtual void MarkAsPurchased()
	{
		isPurchased = true;
		purchasedObject.SetActiveRecursively(true);
	}

	public virtual void ButtonPressed()
	{
		if (isLocked)
			messageRecipient.SendMessage("LockedShopItemPressed", itemID);
		else if (isPurchased)
			messageRecipient.SendMessage("ShopItemPressedAlreadyPurchased", itemID);
		else
			messageRecipient.SendMessage("ShopItemPressed", itemID);
	}
}
