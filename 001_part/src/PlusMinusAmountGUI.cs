using UnityEngine;

[System.Serializable]             						// so that it can be seen inside the editor

public class PlusMinusAmountGUI : MonoBehaviour 
{
		// 'private' variables (not shown in the inspector)
    int currentQuantity = 1;                       		// this shouldn't show in inspector (hence no 'public')
	
		// variables available in editor
    public SpriteText quantityDisplay;              	// 3rd party sprite text - used with its unit font generated from the font image tool (see 3rd party home page)
    public int maxQuantity = 20;                      	// maximum units we can buy in one go...
    public AudioClip increaseSound;                     // do a cute sound, when user increases the units...
    public AudioClip decreaseSound;                     // do a cute sound, when user decreases the units...


 	public virtual void Start () 
 	{	
		// quantityDisplay must be assigned: Start and ResetQuantity write to it without a check.
		quantityDisplay.Text = currentQuantity + string.Empty;		// should be displayed and user should know immediately what's the quantity...
 	} 



	public virtual int GetCurrentQuantity ()
	{	
		return currentQuantity;
 	} 
	
	
	
	public virtual void ResetQuantity ()
	{	
		currentQuantity = 1;										// back to original quantity of 1, if otherwise needed...
		quantityDisplay.Text = currentQuantity + string.Empty;		// and display that there's 1 unit available
    }



   	public virtual void IncreaseQuantity ()
	{	
		currentQuantity++;											// increase quantity by one...

		// At the maximum an increase leaves the value unchanged and plays no sound.
		if (currentQuantity > maxQuantity)							// if maximum quantity reached, don't change...		
			currentQuantity = maxQuantity;	
		
		else
			AudioHandler.inst.PlayAudio(increaseSound, 0.5f);		// play a change sound when max isn't reached... 
			
		if(quantityDisplay)											// if quantity display has been assigned as variable...
			quantityDisplay.Text = currentQuantity + string.Empty;
    }



    public virtual void DecreaseQuantity ()
	{	
		currentQuantity--;											// decrease quantity by one...

		// At 1 a decrease leaves the value at 1 and plays no sound.
		if (currentQuantity < 1)									// if minimum quantity reached, don't change...		
			currentQuantity = 1;	
		
		else
			AudioHandler.inst.PlayAudio(decreaseSound, 0.5f);		// play a change sound when min isn't reached...  
		
		if(quantityDisplay)											// if quantity display has been assigned as variable...
			quantityDisplay.Text = currentQuantity + string.Empty;
    }	
}																	// end of class
