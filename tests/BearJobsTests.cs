using System;
using System.IO;
using UnityEngine;
using Xunit;

// Jobs 4-7: the bear's needs, touches, drags and tilts, through the states as the bear's object joins them.
public class BearJobsTests
{
	// The main game after the first-play tutorial (its end stores DisplayedIntroductionTip, MainGUINavigation.TipClosed)
	// and after the first phone message's tip is closed: the bear idle and taking touches.
	static StatesManager Bear()
	{
		string data = Path.Combine(Path.GetTempPath(), "game-test-" + Path.GetRandomFileName());
		Engine.Reset();
		Engine.DataPath = data;
		PlayerPrefs.SetInt("DisplayedIntroductionTip", 1);
		Play.MainGame(21, data);
		Play.Type("tap TipCloseButton", "wait 0.5");
		Assert.True(Controller.instance.canInteract && Controller.instance.GetPlayerDetection());
		Assert.Equal(StatesManager.instance.idle, StatesManager.instance.currentState);
		return StatesManager.instance;
	}

	// Runs frames until the bear is in the state, for at most ten seconds.
	static void Until(BaseState state)
	{
		for (int i = 0; i < 300 && StatesManager.instance.currentState != state; i++) Play.Type("wait 0.03");
		Assert.Equal(state, StatesManager.instance.currentState);
	}

	[Fact]
	public void NeedsFallEachTickAndAfterTimeAwayUntilTheBearIsDepressed()
	{
		StatesManager s = Bear();
		Controller c = Controller.instance;
		float hunger = c.hunger, fun = c.entertainment;
		s.idle.Execute();
		Assert.Equal(hunger - c.hungerLoss * StatMods.na, c.hunger, 4);
		Assert.Equal(fun - c.entLoss * StatMods.na, c.entertainment, 4);
		Assert.Equal(c.hunger, garsadex.inst.Get(stats.hunger), 4);
		Assert.Equal(c.hunger, StatusBarControl.inst.statusBars[(int)StatusBars.hunger].currentValue, 4);

		// Time away: every cycle each need loses its rate times the away factor.
		float smart = c.smart;
		c.UpdateFromLastPlay(300000, false);
		Assert.Equal(smart - c.smartLoss * c.updateWhileClosedFactor * 300000, c.smart, 2);
		Assert.Equal(0, c.hunger);
		Assert.Equal(c.smart, StatusBarControl.inst.statusBars[(int)StatusBars.smart].currentValue, 4);

		// The next tick finds happiness under 0.2: the tip, the depressed look and the saddest mood face.
		s.ResetTimeTick();
		Play.Type("wait 0.5");
		Assert.True(c.IsDepressed());
		Assert.Equal("Your bear is unhappy. Look after his needs.", TipsHandler.inst.tipText.Text);
		Assert.Equal(EmoticonControl.inst.emoticonTextures[0], EmoticonControl.inst.renderComponent.material.mainTexture);
	}

	// The happiness checked a second into a start counts the saved fitness: a fit bear that has
	// read nothing is not put in its depressed look.
	[Fact]
	public void TheStartCountsTheSavedFitnessInHappiness()
	{
		StatesManager s = Bear();
		Controller c = Controller.instance;
		c.hunger = c.hygiene = c.entertainment = c.smart = 0;
		c.sleep = 60;
		c.fitness = 100;
		s.idle.Execute();
		Play.Type("wait 5.5", "quit");
		Play.MainGame(2, Engine.DataPath);
		Assert.True(HappinessClass.instance.GotMinimumTaskHappiness());
		Assert.False(GameObject.Find("Depressed(Clone)"));
	}

	[Fact]
	public void PokesHighFiveTickleAndDanceEachEndBackInIdleAndRepeatedPokesKnockTheBearBack()
	{
		StatesManager s = Bear();
		Controller c = Controller.instance;
		Play.Type("tap BellyCollider");
		Assert.Equal(s.pokedBelly, s.currentState);
		Until(s.idle);
		// CheckInteraction reports each press on the head twice: the second tap is the third poke while poked.
		Play.Type("tap HeadCollider");
		Assert.Equal(s.pokedHead, s.currentState);
		Play.Type("tap HeadCollider");
		Assert.Equal(s.fallBack, s.currentState);
		Until(s.getUp);
		Until(s.idle);
		Play.Type("tap HandCollider_Left");
		Assert.Equal(s.hifive, s.currentState);
		c.entertainment = 50;
		s.hifive.Execute();
		Assert.Equal(50 + c.entGain * StatMods.na, c.entertainment, 4);
		Until(s.idle);
		// A rub long enough to outlast the poke it starts with.
		Play.Type("drag BellyCollider 900 0 2");
		Assert.Equal(s.tickled, s.currentState);
		Until(s.idle);
		Play.Type("tap FootCollider_Right", "wait 1.5");
		Assert.Equal(s.dance, s.currentState);
	}

	[Fact]
	public void ADraggedBearFallsLandsAndGetsUpAndOnTheTrampolineItBounces()
	{
		StatesManager s = Bear();
		Controller c = Controller.instance;
		Play.Type("drag HeadCollider 0 300");
		Assert.Equal(s.aerialMove, s.currentState);
		Assert.True(c.transform.position.y > 3);
		Until(s.fall);
		Until(s.land);
		Assert.Equal(c.groundedPositionY, c.transform.position.y);
		Until(s.idle);

		// An unfit bear, as bouncing ends once fitness is full; the trampoline slides under it and holds it up.
		Play.Type("tap RoomsButton", "wait 1", "tap RoomsGymButton", "wait 6");
		c.fitness = 50;
		Play.Type("tap TrampolineCollider", "wait 1.5");
		Assert.Equal(s.jumpTrampoline, s.currentState);
		Assert.Equal(c.groundedPositionY + c.trampolineHeightOffset, c.transform.position.y, 3);
		Play.Type("tap TrampolineCollider", "drag HeadCollider 0 300");
		Until(s.land);
		Until(s.idle);
		Assert.Equal("Default", c.stateContext);
		Assert.Equal(c.groundedPositionY, c.transform.position.y);
	}

	[Fact]
	public void TiltingStaggersAndSlidesTheBearAndAFlickBumpsItIntoTheScreen()
	{
		StatesManager s = Bear();
		Controller c = Controller.instance;
		Play.Type("tilt 0 -0.3 0");
		Assert.Equal(s.loseBalance, s.currentState);
		Until(s.stagger);
		Until(s.slide);
		Play.Type("wait 2");
		Assert.Equal(c.waypointLeft.position.x, c.transform.position.x, 2);
		Play.Type("tilt 0 0 0");
		Assert.Equal(s.getUp, s.currentState);
		Until(s.idle);
		Play.Type("tilt -1 0 0", "tilt 1 0 0");
		Assert.Equal(s.screenBump, s.currentState);
		Until(s.screenBack);
		Until(s.idle);
	}
}
