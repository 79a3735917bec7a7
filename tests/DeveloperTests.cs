/*
 * Drives the developer scene, level 2, with Play's typed commands: press, type, key, click, tap,
 * drag, tilt, hold and wait. It checks the table editor, the prototype pet, the scripted state
 * machine, the GUI and timing tests, the REST client and the visual effects. Each test starts the
 * scene with Play.Start. It then reads results from object state, from the labels collected in
 * Engine.Drawn, or from the text that Play.Log captures while the commands run. Go and Get look
 * objects and components up by name.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// Jobs 24-29 through the developer scene (level 2) as the Player builds it, on typed commands.
public class DeveloperTests
{
	static GameObject Go(string name) { return Engine.FindAny(name); }
	/// <summary>
	/// If the object has no component of type T, the cast of null gives null, and the test fails at
	/// its first use.
	/// </summary>
	static T Get<T>(string name) where T : Component { return (T)Go(name).GetComponent(typeof(T)); }

	// What the run prints to the log.
	[Fact]
	public void TheTableEditorAddsEditsDeletesSearchesAndListsRows()
	{
		Play.Start(2);
		// The commands add two rows, update one, delete one and search by the prefix Ma. The
		// asserts below show that only id 1, named Max with value 3, survives, and that the Like
		// search lists Max but not Bella.
		string log = Play.Log(() => Play.Type("press Display : DeveloperDB", "press Edit mode - False", "press Add Entry", "type 1 Bella", "type 2 5", "press Add Entry",
			"type 3 1", "type 4 Max", "press Update Entry", "type 6 2", "press Delete Record", "type 8 Ma", "press <-- Get Records Like", "wait 0.1"));
		Assert.Contains("We're trying to get like", log);
		Assert.Contains("Label: Max", Engine.Drawn);
		Assert.DoesNotContain("Label: Bella", Engine.Drawn);
		// The row count ignores null entries, so deleted rows can appear as null slots without
		// breaking it.
		System.Collections.ArrayList rows = Get<dbinterface>("DeveloperDB").ReadFullTable();
		// Integers come back as long, so the expected array uses 1L and 3L for the
		// element-by-element comparison.
		Assert.Equal(new object[] { 1L, "Max", 3L }, ((UnityScript.Lang.Array)rows[0]).Cast<object>());
		Assert.Equal(1, rows.Cast<object>().Count(r => r != null));
	}

	// A row deleted right after it was added, a gap left by it, an encrypted name written twice, a
	// stored 0.
	[Fact]
	public void TheTableEditorDeletesANewRowAndKeepsGapsEncryptedValuesAndZeros()
	{
		Play.Start(2);
		dbinterface db = Get<dbinterface>("DeveloperDB");
		// Flagging column 1 as encrypted sends the later UpdateValue(2, 1, "Max") through the
		// encryption path. GetRecordValue must still return the plain text.
		db.encryptionFields[1] = true;
		string log = Play.Log(() => Play.Type("press Display : DeveloperDB", "press Edit mode - False", "press Add Entry", "type 2 0", "press Add Entry",
			"type 6 1", "press Delete Record", "wait 0.1"));
		Assert.DoesNotContain("Exception", log);
		// After the delete the highest id is still 2. Column 2 of row 2 reads back the typed 0
		// instead of being treated as empty.
		Assert.Equal(2, db.GetHighestID());
		Assert.Equal(0, db.GetValueInt(2, 2));
		db.UpdateValue(2, 1, "Max");
		// Each update is followed by a short wait, so the editor redraws before the Max label is
		// checked.
		Play.Type("wait 0.1");
		db.UpdateValue(2, 2, 4);
		Play.Type("wait 0.1");
		Assert.Contains("Label: Max", Engine.Drawn);
		Assert.Equal("Max", db.GetRecordValue(2, 1));
	}

	[Fact]
	public void ThePrototypePetEatsShowersSleepsAndReactsToThePointer()
	{
		Play.Start(2);
		Model pet = Get<Model>("Garsadex");
		Play.Type("key right", "wait 1.1", "key i", "press item2", "wait 1");
		// Holding right for 1.1 seconds leaves the pet at x of about -0.07. The key i and item2
		// commands then feed it, which sets the status message and lifts hunger above 60.
		Assert.Equal(-0.07f, Go("Garsadex").transform.position.x, 2);
		Assert.Equal("\nGARSADEX SAYS: Nice food!!", pet.statusMessage);
		Assert.True(pet.hunger > 60);
		// After the click and five seconds of play, hygiene reads exactly 100.
		Play.Type("click 150 775", "wait 5");
		Assert.Equal(100, pet.hygiene);
		Play.Type("wait 2", "press SLEEP", "wait 1");
		Assert.Equal(State.Sleeping, Model.currentState);
		Play.Type("tap HeadCollider");
		Assert.Equal("\nGARSADEX SAYS: Ouchh, that hurts!", pet.statusMessage);
		// Pulled below where it stood, it keeps that height and follows the pointer sideways.
		float x = Go("Garsadex").transform.position.x;
		Play.Type("drag Garsadex 100 -50");
		Assert.InRange(Go("Garsadex").transform.position.x, x + 0.1f, x + 5);
		Assert.Equal(0, Go("Garsadex").transform.position.y);
		// Dragged upward, it rises to 1.25, and its CharacterControl reports the dragged animation
		// state.
		Play.Type("drag Garsadex 0 100");
		Assert.Equal(1.25f, Go("Garsadex").transform.position.y, 3);
		Assert.Equal(AnimState.dragged, Get<CharacterControl>("Garsadex").state);
	}

	[Fact]
	public void TheStateMachineSleepsDressesForTheWeatherAndBreakfasts()
	{
		// Capturing across both the scene start and fourteen seconds of play puts the whole
		// morning in the log. That includes the decision tree's raincoat pick, exactly five lines
		// of snoring, breakfast, and the machine ending in GoingToWork.
		string log = Play.Log(() => { Play.Start(2); Play.Type("wait 14"); });
		Assert.Contains("DecisionTree decides: raincoat", log);
		Assert.Equal(5, log.Split('\n').Count(l => l.Trim() == "Zzzzzz"));
		Assert.Contains("I think i will wear raincoat", log);
		Assert.Contains("Finished breakfast, now to work", log);
		Assert.Equal(AIState.GoingToWork, Get<SimpleStateMachine>("StateMachine").state);
	}

	[Fact]
	public void GuiAndTimingTestsDoWhatTheirKeysAndButtonsSay()
	{
		Play.Start(2);
		// Key a for 0.7 seconds brings the XP bar glow to full alpha and turns on its sparkle
		// emitter.
		Play.Type("key a", "wait 0.7");
		Assert.Equal(1, Get<Renderer>("XPBar/Glow1").material.color.a, 2);
		Assert.True(Get<ParticleEmitter>("XPBar/Sparkles1").emit);
		// One captured run covers the inventory item, disabling the camera, toggling the GUI, a
		// click at y -25 and a one-second hold on the timer button. Each assert that follows
		// checks one of these.
		string log = Play.Log(() => Play.Type("wait 6", "press Garsadex", "press GUITest", "key i", "press item2", "press Disable Camera", "press Toggle GUI", "click 240 -25", "hold TimerButton 1"));
		Assert.DoesNotContain("Exception", log);
		Assert.Equal(-4, Go("MainGUI").transform.position.y);
		Assert.Equal("2", Get<SpriteText>("XPBar/Level").Text);
		Assert.Equal("3", Get<SpriteText>("XPBar/NextLevel").Text);
		Assert.Equal(1.25f, Go("XPBar/Level").transform.localScale.x, 3);
		Assert.Contains("now you have  1 of this item", log);
		Assert.Contains("Time passed - 0 minutes", log);
		Assert.False(Get<Camera>("Main Camera").enabled);
		// The texture offset of 0.25 and posX of 190 are the values these scripted effects have
		// reached by the end of the waits above.
		Assert.Equal(0.25f, Get<Renderer>("Blitting").material.GetTextureOffset("_MainTex").y);
		Assert.Equal(190, Get<AnimatedGUITest>("AnimatedGUITest").posX);
		Assert.Contains(Get<Animation>("AnimatedGUITest").Cast<AnimationState>(), s => s.clip.name == "button_out_scale");
	}

	[Fact]
	public void TheRestClientLogsInAndCallsAgainWithItsCookie()
	{
		// Binding port 0 lets the system pick a free port. The listener is stopped at once so
		// Program.Start can bind that port for the test server.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		HttpListener server = Program.Start(port);
		// The previous GAME_SERVER value is kept so the finally block can restore it for other
		// tests.
		string oldServer = Environment.GetEnvironmentVariable("GAME_SERVER");
		Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + port);
		try
		{
			Play.Start(2);
			string log = Play.Log(() => Play.Type("press RESTClient", "wait 1"));
			Assert.Contains("Logged in as admin", log);
			// A successful login stores a session cookie, and the second call is sent with it.
			Assert.StartsWith("session=", RESTClient_WWW.inst.cookie);
			Assert.Contains("Authenticated", log);
			// A failed login leaves no cookie, and the call after it still runs.
			Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:9");
			Play.Start(2);
			log = Play.Log(() => Play.Type("press RESTClient", "wait 1"));
			Assert.DoesNotContain("Exception", log);
			// Splitting on the message and subtracting one counts its occurrences: one for the
			// login and one for the call after it.
			Assert.Equal(2, log.Split(new[] { "Connection refused" }, StringSplitOptions.None).Length - 1);
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_SERVER", oldServer);
			server.Stop();
		}
	}

	[Fact]
	public void TheEffectsActWhenDriven()
	{
		Play.Start(2);
		Transform camera = Go("Main Camera").transform, phone = Go("Phone").transform, cube = Go("Cube").transform;
		Play.Type("wait 1");
		// CurveFollower moves x by one unit per second from -2, so its x tracks -2 plus the
		// elapsed time.
		Assert.Equal(-2 + Time.time, Go("CurveFollower").transform.position.x, 3);
		Play.Type("tap ShakeButton");
		// The shake moves the camera off its rest point, and after half a second it is back at (0,
		// 1, -10).
		Assert.NotEqual(new Vector3(0, 1, -10), camera.position);
		Play.Type("wait 0.5", "tap PhoneButton", "wait 0.1");
		Assert.Equal(new Vector3(0, 1, -10), camera.position);
		Assert.NotEqual(new Vector3(2, 0, 0), phone.position);
		Play.Type("wait 1", "drag Cube 120 -60");
		Vector3 dropped = cube.position;
		// The second drag must move the cube again, so the first release left it draggable.
		Play.Type("drag Cube -200 100");
		Assert.NotEqual(dropped, cube.position);
		dropped = cube.position;
		Play.Type("tap CoinButton", "tap PanelInButton", "tilt 0.1 -0.5 0.2", "wait 1");
		Assert.Equal(new Vector3(2, 0, 0), phone.position);
		// Released, the cube stays where it was dropped while the taps land elsewhere.
		Assert.Equal(dropped, cube.position);
		Assert.False(cube.rigidbody.isKinematic);
		Assert.Equal(new Vector3(0, -2, 0), Go("Panel").transform.localPosition);
		Assert.InRange(Go("Coin").transform.rotation.eulerAngles.y, 90, 135);
		Assert.Contains("Box: (0.1, -0.5, 0.2)", Engine.Drawn);
		// Key b logs an unrounded 0.4999999. After 1.2 seconds the particles' tint alpha has faded
		// to 0.1 or less.
		string log = Play.Log(() => Play.Type("key b", "wait 1.2"));
		Assert.Contains("0.4999999", log);
		Assert.InRange(Get<Renderer>("Particles").material.GetColor("_TintColor").a, 0, 0.1f);
		Assert.Equal(new Vector3(1, 0, 0), Go("Looker").transform.forward);
		Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
		Assert.Equal(0.1f, Go("Resolution").transform.position.y, 3);
		Assert.Equal(new Vector3(3, 1, 5), Go("Backdrop").transform.localScale);
		// The water scrolls its texture at 0.1 per second, so its x offset is 0.1 times the
		// elapsed time.
		Assert.Equal(0.1f * Time.time, Get<Renderer>("Water").material.mainTextureOffset.x, 3);
	}
}
