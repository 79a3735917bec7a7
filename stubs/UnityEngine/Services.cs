// Part of the stand-in for the Unity engine (no rendering or physics): time, input, screen, application, storage, resources, raycasts, logging.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return Engine.time; } }
		public static float deltaTime { get { return Engine.deltaTime; } }
		public static float realtimeSinceStartup { get { return Engine.realtime; } }
		public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = value; } }
	}

	/// <summary>
	/// Only these keys exist, numbered unlike Unity's; the input calls below match keys by their
	/// names through ToString.
	/// </summary>
	public enum KeyCode { UpArrow, DownArrow, LeftArrow, RightArrow, Space, I, T }

	public static class Input
	{
		public static Vector3 mousePosition { get { return Engine.mouse; } }
		public static Vector3 acceleration { get { return Engine.accel; } }
		public static bool multiTouchEnabled { get; set; }
		public static bool GetKeyDown(KeyCode key) { return GetKeyDown(key.ToString()); }
		public static bool GetKeyDown(string name) { return Engine.keysDown.Contains(Engine.KeyName(name)); }
		public static bool GetKeyUp(KeyCode key) { return Engine.keysUp.Contains(Engine.KeyName(key.ToString())); }
		/// <summary>
		/// Only button 0 is tracked, so other buttons read as never held or pressed, unlike Unity,
		/// which reports them too.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && Engine.held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.downEdge; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && Engine.upEdge; }
		// Unity's default keyboard axes, unsmoothed: -1 while left or a (down or s) is held, +1 while right or d (up or w)
		public static float GetAxis(string axisName) { bool h = axisName == "Horizontal"; return (Held(h ? "right" : "up", h ? "d" : "w") ? 1 : 0) - (Held(h ? "left" : "down", h ? "a" : "s") ? 1 : 0); }
		static bool Held(string arrow, string letter) { return Engine.lastKeys.Contains(arrow) || Engine.lastKeys.Contains(letter); }
	}

	public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3 }

	public static class Screen
	{
		public static int width { get { return Engine.width; } }
		public static int height { get { return Engine.height; } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
	}

	public static class Application
	{
		/// <summary>
		/// Always true, whereas Unity gives false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static int loadedLevel { get { return Engine.loadedLevel; } }
		public static string loadedLevelName { get { return Engine.loadedLevelName; } }
		public static string persistentDataPath { get { return Engine.DataPath; } }
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
		/// <summary>
		/// Only logs the address, where Unity opens it in a browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
		public static void Quit() { Debug.Log("Application.Quit"); Engine.quitPending = true; }
		/// <summary>
		/// Writes a blank PNG of screen size, where Unity saves an image of the rendered frame.
		/// </summary>
		public static void CaptureScreenshot(string filename) { File.WriteAllBytes(Path.Combine(Engine.DataPath, filename), Texture2D.BlankPng(Engine.width, Engine.height)); }
	}

	// one line per key: key=type:value, with \ and newlines escaped
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> cache;

		static Dictionary<string, string> Prefs
		{
			get
			{
				if (cache != null) return cache;
				cache = new Dictionary<string, string>();
				var file = Path.Combine(Engine.DataPath, "playerprefs.txt");
				if (File.Exists(file))
					foreach (var line in File.ReadAllLines(file))
					{
						int i = line.IndexOf('=');
						if (i > 0) cache[line.Substring(0, i)] = line.Substring(i + 1).Replace("\\n", "\n").Replace("\\\\", "\\");
					}
				return cache;
			}
		}

		/// <summary>
		/// Each set rewrites the whole file at once, whereas Unity holds changes in memory until it
		/// saves them.
		/// </summary>
		static void Set(string key, string value)
		{
			Prefs[key] = value;
			File.WriteAllLines(Path.Combine(Engine.DataPath, "playerprefs.txt"),
				cache.Select(kv => kv.Key + "=" + kv.Value.Replace("\\", "\\\\").Replace("\n", "\\n")));
		}

		static string Get(string key, string type)
		{
			string v;
			return Prefs.TryGetValue(key, out v) && v.StartsWith(type + ":") ? v.Substring(type.Length + 1) : null;
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { var v = Get(key, "int"); return v == null ? defaultValue : int.Parse(v); }
		public static void SetInt(string key, int value) { Set(key, "int:" + value); }
		public static string GetString(string key) { return Get(key, "string") ?? ""; }
		public static void SetString(string key, string value) { Set(key, "string:" + value); }
		public static void DeleteAll() { Prefs.Clear(); File.Delete(Path.Combine(Engine.DataPath, "playerprefs.txt")); }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, null); }

		// untyped loads of paths that name images or inventory items (item1, ...) give a texture, others a prefab-like template object
		public static Object Load(string path, Type systemTypeInstance)
		{
			var t = systemTypeInstance;
			if (t == null) t = path.ToLowerInvariant().Contains("image") || path.ToLowerInvariant().Contains("tex") || path.StartsWith("item") ? typeof(Texture2D) : typeof(GameObject);
			var key = t.FullName + ":" + path;
			Object o;
			if (cache.TryGetValue(key, out o)) return o;
			if (typeof(Texture).IsAssignableFrom(t)) o = new Texture2D(2, 2);
			else if (t.IsAssignableFrom(typeof(GameObject))) o = new GameObject("", false);
			else o = (Object)Activator.CreateInstance(t, true);
			o.name = path.Substring(path.LastIndexOf('/') + 1);
			if (o is GameObject && Engine.Furnish != null) Engine.Furnish((GameObject)o);
			return cache[key] = o;
		}

		public static void UnloadUnusedAssets() { }
	}

	public static class Random
	{
		/// <summary>
		/// A fixed seed of 1, also used by Reset, gives the same numbers each run; Unity seeds
		/// differently at each start.
		/// </summary>
		static System.Random rng = new System.Random(1);
		internal static void Reset() { rng = new System.Random(1); }
		public static float value { get { return (float)rng.NextDouble(); } }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
	}

	// no geometry: a ray from the camera hits the host's PointerTarget collider while the pointer is down (and on the frame it
	// is released); a ray from a point (the ground checks, all cast straight down) hits the nearest collider top below it
	public static class Physics
	{
		const int DefaultRaycastLayers = -5;
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Hit(ray.origin, distance, DefaultRaycastLayers, out hitInfo); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { return Hit(ray.origin, distance, layerMask, out hitInfo); }
		/// <summary>
		/// The direction is ignored, unlike Unity: the ray always runs straight down from origin.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { RaycastHit h; return Down(origin, distance, DefaultRaycastLayers, out h); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) { return Down(origin, distance, layerMask, out hitInfo); }

		// a collider is a box of its object's position and scale (Unity's default box on a unit cube); a ray starting inside misses it
		static bool Down(Vector3 origin, float distance, int mask, out RaycastHit hit)
		{
			hit = new RaycastHit();
			foreach (var c in Engine.comps.OfType<Collider>())
			{
				GameObject go = c.gameObject;
				if (!c || !c.enabled || !go.activeInHierarchy || (mask & (1 << go.layer)) == 0) continue;
				Vector3 p = c.transform.position, s = c.transform.lossyScale;
				float top = p.y + Math.Abs(s.y) / 2, d = origin.y - top;
				if (d < 0 || d > distance || (hit.collider && d >= hit.distance) || Math.Abs(origin.x - p.x) > Math.Abs(s.x) / 2 || Math.Abs(origin.z - p.z) > Math.Abs(s.z) / 2) continue;
				hit.collider = c;
				hit.point = new Vector3(origin.x, top, origin.z);
				hit.distance = d;
			}
			return hit.collider;
		}

		static bool Hit(Vector3 origin, float distance, int mask, out RaycastHit hit)
		{
			hit = new RaycastHit();
			var t = Engine.PointerTarget;
			if (!(Engine.held || Engine.upEdge) || !t || !t.activeInHierarchy || (mask & (1 << t.layer)) == 0) return false;
			var c = (Collider)t.GetComponent(typeof(Collider));
			if (!c || !c.enabled) return false;
			hit.collider = c;
			// the hit point follows the pointer from where it was pressed, a hundredth of a unit a pixel
			hit.point = t.transform.position + (Engine.mouse - Engine.pressedAt) * 0.01f;
			hit.distance = Vector3.Distance(origin, hit.point);
			return true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Console.WriteLine("Error: " + (message == null ? "Null" : message.ToString())); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public static class iPhoneSettings
	{
		// a fixed id per data folder, made once and kept there
		public static string uniqueIdentifier
		{
			get
			{
				var file = Path.Combine(Engine.DataPath, "uniqueidentifier.txt");
				if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
				return File.ReadAllText(file).Trim();
			}
		}
	}
}
