/*
 * Exposes a static handle that lets other code retarget the item menu's back button by changing
 * the method name its ButtonUI invokes.
 */
using UnityEngine;

public class ItemMenuBackButtonControl : MonoBehaviour 
{
	[System.NonSerialized] static public ItemMenuBackButtonControl inst;
	
	public ButtonUI buttonUI;
	
	public void Awake()
	{
		inst = this;
	}
	
	public void ChangeButtonMethod(string changedMethod)
	{
		buttonUI.methodToInvoke = changedMethod;
	}
}
