using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class ChangeClothes : BaseState {

	// Turned off by Controller while the saved outfit is put back on at launch; the next entry
	// then skips the show and turns it back on.
	private bool playPerformance = true;
	private OutfitItem newOutfit;

	public override void Start ()
	{
		id = 23;
		base.InitComponents();
	}

	public void SetPlayPerformance(bool play)
	{
		playPerformance = play;
	}

	// Controller has already put the outfit on; it is kept here for the show.
	public void SetNewOutfit(OutfitItem outfit)
	{
		newOutfit = outfit;
	}

	public override void Enter()
	{
		if(!playPerformance)
		{
			playPerformance = true;
			stMng.GoToNextState();
			return;
		}
		StartCoroutine("PlayPerformance");
	}

	IEnumerator PlayPerformance()
	{
		Debug.Log("ChangeClothes: now wearing " + newOutfit.name);
		// The outfit item's own sound, stored by Controller.UseItem.
		if(control.HasCustomSound())
			control.PlayStoredAudioClip();
		animation.CrossFade("Change_clothes");
		yield return new WaitForSeconds(animation["Change_clothes"].clip.length);
		stMng.GoToNextState();
	}

	public override void Exit()
	{
		StopAllCoroutines();
	}
}
