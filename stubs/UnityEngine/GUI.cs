// Part of the stand-in for the Unity engine (no rendering or physics): immediate-mode GUI that records what it drew and answers the host's clicks and presses.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		internal static Vector2? click;
		internal static string press;
		// text typed into the text field of that number (counted from 0 in each OnGUI pass) for the next pass
		internal static readonly Dictionary<int, string> typed = new Dictionary<int, string>();
		internal static int fields;
		static List<string> drawn = new List<string>();
		static readonly Stack<Vector2> offsets = new Stack<Vector2>();
		static Vector2 off;

		internal static void BeginPass() { drawn = new List<string>(); fields = 0; }
		internal static void ResetOffset() { offsets.Clear(); off = Vector2.zero; }
		// a label's words, however its lines break
		static string Words(string text) { return string.Join(" ", text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)); }
		internal static List<string> EndPass() { click = null; press = null; typed.Clear(); return drawn; }
		internal static void Clear() { EndPass(); drawn = new List<string>(); ResetOffset(); }
		internal static void Draw(string kind, string text) { drawn.Add(kind + ": " + text); }

		// a pending click inside the rect (group offsets applied) or a press of the same text; the first match takes it
		internal static bool Hit(Rect? r, string text)
		{
			if (r.HasValue && click.HasValue && r.Value.Contains(click.Value.x - off.x, click.Value.y - off.y)) { click = null; return true; }
			if (press != null && text != null && string.Equals(Words(press), Words(text), StringComparison.OrdinalIgnoreCase)) { press = null; return true; }
			return false;
		}

		public static GUISkin skin { get; set; }
		public static bool Button(Rect position, string text) { Draw("Button", text); return Hit(position, text); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, text); }
		public static void Label(Rect position, string text) { Draw("Label", text); }
		public static void Label(Rect position, string text, GUIStyle style) { Label(position, text); }
		public static void Box(Rect position, string text) { Draw("Box", text); }
		public static bool Toggle(Rect position, bool value, string text) { Draw("Toggle", text); return Hit(position, text) ? !value : value; }
		public static void DrawTexture(Rect position, Texture image) { }
		public static void BeginGroup(Rect position) { offsets.Push(off); off = new Vector2(off.x + position.x, off.y + position.y); }
		public static void EndGroup() { if (offsets.Count > 0) off = offsets.Pop(); }

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
		{
			BeginGroup(new Rect(position.x - scrollPosition.x, position.y - scrollPosition.y, 0, 0));
			return scrollPosition;
		}

		public static void EndScrollView() { EndGroup(); }

		public delegate void WindowFunction(int id);

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			BeginGroup(clientRect);
			try { func(id); }
			finally { EndGroup(); }
			return clientRect;
		}

		public static void DragWindow() { }
	}

	// no layout: GUILayout controls take presses by their text only, text fields the host's typing by their number
	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { GUI.BeginGroup(screenRect); }
		public static void EndArea() { GUI.EndGroup(); }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static bool Button(string text, params GUILayoutOption[] options) { GUI.Draw("Button", text); return GUI.Hit(null, text); }
		public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) { return Button(image ? image.name : ""); }
		public static void Label(string text, params GUILayoutOption[] options) { GUI.Draw("Label", text); }
		public static string TextField(string text, params GUILayoutOption[] options)
		{
			int n = GUI.fields++;
			string t;
			if (GUI.typed.TryGetValue(n, out t)) text = t;
			GUI.Draw("TextField " + n, text);
			return text;
		}
		public static void FlexibleSpace() { }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
	}

	public sealed class GUILayoutOption { }
	public class GUIStyle { public static implicit operator GUIStyle(string str) { return new GUIStyle(); } }
	public class GUISkin : Object { }
}
