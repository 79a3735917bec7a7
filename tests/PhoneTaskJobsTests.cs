using System.IO;
using UnityEngine;
using Xunit;

// Jobs 16-19: the phone, tasks, fame and XP, the stats pop-down.
public class PhoneTaskJobsTests
{
	// After the tutorial (what its end stores), the first task and tip in, the phone tip closed.
	static PhoneControl Phone()
	{
		Engine.Reset();
		Engine.DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Path.GetRandomFileName());
		PlayerPrefs.SetInt("DisplayedIntroductionTip", 1);
		Play.MainGame(21, Engine.DataPath);
		Play.Type("tap TipCloseButton", "wait 0.5");
		return PhoneControl.inst;
	}

	static string Text(string name)
	{
		return ((SpriteText)GameObject.Find(name).GetComponent(typeof(SpriteText))).Text;
	}

	static object History(int id)
	{
		return Play.Query("SELECT taskStatus FROM taskHistory WHERE taskHistoryID = " + id);
	}

	static float Fame()
	{
		return CelebrityStatusControl.inst.currentSocial;
	}

	// Opens the phone and the N-th message shown.
	static void Open(int n)
	{
		Play.Type("tap PhoneButton", "wait 2", "tap PhoneMessage(Clone)#" + n, "wait 1");
	}

	// Dates the task as issued that many seconds ago and rebuilds the countdowns.
	static void Issued(int id, int ago)
	{
		TasksControl.inst.SetTaskHistory(id, TaskHistoryFields.dateIssued, UnixTime.GetUnixTime() - ago);
		TasksControl.inst.StartCoroutine(TasksControl.inst.ActivateTaskCountdowns());
	}

	[Fact]
	public void MessagesArriveAndThePhoneFiltersLoadsMoreAndShowsATipAndATaskBrief()
	{
		PhoneControl p = Phone();
		Assert.Equal("1", p.unreadMessagesText.Text);
		Assert.Equal("0 1 1 1", Play.Query("SELECT group_concat(typeID || ' ' || linkedID, ' ') FROM phoneMessages"));
		Play.Type("tap PhoneButton", "wait 2", "tap PhoneTipsButton");
		Assert.True(p.isPhoneOpen);
		Assert.Single(p.itemScroller.buttons);
		Play.Type("tap PhoneMessage(Clone)#2");
		Assert.Equal("Keep him fed", Text("PhoneTipTitle"));
		Play.Type("tap PhoneMessageBackButton", "tap PhoneTasksButton", "tap PhoneMessage(Clone)#1", "wait 1");
		Assert.Equal("High", Text("ReqSmartValue"));
		Assert.Equal("Acting Basics", Text("ReqReadBookText"));
		Assert.Matches("^(20:00|19:5.)$", Text("PhoneTaskTimeLeft"));
		Assert.Equal(1L, History(1));
		Assert.Equal(0, TasksControl.inst.GetTaskTimeLeft(2));
		Assert.Equal("", p.unreadMessagesText.Text);
		Play.Type("tap PhoneMessageBackButton", "tap PhoneCloseButton", "wait 1");
		Assert.False(p.isPhoneOpen);

		// Nine more messages make eleven: the list shows ten and the button for the rest.
		for (int i = 0; i < 6; i++) p.StartCoroutine(p.AddNewMessage());
		Play.Type("wait 0.5", "tap PhoneButton", "wait 2", "tap PhoneAllButton");
		Assert.Equal(11L, Play.Query("SELECT COUNT(*) FROM phoneMessages"));
		Assert.True(p.requestMoreMessagesButton.active);
		Play.Type("tap PhoneMoreButton");
		Assert.False(p.requestMoreMessagesButton.active);
		Assert.Equal("PhoneMessage(Clone)", p.itemScroller.buttons[10].name);
	}

	[Fact]
	public void AJobIsPassedRejectedDeclinedAndRunOutOfTimeAndPaysRoyalties()
	{
		PhoneControl p = Phone();
		StatesManager s = StatesManager.instance;
		ReadBooksControl.inst.ReadBook(24);
		float fame = Fame(), xp = XPHelper.instance.GetCurrentXP();
		Open(1);
		Assert.DoesNotContain("Exception", Play.Log(() => Play.Type("tap PhoneTaskAcceptButton", "tap TaskAcceptPopupYesButton", "wait 0.1")));
		Assert.Same(s.goForJob, s.currentState);
		Assert.Equal(2L, History(1));
		Assert.Equal(450, garsadex.inst.Get(stats.silver));
		Assert.Equal(12, garsadex.inst.Get(stats.gold));
		Assert.Equal(xp + 100, XPHelper.instance.GetCurrentXP());
		Assert.Equal(fame + 4, Fame(), 1);
		Play.Type("wait 15");
		Assert.Equal("Read Acting Basics", Text("ResultsObjective2"));
		foreach (CheckBox box in ObjectivesControl.inst.checkBoxes)
			Assert.Same(box.renderer.enabled ? box.tickMaterial : box.emptyMaterial, box.renderer.material);
		Play.Type("tap ResultsCloseButton", "wait 8");
		Assert.Equal("jobSuccess", s.feedback.celebrationType);

		// The next offer runs out of time.
		Play.Type("wait 10");
		Open(2);
		Play.Type("tap PhoneMessageBackButton", "tap PhoneCloseButton");
		fame = Fame();
		Issued(2, 300);
		Play.Type("wait 2");
		Assert.Equal(4L, History(2));
		Assert.Equal(fame - 2, Fame(), 1);
		Assert.Equal("", Text("PhoneCountdownText"));

		// The next, rejected: the bear plays the failed feedback; the one after, declined.
		Play.Type("wait 18");
		Open(3);
		Play.Type("tap PhoneTaskRejectButton", "tap TaskRejectPopupYesButton", "wait 0.1");
		Assert.Equal(5L, History(3));
		Assert.Same(s.feedback, s.currentState);
		Assert.Equal("jobFailed", s.feedback.celebrationType);
		Play.Type("wait 6");
		// No control sends TaskDeclined; a ButtonMessageHandler would, with the history id.
		p.gameObject.SendMessage("TaskDeclined", 4);
		Play.Type("wait 0.1");
		Assert.Equal(5L, History(4));
		Assert.Equal(0, TasksControl.inst.AnyTasksNotFinished());

		// Royalties: the passed job pays half of what is left after royaltiesDelay.
		TasksControl.inst.SetTaskHistory(1, TaskHistoryFields.dateCompleted, UnixTime.GetUnixTime() - Statics.royaltiesDelay);
		RoyaltiesControl.inst.StartCoroutine("MonitorRoyaltyPayments");
		Play.Type("wait 0.1");
		Assert.Equal(490, garsadex.inst.Get(stats.silver));
		Assert.Equal(40L, Play.Query("SELECT royalties FROM tasks WHERE tasksID = 7"));
	}

	[Fact]
	public void FameFallsOverTimeAndReachesTheAListTipAndXPRaisesTheLevelWithTheBar()
	{
		Phone();
		CelebrityStatusControl fame = CelebrityStatusControl.inst;
		// 25 to 21 at 5 a cycle of 80000 s (d-list) takes 64000 s; the rest at 2.5 (z-list) 0.5.
		fame.CalculateInactiveLoss(80000);
		Assert.InRange(fame.currentSocial, 20.4f, 20.6f);
		fame.IncrementCelebrityStatus(60);
		Play.Type("wait 1");
		Assert.Equal("Congratulations! Your bear is now an A-list celebrity.", TipsHandler.inst.tipText.Text);

		float xp = XPHelper.instance.GetCurrentXP();
		XPHelper.instance.AddXP(100);
		Assert.Equal(2, XPHelper.instance.GetCurrentLevel());
		Assert.Equal("1", Text("XPLevel"));
		Play.Type("wait 6");
		Assert.Equal("2", Text("XPLevel"));
		Assert.Equal("3", Text("XPNextLevel"));
		Assert.Equal(xp % 100, StatusBarChangerFancy.inst.statusBarChanger.currentValue, 1);

		// With one level text the level-up ends and the bar moves on after it.
		StatusBarChangerFancy fancy = StatusBarChangerFancy.inst;
		fancy.levelTexts = new[] { fancy.levelTexts[0] };
		XPHelper.instance.AddXP(100);
		Assert.DoesNotContain("Exception", Play.Log(() => Play.Type("wait 6")));
		Assert.Equal("3", Text("XPLevel"));
		Assert.Equal(xp % 100, fancy.statusBarChanger.currentValue, 1);
	}

	[Fact]
	public void TappingAStatIconPopsDownItsTier()
	{
		Phone();
		garsadex.inst.Set(stats.hunger, 45f);
		Play.Type("tap HungerIcon");
		Assert.Equal("Medium", Text("HungerTier"));
		Assert.Equal(Color.white, GameObject.Find("HungerPopDown").renderer.material.color);
		Play.Type("wait 4");
		Assert.Null(GameObject.Find("HungerTier"));
	}

	// Going is refused when too unhappy or out of time; unmet requirements fail with crosses.
	[Fact]
	public void AJobIsRefusedWhenUnhappyOrOutOfTimeAndFailsOnUnmetRequirements()
	{
		Phone();
		Open(1);
		HappinessClass.instance.UpdateValues(0, 0, 0, 0, 0, 0, 0);
		Play.Type("tap PhoneTaskAcceptButton");
		Assert.Equal("Your bear is too unhappy to go to this job. Look after him first.", TipsHandler.inst.tipText.Text);
		Issued(1, 1200);
		Play.Type("tap TipCloseButton", "wait 2", "tap PhoneTaskAcceptButton");
		Assert.Equal("This job is no longer available.", TipsHandler.inst.tipText.Text);

		HappinessClass.instance.UpdateValues(100, 100, 100, 100, 100, 100, 100);
		Play.Type("tap TipCloseButton", "tap PhoneMessageBackButton", "tap PhoneCloseButton", "wait 18");
		Controller.instance.sleep = 10;
		garsadex.inst.Set(stats.sleep, 10f);
		float fame = Fame();
		Open(2);
		Play.Type("tap PhoneTaskAcceptButton", "tap TaskAcceptPopupYesButton", "wait 13");
		Assert.Equal(3L, History(2));
		Assert.Equal(fame - 2, Fame(), 1);
		Assert.Equal("High sleep", Text("ResultsObjective1"));
		CheckBox box = ObjectivesControl.inst.checkBoxes[0];
		Assert.Same(box.crossMaterial, box.renderer.material);
	}

	// The debug key's empty evaluation before any other; an unknown item type takes the first item
	// row.
	[Fact]
	public void TheDebugResultsShowBeforeAnyTaskAndAnUnlistedItemTakesTheFirstItemRow()
	{
		Phone();
		ObjectivesControl o = ObjectivesControl.inst;
		Assert.DoesNotContain("Exception", Play.Log(() => Play.Type("key t", "wait 10")));
		Assert.True(o.closeButton.active);

		PhoneTaskRequirementsDisplay reqs = TaskMessageLayout.inst.phoneTaskRequirementsDisplay;
		reqs.DisplayRequirements("Wear Gloves,15");
		Assert.Equal("Default Outfit", ((PhoneTaskRequirement)reqs.requirementDisplays[6].GetComponent(typeof(PhoneTaskRequirement))).itemText.Text);
	}

	// A start with a task in progress counts it down in the start-up scene and again in the main game.
	[Fact]
	public void AStartWithATaskInProgressKeepsItsCountdownGoing()
	{
		Phone();
		Open(1);
		Play.Type("quit");
		Assert.DoesNotContain("Exception", Play.Log(() => Play.MainGame(2, Engine.DataPath)));
		ActiveTaskCountdown countdown = (ActiveTaskCountdown)GameObject.Find("ActiveTaskCountdown(Clone)").GetComponent(typeof(ActiveTaskCountdown));
		Assert.InRange(countdown.GetRemainingTime(), 1, 1200);
	}
}
