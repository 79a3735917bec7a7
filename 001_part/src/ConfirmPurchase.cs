/*
 * Shows a purchase confirmation popup for one shop item, with its silver and gold prices and an
 * optional quantity control whose changes are polled every frame to rescale those prices.
 * DisplayConfirmation must run first, because it stores the item id, unit prices and quantity that
 * ConfirmSilver and ConfirmGold later use to check the player's balance and buy. A purchase or a
 * close shrinks the panel and fades the overlay before the panel snaps off screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ConfirmPurchase : MonoBehaviour
{
	[NonSerialized] public static ConfirmPurchase inst;
	public GameObject guiObject;
	LerpObjectPos guiLerper; public ScaleUpDown guiScaler;
	public ShopControl shopControl;
	ScaleUpDown guiObjectScaler;
	public ButtonUI silverButton;
	public SpriteText[] silverTexts;
	public ButtonUI goldButton;
	public SpriteText[] goldTexts;
	public GameObject overlay;
	public AudioClip audioPopup;
	//Logging
	int itemID;
	int thisItemSilver;
	int thisItemGold;
	int currentQuantity;
	public PlusMinusAmountGUI quantityGUI;
	//Consumable and nonconsumable screens
	public GameObject consumableGUI;
	public GameObject nonConsumableGUI;
	
	void Awake () { guiObject.SetActiveRecursively(true); }
	/// <summary>
	/// Looks up the position lerper, waits one frame, then snaps the panel (switched on in Awake)
	/// to its exit position so it starts hidden.
	/// </summary>
	IEnumerator Start () { guiLerper = guiObject.GetComponent( typeof(LerpObjectPos) ) as LerpObjectPos; yield return null; guiLerper.SnapToExit(); }
	/// <summary>
	/// An isConsumable of 1 shows the consumable view, and any other value shows the non-consumable
	/// view.
	/// </summary>
	public void DisplayConfirmation ( int id, int silver, int gold, int isConsumable ) 
	{
		quantityGUI.ResetQuantity();
		currentQuantity = 1;
		AudioHandler.inst.PlayAudio( audioPopup, 0.5f );
		itemID = id;
		// The buttons call these methods by name, so renaming ConfirmSilver or ConfirmGold breaks
		// the buttons without a compile error.
		silverButton.methodToInvoke = "ConfirmSilver";
		goldButton.methodToInvoke = "ConfirmGold";
		guiLerper.SnapToDisplay();
		guiScaler.SnapToTargetScale();
		guiScaler.ScaleToOriginal();
		
		//SILVER TEXT - Display ONLY the silver text for the current purchas
		if( silver == 0 )
		{
			// A silver price of zero is shown as a dash, and ConfirmSilver then shows the
			// gold-only tip instead of buying.
			silverTexts[0].Text = "-";
			silverTexts[1].Text = "-";
		}
		else
		{
			silverTexts[0].Text = silver + string.Empty;
			silverTexts[1].Text = silver + string.Empty;
		}
		
		//GOLD TEXT - Display ONLY the gold text for the current purchas
		goldTexts[0].Text = gold + string.Empty;
		goldTexts[1].Text = gold + string.Empty;
		
		// Unit prices are kept so MonitorQuantity and the confirm methods can multiply them by the
		// chosen quantity.
		thisItemSilver = silver;
		thisItemGold = gold;

		overlay.SendMessage("FadeToOriginal");
		
		if(isConsumable == 1)
		{
			consumableGUI.SetActiveRecursively(true);
			nonConsumableGUI.SetActiveRecursively(false);
		}
		else
		{
			consumableGUI.SetActiveRecursively(false);
			nonConsumableGUI.SetActiveRecursively(true);
		}
		
		// The monitor is stopped before it is started, so reopening the popup leaves only one
		// polling coroutine running.
		if(quantityGUI.gameObject.active)
		{
			quantityGUI.ResetQuantity();
			currentQuantity = quantityGUI.GetCurrentQuantity();
			StopCoroutine("MonitorQuantity");
			StartCoroutine("MonitorQuantity");
		}
	}
	/// <summary>
	/// Loops forever, one check per frame, until a confirm stops it. For example, a unit gold price
	/// of 5 with quantity changed to 3 shows 15.
	/// </summary>
	IEnumerator MonitorQuantity ()
	{
		for(;;)
		{
			if(currentQuantity != quantityGUI.GetCurrentQuantity() )
			{
				currentQuantity = quantityGUI.GetCurrentQuantity();
				silverTexts[0].Text = ( thisItemSilver * currentQuantity ) + string.Empty;
				silverTexts[1].Text = ( thisItemSilver * currentQuantity ) + string.Empty;
				//GOLD TEXT - Display ONLY the gold text for the current purchas
				goldTexts[0].Text = ( thisItemGold * currentQuantity ) + string.Empty;
				goldTexts[1].Text = ( thisItemGold * currentQuantity ) + string.Empty;
			}
			yield return null;
		}
	}
	public void CantAfford ( Currencies currencyType )
	{
		TipsHandler.inst.DisplayTip( TipTypes.cantAfford );
	}
	public void ConfirmSilver ()
	{
		if( thisItemSilver > 0 )
		{
			int silver = CurrencyControl.inst.GetCurrency( Currencies.silver );
			// The cost is unit price times quantity. For example, 20 silver times 2 needs a
			// balance of at least 40, or the can't-afford tip appears and nothing is bought.
			if( silver < ( thisItemSilver * currentQuantity ) ) CantAfford( Currencies.silver );
			else
			{
				// Stopping the monitor first keeps the shown totals from changing while the popup
				// closes.
				StopCoroutine("MonitorQuantity");
				shopControl.PurchaseItem( itemID, PurchasableFields.silver, currentQuantity );
				StartCoroutine( AnimateCloseConfirmation() );
				ShopControl.inst.PurchasedItem( itemID );
			}
		}
		else
		{
			TipsHandler.inst.DisplayTip( TipTypes.onlyGold );
		}
	}
	public void ConfirmGold ()
	{
		int gold = CurrencyControl.inst.GetCurrency( Currencies.gold );
		if( gold < ( thisItemGold * currentQuantity ) ) CantAfford( Currencies.gold );
		else
		{
			StopCoroutine("MonitorQuantity");
			shopControl.PurchaseItem( itemID, PurchasableFields.gold, currentQuantity );
			StartCoroutine( AnimateCloseConfirmation() );
			ShopControl.inst.PurchasedItem( itemID );
		}
	}
	public void CloseConfirmation () { StartCoroutine( AnimateCloseConfirmation() ); }
	public IEnumerator AnimateCloseConfirmation ()
	{
		guiScaler.ScaleFromOriginal();
		overlay.SendMessage("FadeFromOriginalSmooth");
		// Waiting the scaler's scaleTime lets the shrink finish before the panel is snapped away.
		yield return new WaitForSeconds( guiScaler.scaleTime );
		guiLerper.SnapToExit();
	}
}
