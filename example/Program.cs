// The host: what the Unity player does around the game's scripts. It registers the scenes, loads
// the first one (or the one named by the first argument) and runs frames in real time until the
// game quits or standard input ends. Each input line is one event for the next frame:
//   KEY or BUTTON        a KeyCode name or a virtual button, pressed that frame, released the next
//   axis NAME VALUE      a virtual axis, held until changed
//   click CAPTION [#N]   the GUI button with that caption (the N-th, from 0, where several share it)
//   tap OBJECT           an NGUI click on the named widget object
//   hover OBJECT         the mouse moves off the object it was over and onto the named widget object
//   hold NAME, release NAME  a key, mouse button (Mouse0) or virtual button held down until released
//   mouse X Y            the mouse moves to a screen point (pixels from the bottom left)
//   touch ID PHASE X Y   a finger (Began, Moved, Stationary, Ended, Canceled) at a screen point
//   tilt X Y Z           the device's acceleration
//   screen               prints every label shown (the plain stand-in for a renderer)
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;
using Debug = UnityEngine.Debug;

public static class Program
{
	public const float FrameTime = 1f / 60f;
	static GameObject hovered;

	public static void Main(string[] args) {
		PlayerPrefs.UseFile("playerprefs.txt");
		Scenes.Register();
		Engine.LoadScene(args.Length > 0 ? args[0] : Scenes.First);

		var lines = new ConcurrentQueue<string>();
		bool inputEnded = false;
		var reader = new Thread(() => {
			string line;
			while ((line = System.Console.ReadLine()) != null) lines.Enqueue(line);
			inputEnded = true;
		}) { IsBackground = true };
		reader.Start();

		var clock = Stopwatch.StartNew();
		long frame = 0;
		while (!Engine.QuitRequested && !(inputEnded && lines.IsEmpty)) {
			string line;
			bool show = false;
			if (lines.TryDequeue(out line)) show = Apply(line.Trim());
			Engine.Step(FrameTime);
			if (show) Screen();
			frame++;
			int wait = (int)(frame * FrameTime * 1000 - clock.ElapsedMilliseconds);
			if (wait > 0) Thread.Sleep(wait);
		}
		Engine.Quit();
	}

	/// <summary>Feeds one input line to the engine; true when it asks for the screen.</summary>
	public static bool Apply(string line) {
		if (line.Length == 0) return false;
		if (line == "screen") return true;
		if (line.StartsWith("axis ")) {
			string[] p = line.Split(' ');
			Input.SetAxis(p[1], float.Parse(p[2], CultureInfo.InvariantCulture));
		} else if (line.StartsWith("click ")) {
			string caption = line.Substring(6);
			int index = 0, hash = caption.LastIndexOf(" #");
			if (hash >= 0 && int.TryParse(caption.Substring(hash + 2), out index)) caption = caption.Substring(0, hash);
			else index = 0;
			GUI.Click(caption, index);
		} else if (line.StartsWith("tap ")) {
			GameObject go = GameObject.Find(line.Substring(4));
			if (go != null) go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			else Debug.Log("Nothing to tap: " + line.Substring(4));
		} else if (line.StartsWith("hold ") || line.StartsWith("release ")) {
			Input.Hold(line.Substring(line.IndexOf(' ') + 1), line.StartsWith("hold "));
		} else if (line.StartsWith("mouse ") || line.StartsWith("tilt ") || line.StartsWith("touch ")) {
			string[] p = line.Split(' ');
			float F(int i) { return float.Parse(p[i], CultureInfo.InvariantCulture); }
			if (p[0] == "mouse") Input.mousePosition = new Vector3(F(1), F(2), 0);
			else if (p[0] == "tilt") Input.acceleration = new Vector3(F(1), F(2), F(3));
			else Input.SetTouch(int.Parse(p[1]), (TouchPhase)Enum.Parse(typeof(TouchPhase), p[2]), new Vector2(F(3), F(4)));
		} else if (line.StartsWith("hover ")) {
			GameObject go = GameObject.Find(line.Substring(6));
			if (go == null) { Debug.Log("Nothing to hover: " + line.Substring(6)); return false; }
			// The mouse leaves the object it was over first.
			if (hovered != null && hovered != go) { hovered.SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver); hovered.SendMessage("OnHover", false, SendMessageOptions.DontRequireReceiver); }
			hovered = go;
			go.SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnHover", true, SendMessageOptions.DontRequireReceiver);
		} else Input.Press(line);
		return false;
	}

	/// <summary>Prints the text of every active label: NGUI labels, GUIText and the GUI's labels.</summary>
	public static void Screen() {
		System.Console.WriteLine("--- screen: " + Application.loadedLevelName);
		foreach (string text in Scenes.VisibleTexts()) System.Console.WriteLine(text);
		System.Console.WriteLine("---");
	}
}
