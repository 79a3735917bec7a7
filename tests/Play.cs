using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts a scene through the Player's builders on a fresh data folder and types its commands.
static class Play
{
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
}
