/*
 * Runs the gold shop: it shows and hides the shop GUI, starts Android in-app purchases for gold
 * packs and credits gold when a purchase succeeds. Start builds product ids from goldDenominations
 * and hands them to StoreKitInterface. BuyGold saves the requested id in PlayerPrefs and sets
 * connecting. PurchaseSucceeded then reads that id back, and ItemBought matches it against the id
 * list to credit the denomination at the same index.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class GoldShopControl : MonoBehaviour
{
	[NonSerialized]
	public static GoldShopControl inst;
	public GameObject thisGUI;
	public ScaleUpDown guiScaler;
	public int[] goldDenominations;
	/// <summary>
	/// Parallel to goldDenominations, so entry i is the product id for gold amount i.
	/// </summary>
	private string[] goldProductIdentifiers;
	public StoreKitInterface storeKitInterface;
	public GameObject connectingGUI;
	/// <summary>
	/// True from BuyGold until the purchase succeeds or is cancelled; it blocks a second purchase
	/// and gates PurchaseSucceeded.
	/// </summary>
	private bool connecting;
	private string requestedProductID;
	
	public virtual void  Awake ()
	{
		inst = this;
		guiScaler.gameObject.active = true;
	}
	
	public virtual void  Start ()
	{
		var androidKey = "YOUR_ANDROID_PUBLIC_KEY";
		IABAndroid.init(androidKey);
		// The handlers test this because Unity treats a destroyed component as false, and the
		// static events can still fire after this object is gone.
		IABAndroidManager.purchaseSucceededEvent += delegate(string id) { if (this) PurchaseSucceeded(); };
		IABAndroidManager.purchaseCancelledEvent += delegate(string id) { if (this) PurchaseCancelled(); };
		// Start needs at least four denominations, or the index writes below throw; a denomination
		// of 100 at index 0 gives the id "g100".
		goldProductIdentifiers = new string[goldDenominations.Length];
		goldProductIdentifiers[0] = "g"+goldDenominations[0]; 
		goldProductIdentifiers[1] = "g"+goldDenominations[1];
		goldProductIdentifiers[2] = "g"+goldDenominations[2];
		goldProductIdentifiers[2] = "gold"+goldDenominations[2];
		goldProductIdentifiers[3] = "g"+goldDenominations[3];
		storeKitInterface.messageRecipient = this.gameObject;
		storeKitInterface.productIdentifiers = this.goldProductIdentifiers;
		if (storeKitInterface.GetCanMakePayments())
		{
			storeKitInterface.RefreshProductList();
		}
	}
	
	public virtual void  Update ()
	{
	}
	
	public virtual void  TurnOnGoldStore ()
	{
		thisGUI.SetActiveRecursively(true);
		guiScaler.SnapToTargetScale();
		guiScaler.ScaleToOriginal();
		connectingGUI.SetActiveRecursively(false);
	}
	
	public virtual void  TurnGoldStoreOff ()
	{
		StartCoroutine(PauseTurnOff());
	}
	
	public virtual IEnumerator PauseTurnOff ()
	{
		guiScaler.ScaleFromOriginal();
		// The GUI is deactivated only after the shrink animation has had scaleTime to run.
		yield return new WaitForSeconds(guiScaler.scaleTime);
		thisGUI.SetActiveRecursively(false);
	}
	
	public virtual void  ItemBought (String boughtID)
	{
		StartCoroutine(PauseTurnOff());
		int i = 0;
		while (i < goldProductIdentifiers.Length)
		{
			if (boughtID == goldProductIdentifiers[i])
			{
				CurrencyControl.inst.IncrementCurrency (Currencies.gold, goldDenominations[i]);
				Tracker.instance.Log("Gold purchase - "+goldDenominations[i]);
				// Setting i to the length ends the loop after the first match. An id that matches
				// nothing credits no gold, but the store still closes.
				i = goldProductIdentifiers.Length;
			}
			i++;
		}
	}
	
	public virtual void  BuyGold (int n)
	{
		if (!connecting)
		{
			connecting = true;
			// The id is saved in PlayerPrefs so that PurchaseSucceeded can read it back when the
			// purchase event arrives.
			requestedProductID = StoreKitInterface.inst.productIdentifiers[n];
			PlayerPrefs.SetString("RequestedProductID", requestedProductID);
			IABAndroid.purchaseProduct(requestedProductID);
		}
	}
	
	public virtual void  PurchaseSucceeded ()
	{
		if (connecting)
		{
			connectingGUI.SetActiveRecursively(false);
			connecting = false;
			ItemBought( PlayerPrefs.GetString("RequestedProductID") );
		}
	}
	
	public virtual void  PurchaseCancelled ()
	{
		connectingGUI.SetActiveRecursively(false);
		connecting = false;
	}
	
	public virtual void  OnApplicationPause (bool pause)
	{
		// On resume while a purchase is still pending, the connecting overlay is shown again.
		if (!pause && connecting)
		{
			connectingGUI.SetActiveRecursively(true);
		}
	}
	
	public virtual void  CloseConnecting ()
	{
		connectingGUI.SetActiveRecursively(false);
	}
	
	public virtual void  NoStoreKitConnection ()
	{
		TipsHandler.inst.DisplayTip(TipTypes.storeKitError);
	}
	 
	public virtual void  StoreKitError (String s)
	{
		Debug.Log("Store kit error: "+s);
	}
}
