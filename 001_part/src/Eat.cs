using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class Eat : BaseState {

	// Set by Controller.UseFoodOrDrinkItem before the state is entered.
	[HideInInspector]
	public FoodItem currentFoodItem;
	// The drink held in the left hand; StatesManager.SetCurrentDrink sets it for drinks.
	[HideInInspector]
	public GameObject drinkPF;

	private GameObject drink;
	// Set once the food is finished, so the change to satisfied happens once.
	private bool hasChangedState;

	public override void Start ()
	{
		id = 2;
		base.InitComponents();
	}

	public override void Enter()
	{
		hasChangedState = false;
		animation.CrossFade("Eating_1");
		if(currentFoodItem.type == ItemTypes.drink.ToString() && drinkPF != null)
		{
			drink = (GameObject)Instantiate(drinkPF, control.leftHandHolder.position, control.leftHandHolder.rotation);
			drink.transform.parent = control.leftHandHolder;
		}
	}

	public override void Execute()
	{
		control.Action_Sleep(control.sleepLoss, -StatMods.na, stMng.GetCycles());
		control.Action_Hygiene(control.hygieneLoss, -StatMods.na, stMng.GetCycles());
		if(hasChangedState) return;

		// Each cycle eats changePerCycle of the food the Controller holds, never more than is left.
		float bite = Mathf.Clamp(currentFoodItem.changePerCycle, 0, control.foodAvailable);
		control.Action_Food(bite, StatMods.na, stMng.GetCycles());
		control.foodAvailable -= bite;

		// Satisfied plays the last bite and goes back to idle.
		if(control.foodAvailable <= 0 || control.hunger >= 100)
		{
			hasChangedState = true;
			stMng.ChangeState(stMng.satisfied);
		}
	}

	public override void Exit()
	{
		if(drink != null)
			Destroy(drink);
	}
}
