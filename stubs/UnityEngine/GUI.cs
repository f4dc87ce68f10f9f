// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUISkin): nothing is drawn. Buttons
// return true for a click the host queued on their caption (the n-th button with that caption
// when several share it); labels and boxes keep their text so the host can show it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUISkin : Object { public Font font { get; set; } }
	public class GUILayoutOption { }

	public enum EventType { MouseDown, MouseUp, MouseDrag, KeyDown, KeyUp, Repaint = 7, Layout = 8 }
	/// <summary>The GUI event being handled: one repaint pass a frame.</summary>
	public class Event
	{
		public static Event current { get; internal set; } = new Event();
		public EventType type { get; set; } = EventType.Repaint;
	}

	public static class GUI
	{
		static readonly List<(string caption, int index)> clicks = new List<(string, int)>();
		static (string caption, int index)? current;
		static readonly Dictionary<string, int> seen = new Dictionary<string, int>();
		static List<string> drawing = new List<string>();
		/// <summary>The texts drawn in the last finished GUI pass.</summary>
		public static List<string> Drawn { get; private set; } = new List<string>();
		public static GUISkin skin { get; set; } = new GUISkin();

		/// <summary>The host clicks the index-th button (from 0) with this caption in the next GUI pass.</summary>
		public static void Click(string caption, int index = 0) { clicks.Add((caption, index)); }

		internal static void BeginFrame() {
			seen.Clear();
			drawing = new List<string>();
			current = null;
			if (clicks.Count > 0) { current = clicks[0]; clicks.RemoveAt(0); }
		}
		internal static void EndFrame() { Drawn = drawing; }
		internal static void Reset() { clicks.Clear(); Drawn = new List<string>(); drawing = new List<string>(); }

		internal static bool Pressed(string caption) {
			int n;
			seen.TryGetValue(caption, out n);
			seen[caption] = n + 1;
			if (current.HasValue && current.Value.caption == caption && current.Value.index == n) { current = null; return true; }
			return false;
		}
		internal static void Text(string t) { if (!string.IsNullOrEmpty(t)) drawing.Add(t); }

		public static bool Button(Rect r, string caption) { return Pressed(caption); }
		public static void Label(Rect r, string text) { Text(text); }
		public static void DrawTexture(Rect r, Texture t) { }
		public static void DrawTexture(Rect r, Texture t, ScaleMode m) { }
		public static void BeginGroup(Rect r) { }
		public static void EndGroup() { }
	}

	public enum ScaleMode { ScaleToFit }

	public static class GUILayout
	{
		public static bool Button(string caption, params GUILayoutOption[] o) { return GUI.Pressed(caption); }
		public static void Box(string text, params GUILayoutOption[] o) { GUI.Text(text); }
		public static float HorizontalSlider(float v, float min, float max, params GUILayoutOption[] o) { return v; }
		public static void BeginArea(Rect r) { }
		public static void EndArea() { }
		public static void BeginVertical(params GUILayoutOption[] o) { }
		public static void EndVertical() { }
		public static void BeginHorizontal(params GUILayoutOption[] o) { }
		public static void EndHorizontal() { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawSphere(Vector3 c, float r) { }
	}
}
