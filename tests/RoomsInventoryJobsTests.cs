/*
 * Drives the main game through Play to check room changes, the inventory and reading. Each test
 * starts with Open, which loads the main game on a fresh data folder, stores the tip flags and
 * waits until the curtains are open. The small helpers then tap through the menus by object name.
 * Each test checks the outcome in live objects, in private fields read through reflection, and in
 * the game's SQLite file.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Jobs 11-13: changing room, the inventory, reading; and issue 7's room change through EnvControl.
public class RoomsInventoryJobsTests
{
	// The main game with the tutorial and the first-time tips taken as done (what they store), the
	// curtains open.
	static EnvControl Open()
	{
		// The tip flags are stored only once the main game has loaded, and the 16 s wait comes
		// after them; if the curtains are still closed by then, the assert fails the test.
		Play.MainGame(0);
		PlayerPrefs.SetInt("DisplayedIntroductionTip", 1);
		PlayerPrefs.SetInt("DisplayedInventory", 1);
		PlayerPrefs.SetInt("ReceivedFirstMessage", 1);
		Play.Type("wait 16");
		Assert.True(EnvControl.instance.FrontCurtainsOpen());
		return EnvControl.instance;
	}

	/// <summary>
	/// Opens the inventory, switches to its tab and taps the category's button, so "Food" taps
	/// "InventoryFoodButton". The 3 s wait gives the item list time to fill before a test taps
	/// "InventoryItem(Clone)#n".
	/// </summary>
	static void Category(string name)
	{
		Play.Type("tap InventoryButton", "wait 1", "tap InventoryTab", "tap Inventory" + name + "Button", "wait 3");
	}

	/// <summary>
	/// Reads Animation's non-public "playing" field, which holds the name of the clip that is
	/// running. If that field is missing, GetField returns null and the GetValue call throws.
	/// </summary>
	static string Playing(Component c)
	{
		return (string)typeof(Animation).GetField("playing", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(c.animation);
	}

	static string Tip()
	{
		return TipsHandler.inst.tipText.Text;
	}

	// The first shown label of that name.
	static string Label(string name)
	{
		return ((SpriteText)GameObject.Find(name).GetComponent(typeof(SpriteText))).Text;
	}

	static object Stat(string column)
	{
		// The column name is pasted into the SQL text, so it must be a bare column of garsadex.
		// SQLite integers come back as long, which is why the tests compare against values such as
		// 3L.
		return Play.Query("SELECT " + column + " FROM garsadex");
	}

	[Fact]
	public void RoomsPopupAndActionMenuSlideThePropsOutAndInAndSaveTheScene()
	{
		EnvControl env = Open();
		// A decoration's clips drive its local position, so they start and end in its parent's space.
		Transform slot = env.livingRoom.loungeControl.decorations[0];
		MoveEffect move = (MoveEffect)slot.GetComponent(typeof(MoveEffect));
		// Both the in and out curves, evaluated at time 0, must give the slot's current local
		// position, so the clips don't make the prop jump when they start.
		Assert.Equal(slot.localPosition, new Vector3(move.curveInX.Evaluate(0), move.curveInY.Evaluate(0), move.curveInZ.Evaluate(0)));
		Assert.Equal(slot.localPosition, new Vector3(move.curveOutX.Evaluate(0), move.curveOutY.Evaluate(0), move.curveOutZ.Evaluate(0)));
		Assert.False(env.gymRoom.gymControl.machineGO.gameObject.active);
		// The 6 s wait lets the sofa's out clip and the machine's in clip start before the asserts
		// that follow.
		Play.Type("tap RoomsButton", "wait 1", "tap RoomsGymButton", "wait 6");
		Assert.True(env.gymRoom.gymControl.machineGO.gameObject.active);
		Assert.Same(env.gymRoom, env.currentRoom);
		Assert.Equal("sofa_out", Playing(env.livingRoom.loungeControl.sofaGO));
		Assert.Equal("machine_in", Playing(env.gymRoom.gymControl.machineGO));
		Assert.False(env.livingRoom.loungeControl.sofaGO.gameObject.active);
		Play.Type("tap ActionsButton", "tap ActionsStudyButton", "wait 6");
		Assert.Same(env.libraryRoom, env.currentRoom);
		Assert.Equal("machine_out", Playing(env.gymRoom.gymControl.machineGO));
		Assert.Equal("desk_in", Playing(env.libraryRoom.studyControl.deskGO));
		// The library saves as scene 3, the same id the next test passes to ChangeRoomFromID.
		Assert.Equal(3L, Stat("currentScene"));
	}

	[Fact]
	public void ChangeRoomFromIdBuildsTheMenuSavesTheSceneAndAppliesTheModifiers()
	{
		EnvControl env = Open();
		env.libraryRoom.varMod.smart = -30;
		float smart = Controller.instance.smart;
		env.ChangeRoomFromID(3);
		Play.Type("wait 6");
		Assert.Same(env.libraryRoom, env.currentRoom);
		Assert.Equal(3L, Stat("currentScene"));
		// A smart modifier of -30, applied once, leaves smart within 1 of its old value minus 30,
		// for example 50 down to between 19 and 21.
		Assert.InRange(Controller.instance.smart, smart - 31, smart - 29);
		// GUIControl keeps the menu entries in a private UnityScript array, so reflection is the
		// only way to count the seven actions built for the library.
		object actions = typeof(GUIControl).GetField("actions", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(env.guiControl);
		Assert.Equal(7, ((UnityScript.Lang.Array)actions).length);
	}

	[Fact]
	public void AnotherRoomsItemTakesTheBearThereAndCelebratesOnlyOnce()
	{
		EnvControl env = Open();
		// The placed machine's first tap removes it and frees its slot; the next places it again.
		Category("Gym");
		Play.Type("tap InventoryItem(Clone)#2", "wait 1");
		// A slot value of 0 means empty; after the second tap, 438 in the same slot shows the
		// treadmill back in place.
		Assert.Equal(0L, Play.Query("SELECT gymSlot2 FROM gymFurniture"));
		Play.Type("tap InventoryItem(Clone)#2", "wait 8");
		Assert.Equal(438L, Play.Query("SELECT gymSlot2 FROM gymFurniture"));
		Assert.Same(env.gymRoom, env.currentRoom);
		Assert.Equal("Default Treadmill(Clone)", env.gymRoom.gymControl.init_machine.initTransform.name);
		// Used once, the celebration is not queued for the next room change.
		Assert.Equal("none", env.feedbackAfterSet);
		// The study's placed chair is in use, with no remove button.
		Category("Furniture");
		Play.Type("tap InventoryItem(Clone)#3", "wait 1");
		Assert.Equal("This item is already in use.", Tip());
	}

	[Fact]
	public void InventoryListsQuantitiesEatsWearsPlacesAndRemoves()
	{
		Open();
		Category("Food");
		Assert.Equal("Apple", Label("InventoryItemName"));
		Assert.Equal("x1", Label("InventoryItemQuantity"));
		Play.Type("tap InventoryItem(Clone)#1", "wait 1");
		// Eating the only apple takes the quantity from 1 to 0; the row stays, so the next tap
		// shows the tip instead of using the item.
		Assert.Equal(0L, Play.Query("SELECT quantity FROM inventory WHERE inventoryID = 6"));
		Play.Type("tap InventoryButton", "wait 1", "tap InventoryItem(Clone)#1", "wait 1");
		Assert.Equal("You have none of these left.", Tip());

		Category("Clothing");
		Play.Type("tap InventoryItem(Clone)#1", "wait 1");
		Assert.Equal("This item is already in use.", Tip());
		// The tip has to be closed first, or the tap on the second item does not reach it.
		Play.Type("tap TipCloseButton", "tap InventoryItem(Clone)#2", "wait 6");
		Assert.Equal(57L, Stat("currentHat"));
		Play.Type("tap InventoryButton", "wait 1", "tap InventoryItem(Clone)#2", "wait 6");
		// A second tap on the worn hat takes it off, so currentHat goes from item 57 back to 0.
		Assert.Equal(0L, Stat("currentHat"));

		Category("Decoration");
		Play.Type("tap InventoryItem(Clone)#4", "wait 1");
		Assert.Equal(436L, Play.Query("SELECT livingRoom1 FROM decorations"));
		Play.Type("tap InventoryButton", "wait 1", "tap InventoryItem(Clone)#4", "wait 1");
		Assert.Equal(0L, Play.Query("SELECT livingRoom1 FROM decorations"));
		Play.Type("tap InventoryItem(Clone)#2", "wait 1");
		// The wallpaper is placed by changing the row and the curtain plane's material, not by
		// filling a decoration slot.
		Assert.Equal(93L, Play.Query("SELECT livingRoom FROM wallpapers WHERE wallpapersID = 1"));
		Assert.Equal("Wallpaper (Blue)0", GameObject.Find("CurtainPlane").renderer.material.name);

		// With the first slot emptied, the item in the second keeps that slot and is not copied.
		DecorationControlDB d = DecorationControlDB.inst;
		Assert.Equal(0, d.GetDecorationSlotForItem(DecorationTypes.livingRoom, 436));
		Assert.Equal(1, d.GetDecorationSlotForItem(DecorationTypes.livingRoom, 454));
		d.RemoveDecoration(436);
		// Item 454 still reports slot 1 after slot 0 is cleared, and livingRoom1 stays at 0.
		Assert.Equal(1, d.GetDecorationSlotForItem(DecorationTypes.livingRoom, 454));
		Assert.Equal(0L, Play.Query("SELECT livingRoom1 FROM decorations"));

		// Another category picked while a list is still being filled shows only its own items.
		Play.Type("tap InventoryButton", "wait 1", "tap InventoryTab", "tap InventoryDecorationButton", "tap MenuBackButton", "tap InventoryClothingButton", "wait 3");
		// Three clones means the decoration list, cut off by the back tap, left none of its items
		// beside the clothing ones.
		Assert.Equal(3, Engine.AllObjects.Count(g => g.name == "InventoryItem(Clone)"));
	}

	[Fact]
	public void ASadBearWontGetDressed()
	{
		Open();
		// Days away, then the happiness update of the next tick.
		Controller c = Controller.instance;
		c.UpdateFromLastPlay(2000000, false);
		// Happiness is recomputed here from the stats that have decayed, instead of waiting for
		// the game's own tick to do it.
		HappinessClass.instance.UpdateValues(c.sleep, c.hunger, c.hygiene, c.entertainment, c.fitness, c.smart, c.social);
		Assert.True(HappinessClass.instance.IsGarsadexSad());
		// The use coroutine is started directly, without the menu, and the 1 s wait lets it run as
		// far as the refusal.
		InventoryControl.inst.StartCoroutine(InventoryControl.inst.UseInventoryItem(57));
		Play.Type("wait 1");
		Assert.Equal("Your bear is too sad to get dressed.", Tip());
		Assert.Equal(0f, garsadex.inst.Get(stats.currentHat));
	}

	[Fact]
	public void ReadingTakesTheBooksTimeRaisesSmartAndCoolsDown()
	{
		Open();
		Controller.instance.smart = 50;
		Category("Library");
		// After 10 s the read is under way, with the timer showing; after 12 more it has ended,
		// the timer is hidden and smart has risen from 50 to about 60.
		Play.Type("tap InventoryItem(Clone)#1", "wait 10");
		Assert.IsType<ReadBook>(StatesManager.instance.GetCurrentState());
		Assert.True(ActionTimerControl.inst.actionTimer.active);
		Play.Type("wait 12");
		Assert.False(ActionTimerControl.inst.actionTimer.active);
		Assert.InRange(Controller.instance.smart, 59.5f, 60.5f);
		long read = (long)Play.Query("SELECT dateLastRead FROM readBooks WHERE bookID = 24");
		// dateLastRead must be a Unix time from the last minute, which shows it was written as the
		// read ended.
		Assert.InRange(UnixTime.GetUnixTime() - read, 0, 60);
		Assert.Equal((long)Play.Query("SELECT readBooksID FROM readBooks WHERE bookID = 24"), ReadBooksControl.inst.FindReadBook(24));
		// A book with no readBooks row gives -1.
		Assert.Equal(-1, ReadBooksControl.inst.FindReadBook(27));
		Category("Library");
		Assert.True(GameObject.Find("InventoryItemTimer"));
		Play.Type("tap InventoryItem(Clone)#1", "wait 1");
		Assert.Equal("Your bear has read this recently. Try again later.", Tip());
		// Read all but 10 s of its cooldown ago, the listed book's dial runs out in those 10 s.
		ReadBooksControl.inst.SetValue((int)(long)Play.Query("SELECT readBooksID FROM readBooks WHERE bookID = 24"), ReadBooksFields.dateLastRead, UnixTime.GetUnixTime() - Statics.readRefreshTime + 10);
		// Reopening the library category lists the item again with its dial; the 13 s wait covers
		// the 10 s left of the cooldown.
		Play.Type("tap TipCloseButton", "tap MenuBackButton", "tap InventoryLibraryButton", "wait 13");
		Assert.False(GameObject.Find("InventoryItemTimer").renderer.enabled);
	}

	[Fact]
	public void TheScriptIsABookOfTheLibraryAndItsReadIsRecorded()
	{
		Open();
		Assert.Equal(442, InventoryControl.inst.GetScriptID());
		Category("Library");
		// Item 4 of the library is the script; the 25 s wait lets its read end, and it then counts
		// as read recently.
		Play.Type("tap InventoryItem(Clone)#4", "wait 25");
		Assert.Equal(ReadBook.BookTypes.magazine, StatesManager.instance.readBook.bookCurrentType);
		Assert.True(ReadBooksControl.inst.HasReadRecently(442));
	}
}
