using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Mono.Data.Sqlite;
using UnityEngine;
using Xunit;

public class ServerSyncTests
{
	// Starts the server stand-in on a free port, syncs the tips table through dbTableServerInitialise
	// (logging in through RestClientInterface and RESTClient) and reads the rows back from SQLite.
	[Fact]
	public void SyncFillsTheTipsTableFromTheServer()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		string address = "http://127.0.0.1:" + port;
		HttpListener server = Program.Start(port);
		string oldServer = Environment.GetEnvironmentVariable("GAME_SERVER");
		Environment.SetEnvironmentVariable("GAME_SERVER", address);
		try
		{
			Engine.Reset();
			Engine.DataPath = Path.Combine(Path.GetTempPath(), "server-sync-" + Path.GetRandomFileName());
			dbTableServerInitialise sync = null;
			Engine.RegisterScene(9, "ServerSyncTest", () =>
			{
				GameObject go = new GameObject("Tips");
				((RESTClient)go.AddComponent(typeof(RESTClient))).baseURL = address;
				go.AddComponent(typeof(RestClientInterface));
				sync = Tables.ServerSync(Tables.Tips(go), false);
			});
			Engine.LoadLevel(9);
			sync.GetServerRecords();
			for (int i = 0; i < 300 && !sync.downloadComplete; i++) Engine.Frame(0.1f);
			Assert.True(sync.downloadComplete);

			using (SqliteConnection db = new SqliteConnection("URI=file:" + Path.Combine(Engine.DataPath, Statics.dbName)))
			{
				db.Open();
				SqliteCommand count = new SqliteCommand("SELECT COUNT(*) FROM tips", db);
				Assert.Equal(4L, (long)count.ExecuteScalar());
				SqliteCommand title = new SqliteCommand("SELECT title FROM tips WHERE tipsID = 3", db);
				Assert.Equal("Dress for the part", title.ExecuteScalar());
			}
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_SERVER", oldServer);
			server.Stop();
			Engine.Reset();
		}
	}
}
