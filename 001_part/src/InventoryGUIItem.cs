/*
 * Renders one inventory slot and turns its button press into a use or a removal request to
 * InventoryControl. SetupInventoryItem must be called first, because it caches the item's ID,
 * type, subtype and consumable flag, which RefreshItem, ButtonPressed and IsMatchingItemType later
 * read. Non-consumable book items show a circular cooldown timer, based on when ReadBooksControl
 * last recorded them as read.
 */
using UnityEngine;

[System.Serializable]
public class InventoryGUIItem : MonoBehaviour {
	
	/// <summary>
	/// Defaults to useable; EnableRemove and RemoveRemove switch it, and ButtonPressed acts on it.
	/// </summary>
	private ItemStates itemState;
	public ButtonUI buttonComponent;
	public Renderer icon;

	public SpriteText titleText;

	public SpriteText quantityText;
	
	public SpriteText itemTypeIncrementText;	
	public Renderer itemTypeIncrementIcon;
	public GameObject nextUseTimer;
	
	public Renderer removeItemRenderer;
	
	public Material[] notPressedMaterials;
	public Material[] pressedMaterials;
	public Material[] itemTypeMaterials;
	
	private int thisItemID;
	private int thisItemType;
	private int thisSubType;
	private int thisIsConsumable;
	
	public void SetupInventoryItem (GameObject messageRecipient, int id, string itemName, int itemType, int subType, Texture2D iconTexture, int quantityValue, int itemTypeIncrement, int isConsumable, bool enableRemove)
	{
		thisItemID = id;
		thisItemType = itemType;
		thisSubType = subType;
		thisIsConsumable = isConsumable;
		if(enableRemove)
		{
			EnableRemove();
		}
		icon.material.mainTexture = iconTexture;
		
		titleText.Text = itemName;
		
		// Only a consumable flag of exactly 1 shows a count such as x3; any other value blanks the
		// text.
		if(isConsumable == 1)
		{
			quantityText.Text = "x" + quantityValue;
		}
		else
		{
			quantityText.Text = string.Empty;
		}
		
		nextUseTimer.SetActiveRecursively(false);
		if(itemType == (int)ItemTypes.book)
		{	
			SetupBookDisplay();
		}
		// A null material in this type's slot hides the increment text and icon instead of showing
		// them.
		if(itemTypeMaterials[itemType])
		{
			itemTypeIncrementText.Text = itemTypeIncrement + "";
			itemTypeIncrementIcon.material = itemTypeMaterials[itemType];
		}
		else
		{
			itemTypeIncrementText.gameObject.renderer.enabled = false;
			itemTypeIncrementIcon.enabled = false;
		}
	}
	public void RefreshItem ()
	{
		if(thisItemType == (int)ItemTypes.book)
		{	
			SetupBookDisplay();
		}
	}
	public void UpdateQuantity (int newQuantity)
	{
		quantityText.Text = "x" + newQuantity;
	}
	private void SetupBookDisplay()
	{
		if(thisIsConsumable == 0)
		{
			int lastReadDate = ReadBooksControl.inst.DateLastRead(thisItemID);
			int nextAvailableDate = ReadBooksControl.inst.DateLastRead(thisItemID) + Statics.readRefreshTime;
			
			if(UnixTime.GetUnixTime() < nextAvailableDate)
			{
				nextUseTimer.SetActiveRecursively(true);
				CircularTimerControl circularTimer = nextUseTimer.GetComponent("CircularTimerControl") as CircularTimerControl;
				// Maps Unix seconds onto Time.time: with last read 1000, next available 1600 and
				// now 1200, the timer runs from Time.time - 200 to Time.time + 400.
				circularTimer.AutoUpdateTimer(Time.time - (UnixTime.GetUnixTime() - lastReadDate), Time.time + (nextAvailableDate - UnixTime.GetUnixTime()));
			}
		}
	}
	
	public void ButtonPressed ()
	{
		switch(itemState)
		{
			case ItemStates.useable:
				InventoryControl.inst.StartCoroutine_Auto(InventoryControl.inst.UseInventoryItem(thisItemID));
			break;
			case ItemStates.removeItem:
				// After asking InventoryControl to remove the item, the slot goes back to useable
				// mode.
				InventoryControl.inst.RemoveItem(thisItemID);
				RemoveRemove();
			break;
		}
	}
	
	public bool IsMatchingItemType (int type, int subType)
	{
		return type == thisItemType && thisSubType == subType;
	}
	public void EnableRemove ()
	{
		removeItemRenderer.enabled = true;
		itemState = ItemStates.removeItem;
	}
	public void RemoveRemove ()
	{
		if(removeItemRenderer)
		{
			removeItemRenderer.enabled = false;
		}
		itemState = ItemStates.useable;
	}
	public int GetItemID ()
	{
		return thisItemID;
	}
}
