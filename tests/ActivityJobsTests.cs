using System.IO;
using UnityEngine;
using Xunit;

// Jobs 8-10 (the action menu, taps on the rooms' things, the curtains) and the activity states'
// stat changes. Frames run faster than the wall clock here, so one tick is one call of Execute.
public class ActivityJobsTests
{
	static StatesManager St { get { return StatesManager.instance; } }
	static Controller Bear { get { return Controller.instance; } }

	// A fresh game past its tutorial, as the game stores it once the tips are done; after `seconds`
	// more, the first phone message's tip is closed.
	static void Begin(float seconds)
	{
		Engine.Reset();
		Engine.DataPath = Path.Combine(Path.GetTempPath(), "activity-" + Path.GetRandomFileName());
		Directory.CreateDirectory(Engine.DataPath);
		PlayerPrefs.SetInt("DisplayedIntroductionTip", 1);
		Play.MainGame(seconds, Engine.DataPath);
	}

	static void Begin()
	{
		Begin(20);
		Play.Type("tap TipCloseButton", "wait 1");
	}

	[Fact]
	public void CurtainsOpenOnLaunchWithAGreetingCloseForSleepAndATapOpensThem()
	{
		Begin(1);
		EnvControl env = EnvControl.instance;
		Assert.False(env.curtainOpen);
		Assert.True(Engine.FindAny("TitleSpot_1").active);
		Play.Type("wait 12");
		Assert.True(env.curtainOpen);
		Assert.False(Engine.FindAny("TitleSpot_1").active);
		Assert.Equal("welcome", St.feedback.celebrationType);
		Assert.False(env.canWelcome);

		ActionsHandler.instance.DoAction(ButtonActions.sleep);
		Play.Type("wait 4");
		Assert.Same(St.sleep, St.currentState);
		Assert.False(env.curtainOpen);
		Bear.sleep = 40;
		Play.Type("tap HeadCollider", "wait 5");
		Assert.True(env.curtainOpen);
		Assert.Same(St.wakeUpTired, St.GetPreviousState());
		Assert.Same(St.idle, St.currentState);
	}

	[Fact]
	public void ActionMenuShowersUntilCleanAndSleepsUntilRested()
	{
		Begin();
		Bear.hygiene = 50;
		Play.Type("tap ActionsButton", "tap ActionsShowerButton", "wait 1");
		Assert.Same(St.shower, St.currentState);
		ParticleSystem water = (ParticleSystem)Engine.FindAny("ShowerWater").GetComponent(typeof(ParticleSystem));
		Assert.True(water.isPlaying);
		Bear.hygiene = 50;
		St.shower.Execute();
		Assert.Equal(52.2f, Bear.hygiene, 3);
		Bear.hygiene = 99;
		St.shower.Execute();
		Assert.Same(St.idle, St.currentState);
		Play.Type("wait 3");
		Assert.False(water.isPlaying);

		Play.Type("tap ActionsButton", "tap ActionsSleepButton", "wait 4");
		Assert.Same(St.sleep, St.currentState);
		Assert.False(EnvControl.instance.curtainOpen);
		Bear.sleep = 50;
		St.sleep.Execute();
		Assert.Equal(50 + Bear.sleepGain * StatMods.def, Bear.sleep, 3);
		Bear.sleep = 99.95f;
		St.sleep.Execute();
		Play.Type("wait 1.5");
		Assert.Same(St.wakeUpFresh, St.currentState);
		Play.Type("wait 5");
		Assert.True(EnvControl.instance.curtainOpen);
		Assert.Same(St.idle, St.currentState);
	}

