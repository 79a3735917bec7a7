using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class Sleep : BaseState {

	// Handed over by StatesManager from its pillow.
	[HideInInspector]
	public Transform pillowPF;

	private Transform pillow;
	// Set when full sleep has opened the curtains, so they are opened once.
	private bool wakingUp;

	public override void Start ()
	{
		id = 3;
		base.InitComponents();
	}

	public override void Enter()
	{
		wakingUp = false;
		// The curtains close while the bear sleeps; a tap on them (GUIControl) or full sleep opens
		// them again, and the opening wakes the bear.
		control.Action_CloseCurtains("sleep");
		animation.CrossFade("Sleeping");
		pillow = (Transform)Instantiate(pillowPF, transform.position, transform.rotation);
	}

	public override void Execute()
	{
		control.Action_Food(control.hungerLoss, -StatMods.tiny, stMng.GetCycles());
		control.Action_Hygiene(control.hygieneLoss, -StatMods.tiny, stMng.GetCycles());
		control.Action_Sleep(control.sleepGain, StatMods.def, stMng.GetCycles());

		if(!wakingUp && control.sleep >= 100)
		{
			wakingUp = true;
			EnvControl.instance.StartCoroutine_Auto(EnvControl.instance.OpenCurtains());
		}
	}

	public override void Exit()
	{
		if(pillow != null)
			Destroy(pillow.gameObject);
	}
}
