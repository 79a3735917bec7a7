/*
 * Plays the main game's menus end to end: the first-play tip chain, overlapping tips, settings,
 * sharing and photo mode. TutorialDone seeds a new data folder with preference flags that mark the
 * tutorial tips as seen, so games started on it skip straight to normal play. Tip returns the tip
 * text only while the tip GUI is active. Shown asks a panel's LerpObjectPos whether the panel sits
 * at its display position. Logged captures what the game logs while the commands run.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuJobsTests
{
	// A fresh data folder in which the first-play tips and the first phone tip are done.
	static string TutorialDone()
	{
		string data = Path.Combine(Path.GetTempPath(), "game-test-" + Path.GetRandomFileName());
		Directory.CreateDirectory(data);
		// Each line has the form name=int:value. These three flags cover the introduction tip, the
		// inventory tip and the first phone message tip.
		File.WriteAllLines(Path.Combine(data, "playerprefs.txt"), new[] { "DisplayedIntroductionTip=int:1", "DisplayedInventory=int:1", "ReceivedFirstMessage=int:1" });
		return data;
	}

	static string Tip()
	{
		// An inactive tip GUI counts as no tip, so old text left in tipText is not reported.
		return TipsHandler.inst.thisGUI.active ? TipsHandler.inst.tipText.Text : "";
	}

	static bool Shown(string panel)
	{
		LerpObjectPos lerper = (LerpObjectPos)GameObject.Find(panel).GetComponent(typeof(LerpObjectPos));
		// The display position is startPos plus displayPos, so a panel still sliding in does not
		// yet count as shown.
		return lerper.AlreadyInPosition(lerper.startPos + lerper.displayPos);
	}

	// What the game logs while the commands run.
	static string Logged(params string[] commands)
	{
		return Play.Log(() => Play.Type(commands));
	}

	// 20: each close moves the first-play chain one tip on; the stats panel alone slides in on
	// introduction2, the rest after stats2; the inventory's first open shows its tip.
	[Fact]
	public void FirstRunWalksTheTipChainAndLaterTipsShowAndClose()
	{
		Play.MainGame(15);
		string[] chain = { "Hello! This", "Keep him happy", "These bars", "Tap a need's", "The star bar", "Tap Actions" };
		for (int i = 0; i < chain.Length; i++)
		{
			Assert.StartsWith(chain[i], Tip());
			// The closes after tips 1 and 3 wait six seconds and the others two, giving the panels
			// that slide in after those tips time to arrive.
			Play.Type("tap TipCloseButton", i == 1 || i == 3 ? "wait 6" : "wait 2");
			if (i == 1) Assert.True(Shown("StatsPanel") && !Shown("BottomBar"));
		}
		Assert.Equal("", Tip());
		// Finishing the chain stores DisplayedIntroductionTip as 1. All four panels are in place
		// and the bear takes input.
		Assert.Equal(1, PlayerPrefs.GetInt("DisplayedIntroductionTip"));
		Assert.True(new[] { "TopBar", "StatsPanel", "CurrencyPanel", "BottomBar" }.All(Shown));
		Assert.True(Controller.instance.canInteract);
		Play.Type("tap InventoryButton", "wait 2");
		Assert.StartsWith("These are your bear's things", Tip());
		Play.Type("tap TipCloseButton", "wait 1");
		Assert.Equal("", Tip());
	}

	// 20: a tip shown while the closed one still scales down stays up, and it counts as one open
	// menu: the bear takes input again only once the rooms popup under the tips is closed too.
	[Fact]
	public void ATipShownAsTheLastOneClosesStaysUp()
	{
		Play.MainGame(15, TutorialDone());
		Play.Type("tap RoomsButton", "wait 1");
		// The second DisplayTip runs right after the close tap, while the closed tip is still
		// scaling down. The assert below shows that this close did not hide it.
		TipsHandler.inst.DisplayTip(TipTypes.availableSoon);
		Play.Type("wait 1", "tap TipCloseButton");
		TipsHandler.inst.DisplayTip(TipTypes.minHappiness);
		Play.Type("wait 1");
		Assert.Equal("Your bear is unhappy. Look after his needs.", Tip());
		Play.Type("tap TipCloseButton", "wait 1");
		Assert.False(Controller.instance.canInteract);
		Play.Type("tap RoomsCloseButton", "wait 1");
		Assert.True(Controller.instance.canInteract);
	}

	// 21
	[Fact]
	public void SettingsSoundTutorialLinksCreditsQuitAndReset()
	{
		string data = TutorialDone();
		Play.MainGame(6, data);
		Play.Type("tap SettingsButton", "wait 1", "tap SoundButton");
		// Turning sound off sets the listener volume to 0 and swaps the button material to the off
		// variant.
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("SoundOff0", SettingsControl.inst.soundButton.renderer.material.name);
		string log = Logged("tap ReportBugButton", "tap TermsButton", "tap MoreGamesButton", "tap LogoutButton", "wait 3",
			"tap CreditsButton", "wait 1", "tap CreditsLink1", "tap CreditsBackButton", "tap QuitButton", "wait 1");
		Assert.Contains("showEmailComposer: to 'developer@studio.example'", log);
		Assert.Contains("OpenURL: http://apps.example/game/services/terms", log);
		Assert.Contains("OpenURL: http://games.example/news/", log);
		Assert.Contains("OpenURL: http://games.example/\n", log.Replace("\r", ""));
		// The logout is confirmed by the tip and by the second network's init call, and no logout
		// call may appear in the log.
		Assert.DoesNotContain("FacebookAndroid.logout", log);
		Assert.Contains("TwitterAndroid.init", log);
		Assert.Equal("You have been logged out of Facebook and Twitter.", Tip());
		Assert.True(Engine.Quitting);
		Assert.Equal(1, PlayerPrefs.GetInt("HashSet"));

		// Restarting on the same folder shows that the muted sound was saved. The Tutorial button
		// then starts the tip chain again from its first tip.
		Play.MainGame(6, data);
		Assert.Equal(0f, AudioListener.volume);
		Play.Type("tap SettingsButton", "wait 1", "tap SoundButton", "tap TutorialButton", "wait 11");
		Assert.Equal(1f, AudioListener.volume);
		Assert.StartsWith("Hello! This", Tip());
		Play.Type("tap TipCloseButton", "wait 2");
		Assert.StartsWith("Keep him happy", Tip());

		// Reset asks twice. The first Yes loads level 1, and the Yes on that scene loads level 0.
		// By then AudioOn is gone from the preferences and the garsadex table is gone from the
		// database.
		Play.Type("tap SettingsButton", "wait 1", "tap ResetDataButton", "tap ResetDataPopupYesButton", "wait 1");
		Assert.Equal(1, Application.loadedLevel);
		Play.Type("tap ResetDataPopupYesButton", "wait 1");
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(-1, PlayerPrefs.GetInt("AudioOn", -1));
		Assert.Equal(0L, Play.Query("SELECT count(*) FROM sqlite_master WHERE name = 'garsadex'"));
	}

	// 22: not signed in, the Facebook and Twitter shares only try to sign in, and no fame is
	// given; the fame comes with the thanks that a post would bring.
	[Fact]
	public void SharingNotSignedInGivesNoFame()
	{
		Play.MainGame(6, TutorialDone());
		float fame = CelebrityStatusControl.inst.currentSocial;
		Play.Type("tap SettingsButton", "wait 1", "tap ShareButton", "wait 1");
		string log = Logged("tap ShareEmailButton", "tap ShareFacebookButton", "wait 1", "tap ShareTwitterButton", "wait 2");
		Assert.Contains("body 'I'm playing", log);
		Assert.Contains("loginWithRequestedPermissions", log);
		Assert.Contains("TwitterAndroid.showLoginDialog", log);
		Assert.True(SharingControl.inst.thisGUI.active);
		Assert.Equal("", Tip());

		ObjectivesControl.inst.EvaluateTask("hunger,Low");
		// Evaluating a task and starting the results display directly brings up the results screen
		// with its share buttons, without playing a job.
		ObjectivesControl.inst.StartCoroutine(ObjectivesControl.inst.DisplayTaskEvaluation(true, "Cereal Commercial"));
		Play.Type("wait 8");
		Assert.True(ObjectivesControl.inst.shareButtons.active);
		log = Logged("tap ResultsFacebookButton", "wait 1", "tap ResultsTwitterButton", "wait 2");
		Assert.Contains("loginWithRequestedPermissions", log);
		Assert.Contains("TwitterAndroid.showLoginDialog", log);
		// The range allows fame to drop by up to 0.01 while the shares run, but never to rise.
		Assert.InRange(CelebrityStatusControl.inst.currentSocial, fame - 0.01f, fame);

		// ShowThanksPopup adds sharingCelebPoints to fame and shows the thanks tip.
		SharingControl.inst.ShowThanksPopup();
		Assert.InRange(CelebrityStatusControl.inst.currentSocial, fame + Statics.sharingCelebPoints - 0.01f, fame + Statics.sharingCelebPoints);
		Assert.Equal("Thanks for sharing! Your bear's fame went up.", Tip());
	}

	// 23
	[Fact]
	public void PhotoModeTakesShowsAndOffersSharing()
	{
		string data = TutorialDone();
		Play.MainGame(6, data);
		Play.Type("tap CameraButton", "tap ShutterButton", "wait 2");
		PhotoDisplay display = (PhotoDisplay)GameObject.Find("PhotoDisplay").GetComponent(typeof(PhotoDisplay));
		// The shutter writes the photo into the data folder as Filename, and the display shows a
		// texture as wide as the screen.
		Assert.True(File.Exists(Path.Combine(data, "Filename")));
		Assert.Equal(Screen.width, ((Texture2D)display.photoRenderer.material.mainTexture).width);
		string log = Logged("tap PhotoEmailButton", "tap PhotoFacebookButton", "tap PhotoTwitterButton", "wait 2");
		// The email attachment uses the same path with .png added.
		Assert.Contains("attachment " + Path.Combine(data, "Filename.png"), log);
		Assert.Contains("loginWithRequestedPermissions", log);
		Assert.Contains("TwitterAndroid.showLoginDialog", log);
		Play.Type("tap PhotoBackButton", "tap PhotoModeCloseButton", "wait 5");
		// Closing photo mode removes the saved file, and after five seconds the bottom bar is back
		// in position.
		Assert.False(File.Exists(Path.Combine(data, "Filename")));
		Assert.True(Shown("BottomBar"));
	}
}
