using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

// The start: does for the game what the engine does for a built game. It registers the scenes,
// builds the one asked for (level 0 by default), runs 30 frames a second in real time and reads
// typed commands, one a line:
//   tap NAME | hold NAME SECONDS | drag NAME DX DY [SECONDS]   press and release on the object NAME
//                                                     (NAME#N: the N-th shown object of that name); a drag
//                                                     moves over SECONDS (ten frames when not given)
//   click X Y | press TEXT | type N TEXT              GUI input for the next OnGUI pass
//   key K | tilt X Y Z | wait SECONDS | screen | pause | resume | quit
public static class Player
{
	const float FrameTime = 1f / 30f;
	static readonly Stopwatch clock = Stopwatch.StartNew();
	static double nextFrame;
	// Tests run the frames as fast as they can.
	public static bool RealTime = true;

	public static void RegisterScenes()
	{
		Engine.RegisterScene(0, "Startup", StartupScene.Build);
		Engine.RegisterScene(1, "MainGame", MainGameScene.Build);
		Engine.RegisterScene(2, "Developer", DeveloperScene.Build);
		Engine.Furnish = MainGameScene.FurnishModel;
	}

	public static int Main(string[] args)
	{
		RegisterScenes();
		Engine.LoadLevel(args.Length > 0 ? int.Parse(args[0]) : 0);
		Queue<string> lines = new Queue<string>();
		Thread reader = new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null)
				lock (lines) lines.Enqueue(line);
			// the end of the input ends the process the way the system ends an app: no quit handlers
			lock (lines) lines.Enqueue(null);
		});
		reader.IsBackground = true;
		reader.Start();
		while (!Engine.Quitting)
		{
			string command = "";
			lock (lines) if (lines.Count > 0) command = lines.Dequeue();
			if (command == null) break;
			if (command == "") Frames(FrameTime);
			else if (!Run(command)) break;
		}
		return 0;
	}

	// One frame in real time.
	static void Frame()
	{
		double wait = nextFrame - clock.Elapsed.TotalSeconds;
		if (wait > 0 && RealTime) Thread.Sleep((int)(wait * 1000));
		nextFrame = Math.Max(nextFrame, clock.Elapsed.TotalSeconds - FrameTime) + FrameTime;
		Engine.Frame(FrameTime);
	}

	static void Frames(float seconds)
	{
		for (float t = 0; t < seconds && !Engine.Quitting; t += FrameTime) Frame();
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	// Runs one command; false ends the program.
	public static bool Run(string line)
	{
		string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		string rest = line.Trim().Substring(words[0].Length).Trim();
		try
		{
			switch (words[0])
			{
				case "tap": Touch(words[1], 0, 0, 0); break;
				case "hold": Touch(words[1], Number(words[2]), 0, 0); break;
				case "drag": Touch(words[1], 0, Number(words[2]), Number(words[3]), words.Length > 4 ? Number(words[4]) : 0); break;
				case "click": Engine.Click(Number(words[1]), Number(words[2])); Frame(); break;
				case "press": Engine.Press(rest); Frame(); break;
				case "type": Engine.Type((int)Number(words[1]), rest.Substring(words[1].Length).Trim()); Frame(); break;
				case "key": Engine.SetKey(words[1], true); Frames(0.2f); Engine.SetKey(words[1], false); Frame(); break;
				case "tilt": Engine.SetAcceleration(new Vector3(Number(words[1]), Number(words[2]), Number(words[3]))); Frame(); break;
				case "wait": Frames(Number(words[1])); break;
				case "screen": Screen(); break;
				case "pause": Engine.Pause(true); Frame(); break;
				case "resume": Engine.Pause(false); Frame(); break;
				case "quit": Engine.Quit(); return false;
				default: Console.WriteLine("unknown command: " + words[0]); break;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
		{
			Console.WriteLine("usage: tap NAME | hold NAME SECONDS | drag NAME DX DY [SECONDS] | click X Y | press TEXT | type N TEXT | key K | tilt X Y Z | wait SECONDS | screen | pause | resume | quit");
		}
		return true;
	}

	// Presses on the object, holds it, moves the pointer by (dx, dy) over ten frames or moveSeconds, releases.
	static void Touch(string name, float seconds, float dx, float dy, float moveSeconds = 0)
	{
		GameObject target = Find(name);
		if (!target)
		{
			Console.WriteLine("no object named " + name);
			return;
		}
		Engine.PointerTarget = target;
		Vector3 at = new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f, 0);
		Engine.SetPointer(at.x, at.y, true);
		Frames(Math.Max(seconds, 0.1f));
		int steps = Math.Max(10, (int)Math.Round(moveSeconds / FrameTime));
		for (int i = 1; i <= steps && (dx != 0 || dy != 0); i++)
		{
			Engine.SetPointer(at.x + dx * i / steps, at.y + dy * i / steps, true);
			Frame();
		}
		Engine.SetPointer(at.x + dx, at.y + dy, false);
		Frame();
		Engine.PointerTarget = null;
		Frame();
	}

	// NAME, or NAME#N for the N-th shown object of that name (clones share their names).
	static GameObject Find(string name)
	{
		string[] parts = name.Split('#');
		if (parts.Length == 1) return Engine.FindAny(name);
		int n = int.Parse(parts[1]);
		foreach (GameObject go in Engine.AllObjects)
			if (go.name == parts[0] && Shown(go.transform) && --n == 0) return go;
		return null;
	}

	static bool Shown(Transform t)
	{
		return !t || t.gameObject.active && Shown(t.parent);
	}

	// What the last OnGUI pass drew, then the texts of the active labels.
	static void Screen()
	{
		Console.WriteLine("--- screen (level " + Application.loadedLevel + " " + Application.loadedLevelName + ")");
		foreach (string drawn in Engine.Drawn) Console.WriteLine(drawn.Replace("\n", " / "));
		foreach (GameObject go in Engine.AllObjects)
		{
			SpriteText text = (SpriteText)go.GetComponent(typeof(SpriteText));
			if (text && Shown(go.transform) && (!go.renderer || go.renderer.enabled) && text.Text != "") Console.WriteLine(go.name + ": " + text.Text.Replace("\n", " / "));
		}
		Console.WriteLine("---");
	}
}
