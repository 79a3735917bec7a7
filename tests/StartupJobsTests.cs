using System;
using System.IO;
using UnityEngine;
using Xunit;

// Jobs 1-3: the start-up sync and downloads, the first run and its restore, saving.
public class StartupJobsTests
{
	static void Until(Func<bool> done)
	{
		for (int i = 0; i < 600 && !done(); i++) Play.Type("wait 0.1");
		Assert.True(done());
	}

	// Level 0 syncs the catalogue, tasks and tips, the accepted download stores each new item's
	// image and bundle in the data folder, then "MainGame" loads.
	[Fact]
	public void StartupSyncsAndDownloadsThenLoadsMainGame()
	{
		Play.Server();
		string data = Play.Start(0);
		Until(() => GameObject.Find("AcceptButton"));
		Play.Type("tap AcceptButton");
		Until(() => Application.loadedLevel == 1);
		Assert.Equal("MainGame", Application.loadedLevelName);
		Assert.Equal(38L, Play.Query("SELECT COUNT(*) FROM purchasables"));
		Assert.Equal(8L, Play.Query("SELECT COUNT(*) FROM tasks"));
		Assert.Equal(4L, Play.Query("SELECT COUNT(*) FROM tips"));
		for (int id = 443; id <= 456; id++)
		{
			Assert.True(File.Exists(Path.Combine(data, "purchasable_" + id + ".txt")));
			Assert.True(File.Exists(Path.Combine(data, "purchasable_" + id + ".unity3d.assetbundle")));
		}
	}

	// Cancelling the sync, or a server that doesn't answer, still leads to the main game.
	[Fact]
	public void CancelledSyncAndServerDownStillLoadMainGame()
	{
		Play.Server();
		Play.Start(0);
		Play.Type("wait 0.5", "tap CancelButton");
		Until(() => Application.loadedLevel == 1);
		Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:9");
		Play.Start(0);
		Until(() => Application.loadedLevel == 1);
		Assert.Equal(0L, Play.Query("SELECT COUNT(*) FROM purchasables"));
		Play.Server();
	}

	// The first run writes the default stats row, the starter kit, the default furniture and the
	// default outfit; the next run on the same folder puts the hat, the room and the decoration back.
	[Fact]
	public void FirstRunDefaultsAndRelaunchRestores()
	{
		string data = Play.MainGame(6);
		Assert.Equal("200|10|15|0", Play.Query("SELECT silver || '|' || gold || '|' || currentOutfit || '|' || currentHat FROM garsadex"));
		Assert.Equal(24L, Play.Query("SELECT COUNT(*) FROM inventory"));
		Assert.Equal("74|438", Play.Query("SELECT gymSlot1 || '|' || gymSlot2 FROM gymFurniture"));
		Play.Type("tap TipCloseButton", "tap InventoryButton", "tap InventoryClothingButton", "wait 2", "tap InventoryItem(Clone)#2",
			"tap InventoryDecorationButton", "wait 2", "tap InventoryItem(Clone)#4", "tap MenuBackButton", "wait 1",
			"tap RoomsButton", "tap RoomsGymButton", "wait 3", "quit");
		Assert.Equal(436L, Play.Query("SELECT livingRoom1 FROM decorations"));

		Play.MainGame(4, data);
		Assert.Equal(57f, garsadex.inst.Get(stats.currentHat));
		Assert.True(Engine.FindAny("Hat").renderer.enabled);
		Assert.Same(EnvControl.instance.gymRoom, EnvControl.instance.currentRoom);
		DecorationControl slot = (DecorationControl)EnvControl.instance.livingRoom.loungeControl.decorations[0].GetComponent(typeof(DecorationControl));
		Assert.Same(AssetBundleHandler.inst.instances[436].transform, slot.initObject.initTransform);
	}

	// Stats reach the table within 5 s; the save-file check passes a pause and resume, quit keeps
	// the last update for the time away, and a file changed while the game was closed is wiped.
	[Fact]
	public void SavesPassTheCheckAndAChangedFileIsWiped()
	{
		string data = Play.MainGame(1);
		garsadex.inst.Set(stats.silver, 777);
		Play.Type("wait 5.5", "pause", "wait 6", "resume", "wait 0.5");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(777L, Play.Query("SELECT silver FROM garsadex"));
		Play.Type("quit");
		Assert.NotEqual(0L, Play.Query("SELECT lastUpdate FROM garsadex"));

		Play.Query("UPDATE garsadex SET silver = 99999");
		Play.MainGame(1, data);
		Assert.Equal(200L, Play.Query("SELECT silver FROM garsadex"));
	}

	// On the next start, an owned item that the server changed takes the catalogue's fields.
	[Fact]
	public void TheStartSyncsAChangedOwnedItemIntoTheInventory()
	{
		string data = Play.MainGame(6);
		Play.Query("UPDATE inventory SET value = 99 WHERE inventoryID = 6");
		Play.Query("UPDATE purchasables SET lastUpdated = 0");
		Play.Type("quit");
		Play.MainGame(1, data);
		Assert.Equal(15L, Play.Query("SELECT value FROM inventory WHERE inventoryID = 6"));
	}
}
