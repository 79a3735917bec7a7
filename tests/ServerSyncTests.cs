using UnityEngine;
using Xunit;

public class ServerSyncTests
{
	// Syncs the tips table from the server stand-in through dbTableServerInitialise (logging in
	// through RestClientInterface and RESTClient) and reads the rows back from SQLite.
	[Fact]
	public void SyncFillsTheTipsTableFromTheServer()
	{
		string address = Play.Server();
		dbTableServerInitialise sync = null;
		Engine.RegisterScene(9, "ServerSyncTest", () =>
		{
			GameObject go = new GameObject("Tips");
			((RESTClient)go.AddComponent(typeof(RESTClient))).baseURL = address;
			go.AddComponent(typeof(RestClientInterface));
			sync = Tables.ServerSync(Tables.Tips(go), false);
		});
		Play.Start(9);
		sync.GetServerRecords();
		for (int i = 0; i < 300 && !sync.downloadComplete; i++) Engine.Frame(0.1f);
		Assert.True(sync.downloadComplete);
		Assert.Equal(4L, Play.Query("SELECT COUNT(*) FROM tips"));
		Assert.Equal("Dress for the part", Play.Query("SELECT title FROM tips WHERE tipsID = 3"));
		// A sync that brings nothing, and one that fails, leave the next request at one past the
		// newest row.
		sync.GetServerRecords();
		for (int i = 0; i < 300 && !sync.downloadComplete; i++) Engine.Frame(0.1f);
		RESTClient.inst.baseURL = "http://127.0.0.1:9";
		sync.GetServerRecords();
		for (int i = 0; i < 300 && !sync.downloadComplete; i++) Engine.Frame(0.1f);
		Assert.True(sync.downloadComplete);
		Assert.Equal(1, PlayerPrefs.GetInt("tipsCacheAppend"));
	}
}
