using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class Shower : BaseState {

	public override void Start ()
	{
		id = 15;
		base.InitComponents();
	}

	public override void Enter()
	{
		// Lowers the shower set over the bear and starts the water (EnvControl.ShowerIn).
		control.Action_LowShower();
		animation.CrossFade("Shower");
	}

	public override void Execute()
	{
		control.Action_Sleep(control.sleepLoss, -StatMods.na, stMng.GetCycles());
		control.Action_Food(control.hungerLoss, -StatMods.na, stMng.GetCycles());
		control.Action_Hygiene(control.hygieneGain, StatMods.na, stMng.GetCycles());

		// Clean: back to idle. A tap on the shower (Controller) ends it the same way earlier.
		if(control.hygiene >= 100)
			stMng.ChangeState(stMng.idle);
	}

	public override void Exit()
	{
		// Whatever ends the shower, the set goes back up and the water stops.
		if(control.EnvironmentControlIsSet())
			EnvControl.instance.StartCoroutine_Auto(EnvControl.instance.ShowerOut());
	}
}
