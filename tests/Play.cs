using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Mono.Data.Sqlite;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts a scene through the Player's builders on a fresh data folder and types its commands.
static class Play
{
	static string server;

	// The server stand-in, started once for the test run on a free port; GAME_SERVER points at it.
	public static string Server()
	{
		if (server == null)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Program.Start(port);
			server = "http://127.0.0.1:" + port;
		}
		Environment.SetEnvironmentVariable("GAME_SERVER", server);
		return server;
	}

	public static string Start(int level, string dataFolder = null)
	{
		Engine.Reset();
		Engine.DataPath = dataFolder ?? Path.Combine(Path.GetTempPath(), "game-test-" + Path.GetRandomFileName());
		Player.RealTime = false;
		Player.RegisterScenes();
		Engine.LoadLevel(level);
		return Engine.DataPath;
	}

	public static void Type(params string[] commands)
	{
		foreach (string command in commands) Player.Run(command);
	}

	// From the start-up scene, synced with the server stand-in and declining the downloads, into
	// the main game, then the given seconds more.
	public static string MainGame(float seconds, string dataFolder = null)
	{
		Server();
		string data = Start(0, dataFolder);
		for (int i = 0; i < 600 && Application.loadedLevel == 0; i++)
		{
			GameObject decline = GameObject.Find("DeclineButton");
			Type(decline ? "tap DeclineButton" : "wait 0.1");
		}
		Assert.Equal(1, Application.loadedLevel);
		Type("wait " + seconds);
		return data;
	}

	// What the game printed while run ran.
	public static string Log(Action run)
	{
		TextWriter was = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { run(); }
		finally { Console.SetOut(was); }
		return log.ToString();
	}

	// The first value of a query on the game's SQLite file.
	public static object Query(string sql)
	{
		using (SqliteConnection db = new SqliteConnection("URI=file:" + Path.Combine(Engine.DataPath, Statics.dbName)))
		{
			db.Open();
			return new SqliteCommand(sql, db).ExecuteScalar();
		}
	}
}
