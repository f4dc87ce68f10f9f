/*
 * Tests the in-race pause panel, quitting a career race, and the debug console. Input is driven
 * through GameRun, and the checks cover the time scale, the player ship's components, music
 * volume, profile points and saved preferences.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PauseTests
{
	[Fact]
	public void PauseKeyPausesAndResumesAndSettingsReachThePlayer() {
		RaceTests.Menu();
		RaceTests.StartRace("SingleButton", "SingleSilesia", "StartSingle", 3);
		IShip player = Race.Instance.Player;
		float music = MusicManager.Instance.getMusicSource().volume;

		GameRun.Key("Pause", 2);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(GameRun.Active("PausePanel"));
		Assert.False(player.MoveAttr.enabled);
		Assert.False(player.LapAttr.enabled);
		// Pausing is expected to lower the music to 40 percent of its level before the pause,
		// compared to three decimal places.
		Assert.Equal(music * 0.4f, MusicManager.Instance.getMusicSource().volume, 3);
		Assert.True(GameRun.Active("RaceSelector0"));
		GameRun.Step();
		Assert.False(GameRun.Active("TouchVibrationHint"), "the touch-only hint is hidden on a PC");

		// Down to the vibration row and toggle it; down to the controls and lower the sensitivity.
		GameRun.Key("DownArrow", 2);
		GameRun.Key("DownArrow", 2);
		GameRun.Key("Return", 2);
		Assert.Equal(1, PlayerPrefs.GetInt("VIBRATIONS"));
		Assert.True(player.UseVibra);
		GameRun.Find<UISlider>("RaceSensitivity").sliderValue = 0.2f;
		// Checked right after setting the slider with no frame step, so the new value must reach
		// the ship's move attribute at once.
		Assert.Equal(0.6f, player.MoveAttr.Current.Sensitivity, 3);

		GameRun.Key("Pause", 30);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(GameRun.Active("PausePanel"));
		Assert.True(player.MoveAttr.enabled);
		Assert.Equal(music, MusicManager.Instance.getMusicSource().volume, 3);
	}

	[Fact]
	public void QuittingACareerRaceScoresItAsForfeited() {
		GameRun.Reset();
		PlayerPrefs.SetInt("HowToPlayPush", 1);
		GameRun.ToMenu();
		GameRun.Tap("CareerButton");
		RaceTests.StartRace("CupIGNI", null, "StartCareer");
		// The player leads a lap ahead when quitting.
		Race.Instance.Player.LapAttr.currentLap = 2;
		GameRun.Seconds(3);
		// The queue is captured while racing so the ships' places can still be read after the race
		// is quit.
		LapAttribute[] queue = Race.Instance.Queue;
		Assert.Equal(1, Race.Instance.Player.LapAttr.getPlace());

		GameRun.Key("Backspace", 2);
		GameRun.Tap("BackToMenuButton", 2);
		Assert.Equal("DO YOU WANT TO QUIT THE RACE?", GameRun.Text("QuitText"));
		GameRun.Tap("QuitYes", 2);
		// Career points by finishing place, where index 0 is first place; a ship placed third gets
		// points[2] = 5.
		int[] points = { 10, 7, 5, 3, 0 };
		// The player is left out here and checked below, since it leads by a lap and must receive
		// the first-place 10 points.
		foreach (LapAttribute lap in queue.Where(l => l.ShipRef.name != "Player"))
			Assert.Equal(points[lap.getPlace() - 1], MenuModel.Instance.profiles.getProfileByProfileName(lap.ShipRef.name).CareerPoints);
		Assert.Equal(10, MenuModel.Instance.profiles.player.CareerPoints);
		Assert.Equal(1, MenuModel.Instance.career.getCurrentCup().RaceIndex);
		Assert.True(MenuModel.Instance.races.getRaceByName("Silesia").Unlocked);
		GameRun.Until(() => Application.loadedLevelName == Scenes.Menu);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void TheConsolePausesAndTunesThePlayer() {
		RaceTests.Menu();
		RaceTests.StartRace("TimeButton", "TimeSilesia", "StartTime");
		IShip player = Race.Instance.Player;
		float top = player.maxSpeed;
		GUI.Click("Console");
		GameRun.Step(2);
		Assert.Equal(0f, Time.timeScale);
		GUI.Click("Player");
		GameRun.Step(2);
		Assert.Contains("Ship Speed: " + top, GUI.Drawn);
		GUI.Click("+");
		GameRun.Step(2);
		Assert.Equal(top + 1, player.maxSpeed);
		// Forty more presses starting from top + 1 must leave maxSpeed at exactly 100, so the
		// console caps the value there.
		for (int i = 0; i < 40; i++) { GUI.Click("+"); GameRun.Step(); }
		Assert.Equal(100, player.maxSpeed);
		GUI.Click("-", 4);
		GameRun.Step(2);
		Assert.Equal(89, player.rotation);

		GUI.Click("Difficult");
		GameRun.Step(2);
		GUI.Click("+", 2);
		GameRun.Step(2);
		DifficultLevel level = MenuModel.Instance.difficultModel.getCurrentDifficultLevel();
		Assert.Equal(0.055f, level.increaseSpeedMultipier, 4);
		// The page sets the player's damage multiplier on each pass; it does not compound.
		GameRun.Seconds(1);
		// Both values are read after a full second of racing, so a multiplier applied again on
		// every pass would no longer match.
		Assert.Equal(level.damageMultiplier, player.EnergyAttr.normalMultiplier, 4);
		GUI.Click("Console");
		GameRun.Step(2);
		Assert.Equal(1f, Time.timeScale);
	}
}
