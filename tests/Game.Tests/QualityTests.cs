/*
 * Checks what each graphics quality level switches on or off in a Silesia time trial, and that the
 * equalizer lights follow the music until they are turned off. IntroTests checks how the track
 * intro hands over to the race camera and how both the intro and the start-up movie can be
 * skipped.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class QualityTests
{
	/// <summary>
	/// The quality is set only while the race starts, and High is restored in finally, so a failed
	/// start cannot leave Low in place for later tests.
	/// </summary>
	static void RaceAt(QualityManager.Details quality) {
		RaceTests.Menu();
		Scenes.Quality = quality;
		try {
			RaceTests.StartRace("TimeButton", "TimeSilesia", "StartTime");
		} finally {
			Scenes.Quality = QualityManager.Details.High;
		}
	}

	[Fact]
	public void LowQualityTrimsEffectsPrefabsTiersAndTextures() {
		RaceAt(QualityManager.Details.Low);
		Assert.True(LodManager.Instance.DisableExhaust);
		Assert.Equal(100, LodManager.Instance.ShipDistance);
		Assert.True(GameRun.Active("LQ_Decorations(Clone)"));
		Assert.False(GameRun.Active("HQ_Decorations(Clone)"));
		Assert.False(GameObject.Find("Bloom").GetComponent<MobileBloom>().enabled);
		Assert.False(GameRun.Active("MEDIUM_QL"));
		Assert.False(GameRun.Active("HIGH_QL"));
		Material track = GameObject.Find("TrackSurface").renderer.sharedMaterial;
		Assert.Equal("lq_rock_MainTex", track.mainTexture.name);
		Assert.Equal("Mobile/Unlit (Supports Lightmap)", track.shader.name);
		// Layer 10's cull distance is read from the main camera's per-layer array: 90 at Low
		// against 120 at High.
		Assert.Equal(90, CameraControl.mainCamera.layerCullDistances[10]);
		GameRun.NoErrors();
	}

	[Fact]
	public void HighQualityKeepsEverything() {
		RaceAt(QualityManager.Details.High);
		Assert.False(LodManager.Instance.DisableExhaust);
		Assert.Equal(150, LodManager.Instance.ShipDistance);
		Assert.True(GameRun.Active("LQ_Decorations(Clone)"));
		Assert.True(GameRun.Active("HQ_Decorations(Clone)"));
		Assert.True(GameRun.Active("MEDIUM_QL") && GameRun.Active("HIGH_QL"));
		Assert.Equal("hq_rock_MainTex", GameObject.Find("TrackSurface").renderer.sharedMaterial.mainTexture.name);
		Assert.Equal(300, GameObject.Find("Barrier").renderer.sharedMaterial.shader.maximumLOD);
		Assert.Equal(120, CameraControl.mainCamera.layerCullDistances[10]);
		// The sign faces the camera.
		Transform sign = GameObject.Find("Sign").transform;
		Vector3 toCamera = (CameraControl.mainCamera.transform.position - sign.position).normalized;
		// A dot product above 0.99 between the sign's forward vector and the direction to the
		// camera means they differ by less than about 8 degrees.
		Assert.True(Vector3.Dot(sign.forward, toCamera) > 0.99f);

		// The side-by-side views: two eyes either side of the race camera.
		CameraControl control = CameraControl.mainCamera.GetComponent<CameraControl>();
		// The camera mode goes back to Default in finally so the stereo cameras do not carry over
		// into later tests.
		try {
			control.switchMode(CameraMode.SBS3D_VP);
			Assert.Equal(-control.eyeDistance, GameObject.Find("Left Camera").transform.localPosition.x);
			Assert.Equal(control.eyeDistance, GameObject.Find("Right Camera").transform.localPosition.x);
		} finally {
			control.switchMode(CameraMode.Default);
		}
	}

	[Fact]
	public void TheEqualizerPulsesToTheMusicWhileItIsOn() {
		RaceTests.Menu();
		MenuModel.Instance.properties.Equalizer = true;
		RaceTests.StartRace("TimeButton", "TimeSilesia", "StartTime");
		Material lights = GameObject.Find("EqualizerLights").renderer.sharedMaterial;
		Assert.True(MusicManager.Instance.getMusicSource().isPlaying);
		GameRun.Seconds(0.2f);
		// Sampled shortly after the start; driving until the speed passes 30 gives the music time
		// to change the pulse before it is compared again.
		float first = lights.GetFloat("_intensivity");
		Color32 from = lights.color;
		RaceTests.DriveUntil(() => Race.Instance.Player.rigidbody.velocity.magnitude > 30, 10);
		Assert.NotEqual(first, lights.GetFloat("_intensivity"));

		// Turned off in the pause menu.
		GameRun.Key("Pause", 2);
		GameRun.Tap("RaceEqualizer", 2);
		GameRun.Key("Pause", 30);
		Assert.False(MenuModel.Instance.properties.Equalizer);
		// Once the equalizer is off, both the shader float and the color must stay the same over a
		// whole second.
		float off = lights.GetFloat("_intensivity");
		Color offColor = lights.color;
		GameRun.Seconds(1);
		Assert.Equal(off, lights.GetFloat("_intensivity"));
		Assert.Equal(offColor, lights.color);
	}
}

public class IntroTests
{
	/// <summary>
	/// Unlike RaceTests.StartRace, this waits only for the Race to exist, not for it to start, so
	/// the intro is still running.
	/// </summary>
	static void ToTrack() {
		RaceTests.Menu();
		GameRun.Tap("TimeButton");
		GameRun.Tap("TimeSilesia");
		GameRun.Tap("StartTime");
		GameRun.Until(() => Race.Instance != null);
	}

	[Fact]
	public void TheRaceStartsWhenTheIntroEnds() {
		ToTrack();
		Camera intro = GameObject.Find("Watermarks").camera;
		Assert.True(intro.enabled);
		Assert.False(CameraControl.mainCamera.enabled);
		GameRun.Seconds(1.4f);
		// startTime stays 0 until the intro ends, so at 1.4 seconds the race has not yet begun.
		Assert.Equal(0f, Race.Instance.startTime);
		// Only the caption the director has on shows, with the track's own title.
		Assert.Contains("Caption: SILESIA", Scenes.VisibleTexts());
		Assert.DoesNotContain("Caption: RACE START", Scenes.VisibleTexts());
		GameRun.Until(() => Race.Instance.startTime > 0, 5);
		Assert.True(Race.Instance.startTime > 2.5f);
		GameRun.Step();
		Assert.False(GameObject.Find("Watermarks"));
		Assert.True(CameraControl.mainCamera.enabled);
		Assert.Equal("1/3", GameRun.Text("LapsLabel"));
		GameRun.NoErrors();

		// Loading another track checks that its intro shows that track's own title texture;
		// inactive children are searched as well.
		Engine.LoadScene("Berlin");
		Assert.Contains(GameObject.Find("Watermarks").GetComponentsInChildren<GUITexture>(true), g => g.texture.name == "BERLIN");
	}

	[Fact]
	public void AKeySkipsTheIntro() {
		ToTrack();
		GameRun.Seconds(0.3f);
		float pressed = Time.timeSinceLevelLoad;
		GameRun.Key("Space", 2);
		// The race must start within 0.05 seconds of the key press, so skipping cuts the intro
		// short instead of waiting it out.
		Assert.InRange(Race.Instance.startTime, pressed, pressed + 0.05f);
	}

	[Fact]
	public void TheIntroMovieCanBeSkipped() {
		GameRun.Reset();
		GameRun.Start();
		// At 2.1 seconds the start-up movie is still on the Intro scene, and the key moves
		// straight to Preloader.
		GameRun.Seconds(2.1f);
		Assert.Equal("Intro", Application.loadedLevelName);
		GameRun.Key("Space", 2);
		Assert.Equal("Preloader", Application.loadedLevelName);
	}
}
