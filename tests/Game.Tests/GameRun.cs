// Test helper: starts the game as the host does (fresh engine, PlayerPrefs in memory, the real
// scenes) and steps frames with a fixed deltaTime.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class GameRun
{
	public const float Dt = 1f / 60f;

	/// <summary>Fresh world; prefs set by the caller before Start stand for an earlier run.</summary>
	public static void Reset() {
		Engine.Reset();
		PlayerPrefs.UseFile(null);
		Application.OpenedURLs.Clear();
		Scenes.Register();
	}

	public static void Start(string scene = Scenes.First) {
		Engine.LoadScene(scene);
	}

	public static void Step(int frames = 1) {
		for (int i = 0; i < frames; i++) Engine.Step(Dt);
	}

	public static void Seconds(float s) { Step((int)Math.Ceiling(s / Dt)); }

	/// <summary>Steps until the condition holds; fails after the given game seconds.</summary>
	public static void Until(Func<bool> done, float maxSeconds = 30) {
		for (int i = 0; i < maxSeconds / Dt; i++) {
			if (done()) return;
			Engine.Step(Dt);
		}
		Assert.True(done(), "condition not reached in " + maxSeconds + " s");
	}

	/// <summary>From the first scene to the menu, as a player starting the game; on a first
	/// launch the how-to-play prompt is answered no.</summary>
	public static void ToMenu() {
		Start();
		Until(() => Application.loadedLevelName == Scenes.Menu);
		Step(2);
		if (Active("Popup")) Tap("No");
	}

	public static T Find<T>(string name) where T : Component {
		GameObject go = GameObject.Find(name);
		Assert.True(go != null, "no active object " + name);
		return go.GetComponent<T>();
	}

	/// <summary>A click on the named active widget, as NGUI sends it, then a few frames.</summary>
	public static void Tap(string name, int frames = 30) {
		GameObject go = GameObject.Find(name);
		Assert.True(go != null, "no active object " + name);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		Step(frames);
	}

	/// <summary>A key (or virtual button) pressed for a frame, then a few more frames.</summary>
	public static void Key(string name, int frames = 20) {
		Input.Press(name);
		Step(frames);
	}

	public static bool Active(string name) { return GameObject.Find(name) != null; }

	public static string Text(string name) { return Find<UILabel>(name).text; }

	public static void NoErrors() { Assert.Empty(Engine.Errors); }
}
