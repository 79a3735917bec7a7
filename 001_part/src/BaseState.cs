using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class BaseState : MonoBehaviour {

	// Saved in the database for the resting states and mapped back by StatesManager.GetStateFromID.
	public int id;
	[HideInInspector]
	public Controller control;
	[HideInInspector]
	public StatesManager stMng;

	public void InitComponents()
	{
		control = (Controller)GetComponent(typeof(Controller));
		stMng = (StatesManager)GetComponent(typeof(StatesManager));
	}

	public virtual void Start()
	{
		InitComponents();
	}

	// One cycle of the needs that fall in every state.
	protected void LoseNeeds()
	{
		control.Action_Sleep(control.sleepLoss, -StatMods.na, stMng.GetCycles());
		control.Action_Food(control.hungerLoss, -StatMods.na, stMng.GetCycles());
		control.Action_Hygiene(control.hygieneLoss, -StatMods.na, stMng.GetCycles());
	}

	// Crossfades to the clip and gives the wait for its on-screen length (its length at its speed).
	protected WaitForSeconds PlayClip(string clip)
	{
		animation.CrossFade(clip);
		return new WaitForSeconds(animation[clip].clip.length / animation[clip].speed);
	}

	public virtual void Enter() {}

	public virtual void Execute() {}

	public virtual void Exit() {}

	public virtual void UpdateCurrentState() {}

	// Asked by StatesManager to leave this state and go to its queued next state.
	public virtual void ReturnAndChangeState()
	{
		stMng.GoToNextState();
	}

	public virtual void OnColliderClick(string colliderName) {}

	public virtual IEnumerator OnMouseClick()
	{
		yield break;
	}

	public virtual IEnumerator OnVerticalTilt(float ang)
	{
		yield break;
	}

	public virtual IEnumerator OnHorizontalTilt(float ang)
	{
		yield break;
	}

	public virtual IEnumerator HandleMessage(string msg)
	{
		yield break;
	}

	public virtual void OnRub() {}

	public virtual void GetBookFromShelf() {}

	public virtual void OpenBook() {}

	public virtual void CloseBook() {}

	public virtual void ThrowBook() {}

	public virtual void SetAudioClip(AudioClip audioClip) {}

	public virtual void SetFaceTexture_Bored() {}
}
