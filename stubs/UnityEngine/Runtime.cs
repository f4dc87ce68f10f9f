// Stand-in for Unity's player services: Time, Input (fed by the host), PlayerPrefs (kept in a
// file), Application, Screen, Resources (a registry the host fills), Debug, SystemInfo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1;
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		internal static float levelLoadTime;
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		internal static void BeginFrame(float dt) {
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
			realtimeSinceStartup += dt;
		}
		internal static void Reset() { deltaTime = 0; time = 0; realtimeSinceStartup = 0; timeScale = 1; fixedDeltaTime = 0.02f; levelLoadTime = 0; }
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, Delete, UpArrow, DownArrow, RightArrow, LeftArrow,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		LeftShift, RightShift, LeftControl, RightControl, Mouse0, Mouse1, Mouse2,
		JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4,
		JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
		Joystick1Button0, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4,
		Joystick1Button5, Joystick1Button6, Joystick1Button7, Joystick1Button8, Joystick1Button9
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>Input as the host feeds it: a key or virtual button pressed one frame is released
	/// the next; axes hold until changed; touches, mouse and tilt are set directly.</summary>
	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		static readonly List<string> queued = new List<string>(), release = new List<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly List<Touch> touchUpdates = new List<Touch>();
		static GUIElement hovered, pressed;
		static Vector3 lastMouse;
		public static Touch[] touches { get; set; } = new Touch[0];
		/// <summary>The host moves a finger: a touch that began or moved stays still the frames after,
		/// one that ended or was cancelled is gone the frame after.</summary>
		public static void SetTouch(int fingerId, TouchPhase phase, Vector2 position) {
			touchUpdates.Add(new Touch { fingerId = fingerId, phase = phase, position = position });
		}
		public static Vector3 mousePosition { get; set; }
		public static Vector3 acceleration { get; set; }

		/// <summary>The host presses a key (a KeyCode name) or a virtual button for one frame.</summary>
		public static void Press(string name) { queued.Add(name); }
		public static void SetAxis(string name, float value) { axes[name] = value; }
		public static void Hold(string name, bool pressed) {
			if (pressed) { if (held.Add(name)) down.Add(name); }
			else if (held.Remove(name)) up.Add(name);
			// A button of pad 1 is also the same button of any pad, and the other way round.
			string pad = name.StartsWith("Joystick1Button") ? "JoystickButton" + name.Substring(15)
				: name.StartsWith("JoystickButton") ? "Joystick1Button" + name.Substring(14) : null;
			if (pad != null && held.Contains(pad) != pressed) Hold(pad, pressed);
		}

		internal static void BeginFrame() {
			var now = touches.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
				.Select(t => { t.phase = TouchPhase.Stationary; return t; }).ToList();
			foreach (Touch u in touchUpdates) {
				int i = now.FindIndex(t => t.fingerId == u.fingerId);
				if (i >= 0) now[i] = u; else now.Add(u);
			}
			touchUpdates.Clear();
			touches = now.ToArray();
			foreach (string r in release) Hold(r, false);
			release.Clear();
			foreach (string q in queued) { Hold(q, true); release.Add(q); }
			queued.Clear();
		}
		internal static void EndFrame() { down.Clear(); up.Clear(); }

		/// <summary>The mouse messages Unity sends to the GUI element under the mouse.</summary>
		internal static void SendMouseEvents() {
			GUIElement over = null;
			foreach (GUIElement e in Object.FindObjectsOfType(typeof(GUIElement)))
				if (e.HitTest(mousePosition)) over = e;
			if (hovered != over) {
				if (hovered != null) hovered.SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver);
				if (over != null) over.SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver);
				hovered = over;
			}
			if (over != null && GetMouseButtonDown(0)) { pressed = over; over.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver); }
			else if (pressed != null && GetMouseButton(0) && mousePosition != lastMouse) pressed.SendMessage("OnMouseDrag", SendMessageOptions.DontRequireReceiver);
			if (pressed != null && GetMouseButtonUp(0)) { pressed.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver); pressed = null; }
			lastMouse = mousePosition;
		}
		internal static void Reset() {
			held.Clear(); down.Clear(); up.Clear(); queued.Clear(); release.Clear(); axes.Clear();
			touches = new Touch[0]; touchUpdates.Clear(); hovered = pressed = null;
			mousePosition = Vector3.zero; acceleration = Vector3.zero;
		}

		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
		/// <summary>
		/// Both axis reads return the host's value exactly as set, whereas Unity's GetAxis eases
		/// keyboard axes toward their target and only GetAxisRaw gives the unsmoothed value.
		/// </summary>
		public static float GetAxisRaw(string name) { return GetAxis(name); }
		public static bool GetButton(string name) { return held.Contains(name); }
		public static bool GetButtonDown(string name) { return down.Contains(name); }
		public static bool GetButtonUp(string name) { return up.Contains(name); }
		public static bool GetKeyUp(KeyCode k) { return up.Contains(k.ToString()); }
		public static bool GetMouseButton(int b) { return held.Contains("Mouse" + b); }
		public static bool GetMouseButtonDown(int b) { return down.Contains("Mouse" + b); }
		public static bool GetMouseButtonUp(int b) { return up.Contains("Mouse" + b); }
		public static bool anyKey { get { return held.Count > 0; } }
		public static bool anyKeyDown { get { return down.Count > 0; } }
	}

	/// <summary>Kept in a file (one "kind key value" line each) so a later run sees the earlier one's
	/// progress; with no file (tests) it lives in memory only.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;

		public static void UseFile(string path) {
			file = path;
			values.Clear();
			if (path == null || !File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path)) {
				string[] p = line.Split('\t');
				if (p.Length < 3) continue;
				string key = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
				if (p[0] == "i") values[key] = int.Parse(v);
				else if (p[0] == "f") values[key] = float.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
				else values[key] = v;
			}
		}
		public static void Save() {
			if (file == null) return;
			File.WriteAllLines(file, values.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" +
				Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture))));
		}
		/// <summary>
		/// Every set rewrites the whole file at once, whereas Unity writes prefs to disk only on
		/// Save or when the application quits.
		/// </summary>
		static void Set(string key, object v) { values[key] = v; Save(); }
		static T Get<T>(string key, T def) { object v; return values.TryGetValue(key, out v) && v is T ? (T)v : def; }

		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int def) { return Get(key, def); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float def) { return Get(key, def); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string def) { return Get(key, def); }
		public static void SetInt(string key, int v) { Set(key, v); }
		public static void SetFloat(string key, float v) { Set(key, v); }
		public static void SetString(string key, string v) { Set(key, v); }
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public static class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
		public static string loadedLevelName { get { return Engine.SceneName; } }
		/// <summary>Every address the game opened, in order.</summary>
		public static readonly List<string> OpenedURLs = new List<string>();
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		/// <summary>
		/// The address is only recorded and logged here; Unity opens it in the system browser or
		/// handler.
		/// </summary>
		public static void OpenURL(string url) { OpenedURLs.Add(url); Debug.Log("OpenURL: " + url); }
		public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		/// <summary>
		/// The fullscreen flag is ignored and only the stored width and height change, whereas
		/// Unity also switches the window into or out of fullscreen.
		/// </summary>
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// A fixed string here; Unity reports the model of the device the game runs on.
		/// </summary>
		public static string deviceModel { get { return "PC"; } }
	}

	/// <summary>Assets and prefabs by path, as the host registers them.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		public static void Add(string path, Object asset) { assets[path] = asset; }
		public static Object Load(string path) { Object o; return assets.TryGetValue(path, out o) ? o : null; }
		/// <summary>A component type finds that component on a prefab, as Unity does.</summary>
		public static Object Load(string path, Type type) {
			Object o = Load(path);
			if (o is GameObject && typeof(Component).IsAssignableFrom(type)) return ((GameObject)o).GetComponent(type);
			return o != null && type.IsInstanceOfType(o) ? o : null;
		}
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		/// <summary>
		/// Nothing is freed, and nothing is returned, whereas Unity unloads assets nothing
		/// references and returns an AsyncOperation to track it.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public static class Debug
	{
		public static void Log(object message) { System.Console.WriteLine(message); }
		public static void LogWarning(object message) { System.Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { System.Console.WriteLine("Error: " + message); }
	}
}