	[Fact]
	public void TappingTheTvTheComputerAndTheRopeStartsTheirActivities()
	{
		Begin();
		// The lounge is the starting room, furnished from the save while the curtains were closed.
		Play.Type("tap TvGO", "wait 3");
		Assert.Same(St.watchTV, St.currentState);
		Assert.True(((UVAnim)Engine.FindAny("TVScreen").GetComponent(typeof(UVAnim))).enabled);
		Bear.entertainment = 50;
		St.watchTV.Execute();
		Assert.Equal(50 + Bear.entGain * StatMods.def * St.watchTV.tv_mod, Bear.entertainment, 3);
		Bear.entertainment = 100;
		St.watchTV.Execute();
		Play.Type("wait 1");
		Assert.Same(St.idle, St.currentState);

		Play.Type("tap ActionsButton", "tap ActionsStudyButton", "wait 8", "tap ComputerCollider", "wait 4");
		Assert.Same(St.playComputer, St.currentState);
		Bear.smart = 50;
		St.playComputer.Execute();
		Assert.Equal(50 + Bear.smartGain * StatMods.tiny, Bear.smart, 3);

		Play.Type("tap ActionsButton", "tap ActionsGymButton", "wait 8", "tap RopeGO", "wait 3");
		Assert.Same(St.jumpRope, St.currentState);
		Bear.fitness = 50;
		St.jumpRope.Execute();
		Assert.Equal(50 + Bear.fitnessGain * StatMods.def * St.jumpRope.rope_mod, Bear.fitness, 3);

		// A tap on the same thing seconds after the last one starts it again.
		Bear.fitness = 100;
		St.jumpRope.Execute();
		Assert.Same(St.idle, St.currentState);
		Bear.fitness = 50;
		Play.Type("wait 2", "tap RopeGO", "wait 3");
		Assert.Same(St.jumpRope, St.currentState);
	}

	[Fact]
	public void EatingFillsHungerAndTheConsoleIsPlayedFromTheCouch()
	{
		Begin();
		Bear.hunger = 50;
		Bear.UseItem(6, ItemTypes.food, 0, 15, 1, null);
		Play.Type("wait 1");
		Assert.Same(St.eat, St.currentState);
		Bear.hunger = 50;
		St.eat.Execute();
		Assert.Equal(51, Bear.hunger, 3);
		Bear.hunger = 100;
		St.eat.Execute();
		Assert.Same(St.satisfied, St.currentState);
		Play.Type("wait 8");
		Assert.Same(St.idle, St.currentState);

		// The couch and the console are offered by the actions window of the developer HUD.
		Play.Type("click 20 65", "press actions", "press SIT ON COUCH", "wait 3");
		Assert.Same(St.sitOnCouch, St.currentState);
		Bear.sleep = 50;
		St.sitOnCouch.Execute();
		Assert.Equal(50 + Bear.sleepGain * StatMods.little * St.sitOnCouch.sofa_mod, Bear.sleep, 3);
		Play.Type("press actions", "press PLAY ON CONSOLE", "wait 1");
		Assert.Same(St.playConsole, St.currentState);
		Bear.entertainment = 50;
		St.playConsole.Execute();
		Assert.Equal(50 + Bear.entGain * StatMods.big, Bear.entertainment, 3);
		Bear.entertainment = 100;
		St.playConsole.Execute();
		Play.Type("wait 1");
		Assert.Same(St.idle, St.currentState);

		// Sitting on the couch, WATCH TV turns the TV on without a walk.
		Play.Type("press actions", "press SIT ON COUCH", "wait 3", "press actions", "press WATCH TV", "wait 1");
		Assert.Same(St.watchTV, St.currentState);
		Assert.False(St.watchTV.walkToSofa);
	}

	// The developer HUD: EAT's window takes the touches until its CLOSE, DANCE dances, and WATCH TV,
	// still offered once another room is shown, starts and ends.
	[Fact]
	public void TheHudsFoodWindowClosesDanceDancesAndTheTvPlaysFromAnotherRoom()
	{
		Begin();
		Play.Type("click 20 65", "press actions", "press EAT", "tap BellyCollider");
		Assert.Contains("Box: Food", Engine.Drawn);
		Assert.Same(St.idle, St.currentState);
		Play.Type("click 240 570", "tap BellyCollider");
		Assert.Same(St.pokedBelly, St.currentState);
		Play.Type("wait 4", "press actions", "press DANCE", "wait 1");
		Assert.Same(St.dance, St.currentState);

		Play.Type("tap ActionsButton", "tap ActionsGymButton", "wait 8", "press actions", "press WATCH TV", "wait 3");
		Assert.Same(St.watchTV, St.currentState);
		Bear.entertainment = 100;
		St.watchTV.Execute();
		Play.Type("wait 2");
		Assert.Same(St.idle, St.currentState);
	}
}
