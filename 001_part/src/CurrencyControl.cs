/*
 * Holds silver and gold counts loaded from garsadex and keeps them at zero or above. Each change
 * is written back to garsadex and animated on the icon displays. Start fills the counts after a
 * one-second delay, and until then the array is null, so IncrementCurrency and GetCurrency need
 * Start to have finished. Silver and gold displays are paired by index.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CurrencyControl : MonoBehaviour
{
	[System.NonSerialized]
	public static CurrencyControl inst;
	
    /// <summary>
    /// Two slots, indexed by the int value of each Currencies member.
    /// </summary>
    private int[] currentCurrencies;
    public CurrencyIconDisplay[] goldDisplays;
    public CurrencyIconDisplay[] silverDisplays;
    public virtual  void  Awake (){
		inst = this;
	}
	
	
	//============
	public virtual  IEnumerator  Start (){
		yield return new WaitForSeconds(1);
		
		currentCurrencies = new int[2];
		// The stored values are cast to int, dropping any fraction.
		currentCurrencies[(int)Currencies.silver] = (int)garsadex.inst.Get(stats.silver);
		currentCurrencies[(int)Currencies.gold] = (int)garsadex.inst.Get(stats.gold);
	    SyncCurrencyDisplays();
	}

	//============
	public virtual  void  SyncCurrencyDisplays (){
		// The loop runs over goldDisplays, so silverDisplays needs at least as many entries.
		for(int i=0; i<(goldDisplays).Length; i++)
		{
			silverDisplays[i].SetCurrencyDisplay(currentCurrencies[(int)Currencies.silver]);
			goldDisplays[i].SetCurrencyDisplay(currentCurrencies[(int)Currencies.gold]);
		}
	}
	
	//============
	public virtual  void  IncrementCurrency ( Currencies currencyType , int increment  ){
        // Logs the requested amount, before a spend is cut down to what is held.
        Tracker.instance.Log("Gained "+increment+" "+(currencyType));
		// A spend of more than is held takes only what is held, so the displays stop at zero too.
		if (currentCurrencies[(int)currencyType]+increment<0)
			increment = -currentCurrencies[(int)currencyType];
		// Any currency other than silver takes the gold branch.
		if (currencyType==Currencies.silver)
		{
			currentCurrencies[(int)currencyType] = currentCurrencies[(int)currencyType]+increment;
			for(int i=0; i<(silverDisplays).Length; i++)
			{
				// Inactive displays get no animation and keep their old value until
				// SyncCurrencyDisplays runs.
				if (silverDisplays[i].gameObject.active)
				{
					silverDisplays[i].StartCoroutine(silverDisplays[i].AnimateCurrency(increment));
				}
			}
		}
		else
		{
			currentCurrencies[(int)currencyType] = currentCurrencies[(int)currencyType]+increment;
			for(int i=0; i<(goldDisplays).Length; i++)
			{
				if (goldDisplays[i].gameObject.active)
				{
					goldDisplays[i].StartCoroutine(goldDisplays[i].AnimateCurrency(increment));
				}
			}
		}
		if (currentCurrencies[(int)currencyType]<0)
		{
			currentCurrencies[(int)currencyType] = 0;
		}
		if (currencyType==Currencies.silver)
		{
			garsadex.inst.Set(stats.silver,currentCurrencies[(int)currencyType]);
		}
		else
		{
			garsadex.inst.Set(stats.gold,currentCurrencies[(int)currencyType]);
		}
	}
	
	//============
	public virtual  int  GetCurrency ( Currencies currencyType  ){
		return currentCurrencies[(int)currencyType];
	}
	
	//============
	public virtual  void  LockGUI (){
		// Touches the first two displays of each kind, so both arrays need at least two entries.
		for(int i=0; i<2; i++)
		{
			silverDisplays[i].LockGUI();
			goldDisplays[i].LockGUI();
		}
	}
	
	//============
	public virtual  void  UnlockGUI (){
		for(int i=0; i<2; i++)
		{
			silverDisplays[i].UnlockGUI();
			goldDisplays[i].UnlockGUI();
		}
	}
	
	
}
