/*
 * Drives races end to end through the menu and checks the grid, speed-up pads, lap counting,
 * finish rewards, time-trial records, career scoring, hovering and place order. The static helpers
 * are shared with the other test classes. Menu resets the game and reaches the menu with the
 * how-to-play screen marked as seen. StartRace taps through a mode panel to a running race, and
 * DriveUntil steers the player like a human until a condition holds. PlayerPrefs are set before
 * ToMenu so the game reads them when it loads.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests
{
	/// <summary>Through the menu to a track: opens the panel, picks Silesia and starts, then waits
	/// out the intro.</summary>
	public static void StartRace(string panel, string track, string start, int singleLaps = 1) {
		if (panel != null) GameRun.Tap(panel);
		while (panel == "SingleButton" && MenuModel.Instance.single.laps != singleLaps) GameRun.Tap("LapsButton");
		if (track != null) GameRun.Tap(track);
		GameRun.Tap(start);
		// Waits up to 60 seconds for the race object to exist and for its start time to be set,
		// which happens only after the intro.
		GameRun.Until(() => Race.Instance != null && Race.Instance.startTime > 0, 60);
	}

	public static void Menu() {
		GameRun.Reset();
		PlayerPrefs.SetInt("HowToPlayPush", 1);
		GameRun.ToMenu();
	}

	/// <summary>A player at the keys: full throttle, steering towards the next waypoint, until the
	/// condition holds.</summary>
	public static void DriveUntil(Func<bool> done, float maxSeconds = 120) {
		Input.SetAxis("Accelerate", 1);
		Transform[] wps = GameObject.Find("AI_main_waypoints").GetComponentsInChildren<WaypointTrigger>().Select(w => w.transform).ToArray();
		// The frame budget is maxSeconds divided by GameRun.Dt; for example, 120 seconds at a Dt
		// of 0.02 gives 6000 frames.
		for (int i = 0; i < maxSeconds / GameRun.Dt && !done(); i++) {
			IShip p = Race.Instance.Player;
			// Before the first lap is passed the target is waypoint 0; after that it is the
			// waypoint past the current one, and the modulo wraps the last waypoint back to the
			// first.
			int next = p.LapAttr.FirstLapPassed ? (p.LapAttr.CurrentWaypoint + 1) % wps.Length : 0;
			Vector3 to = wps[next].position - p.shipViewer.position, fwd = p.shipViewer.forward;
			// Heights are zeroed so the steering angle is measured in the horizontal plane only.
			to.y = 0; fwd.y = 0;
			// Vector3.Angle is unsigned, so the sign of the cross product's y supplies the side:
			// it is positive when the target lies to the right in Unity's left-handed frame.
			float angle = Vector3.Angle(fwd, to) * Mathf.Sign(Vector3.Cross(fwd, to).y);
			// Steering is proportional: 10 degrees gives half lock, and 20 degrees or more gives
			// full lock.
			Input.SetAxis("Horizontal", Mathf.Clamp(angle / 20f, -1, 1));
			GameRun.Step();
		}
		// Inputs are released before the assertion so a failure leaves no throttle held for the
		// next test.
		Input.SetAxis("Accelerate", 0);
		Input.SetAxis("Horizontal", 0);
		IShip pl = Race.Instance.Player;
		// The message reports where the player stopped so a stalled drive can be located.
		Assert.True(done(), "not reached while driving: at " + pl.transform.position + " lap " + pl.LapAttr.getCurrentLap() + " waypoint " + pl.LapAttr.CurrentWaypoint);
	}

	static bool Finished() { return Race.Instance.raceTimer.isPlayerEndedRace; }

	[Fact]
	public void ASingleRaceStartsOnTheGridAndIsDriven() {
		Menu();
		StartRace("SingleButton", "SingleSilesia", "StartSingle", 2);
		Assert.Equal(5, GameObject.Find("Ships").transform.childCount);
		IShip player = Race.Instance.Player;
		Assert.Equal("Player", player.name);
		Assert.Equal("5/5", GameRun.Text("PlaceLabel"));
		Assert.Equal("1/2", GameRun.Text("LapsLabel"));
		Vector3 grid = player.transform.position;
		IShip rival = Race.Instance.ShipsList[0];
		// The rival's start boost is given once, however often its AI is switched on.
		float boosted = rival.maxSpeed;
		rival.AiAttr.setEnabled(false);
		rival.AiAttr.setEnabled(true);
		rival.AiAttr.setEnabled(true);
		Assert.Equal(boosted, rival.maxSpeed);

		DriveUntil(() => player.getState() == IShip.STATE.SpeedUp);
		// Being over 100 units from the grid shows the pad was reached by driving, not triggered
		// at the start.
		Assert.True(Vector3.Distance(grid, player.transform.position) > 100);
		Assert.True(player.destinationMaxSpeed > player.maxSpeed);
		Assert.Equal(AccelerationTrigger.FOV, player.destinationFOV);
		Assert.True(player.getEngineParticles().SpeedUpTrailsOn());
		// After 2.5 seconds the boost has run out, and the target speed has settled back to
		// maxSpeed.
		GameRun.Seconds(2.5f);
		Assert.Equal(IShip.STATE.Normal, player.getState());
		Assert.Equal(player.maxSpeed, player.destinationMaxSpeed);

		DriveUntil(() => player.LapAttr.getCurrentLap() == 2);
		Assert.Equal("2/2", GameRun.Text("LapsLabel"));
		// When the second lap begins, exactly one lap time has been recorded.
		Assert.Single(player.LapAttr.LapTimes);
		Assert.True(rival.LapAttr.getCurrentLap() == 2 || rival.LapAttr.CurrentWaypoint > 8);
		GameRun.NoErrors();
	}

	[Fact]
	public void FinishingASingleRaceGivesStarsMoneyAndResults() {
		Menu();
		PlayerPrefs.SetInt("SilesiaSTARS", 1);
		StartRace("SingleButton", "SingleSilesia", "StartSingle", 1);
		// Points earned in the race turn into career money at the finish: 700 points give $700 on
		// the Money label.
		Race.Instance.Player.PointsAttr.addPoints(700);
		DriveUntil(Finished);
		// The finishing place depends on the rivals, so later checks read it instead of assuming
		// first.
		int place = Race.Instance.Player.LapAttr.getPlace();
		GameRun.Step(5);

		// A first place recorded before is kept unless beaten.
		Assert.Equal(1, PlayerPrefs.GetInt("SilesiaSTARS"));
		Assert.Equal(700, MenuModel.Instance.career.Money);
		Assert.Equal("$700", GameRun.Text("Money"));
		// The player's row is found by its place and carries the [ebfb93] color tag, while row 1
		// starts with "1. " whoever holds it.
		Assert.Equal("[ebfb93]" + place + ". PLAYER", GameRun.Text("RowName" + place));
		Assert.StartsWith("1. ", GameRun.Text("RowName1").Replace("[ebfb93]", ""));
		Assert.Equal(place < 4, GameRun.Active("Star" + Math.Min(place, 3)) && place < 4);

		GameRun.Key("Submit");
		GameRun.Until(() => Application.loadedLevelName == Scenes.Menu);
		GameRun.Step(40);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(GameRun.Active("SinglePanel"));
	}

	[Fact]
	public void FinishedShipsDriveOnAndTheAutopilotKeepsTheWheel() {
		GameRun.Reset();
		PlayerPrefs.SetInt("HowToPlayPush", 1);
		PlayerPrefs.SetInt("CycloneAutopilotBOUGHT", 1);
		GameRun.ToMenu();
		StartRace("SingleButton", "SingleSilesia", "StartSingle", 1);
		IShip player = Race.Instance.Player;
		// A rival that has finished drives on while the player still races.
		GameRun.Until(() => Race.Instance.ShipsList.Any(s => s.LapAttr.MetaAchieved), 90);
		IShip rival = Race.Instance.ShipsList.First(s => s.LapAttr.MetaAchieved);
		// For 300 frames after it finishes, the rival must not be destroyed.
		for (int i = 0; i < 300; i++) {
			GameRun.Step();
			Assert.False(rival.EnergyAttr.Destroyed, "a finished ship is not blown up");
		}

		// At waypoint 15 the autopilot, marked as bought in PlayerPrefs above, takes over and must
		// finish within 20 seconds.
		DriveUntil(() => player.LapAttr.CurrentWaypoint == 15);
		GameRun.Key("Autopilot", 2);
		GameRun.Until(Finished, 20);
		GameRun.Step(2);
		Assert.True(player.AutoAttr.isRunning());
	}

	[Fact]
	public void ATimeTrialSavesRecordsOnlyWhenBeaten() {
		Menu();
		StartRace("TimeButton", "TimeSilesia", "StartTime");
		Assert.Single(Race.Instance.ShipsList);
		DriveUntil(Finished, 200);
		GameRun.Step(5);
		LapAttribute lap = Race.Instance.Player.LapAttr;
		Assert.Equal(3, lap.LapTimes.Count);
		// With no stored record, both total and lap become records: the saved lap record is the
		// fastest of the three laps, and BestLapTime is its index.
		float total = lap.LapTimes.Sum(), best = lap.LapTimes.Min();
		Assert.Equal(total, PlayerPrefs.GetFloat("SilesiaTIME"), 3);
		Assert.Equal(best, PlayerPrefs.GetFloat("SilesiaLAPTIME"), 3);
		Assert.Equal(lap.LapTimes.IndexOf(best), lap.BestLapTime);
		Assert.Equal("[ff9898]NEW TOTAL TIME RECORD", GameRun.Text("BestTimeTitle"));
		Assert.Equal("[ebfb93]NEW LAP RECORD", GameRun.Text("BestLapTitle"));
		Assert.False(GameRun.Active("Lap4"));

		GameRun.Key("Fire");
		GameRun.Until(() => Application.loadedLevelName == Scenes.Menu);
		GameRun.Step(40);
		// Records of 1 second total and 0.5 second per lap cannot be beaten by driving, so the
		// second run must keep them and show the titles without NEW.
		PlayerPrefs.SetFloat("SilesiaTIME", 1);
		PlayerPrefs.SetFloat("SilesiaLAPTIME", 0.5f);
		StartRace("TimeSilesia", null, "StartTime");
		DriveUntil(Finished, 200);
		GameRun.Step(5);
		Assert.Equal(1f, PlayerPrefs.GetFloat("SilesiaTIME"));
		Assert.Equal("[ff9898]TOTAL TIME RECORD", GameRun.Text("BestTimeTitle"));
		Assert.Equal("[ebfb93]LAP RECORD", GameRun.Text("BestLapTitle"));
	}

	[Fact]
	public void ACareerRaceScoresTheProfilesAndAdvancesTheCup() {
		GameRun.Reset();
		PlayerPrefs.SetInt("HowToPlayPush", 1);
		PlayerPrefs.SetInt("CAREERSTARTED", 1);
		// Cup race index 1 makes the next career race NewYork, which stays locked until it is
		// finished.
		PlayerPrefs.SetInt("CUPRACEINDEX", 1);
		GameRun.ToMenu();
		GameRun.Tap("CareerButton");
		StartRace("CupIGNI", null, "StartCareer");
		Assert.Equal("NewYork", Application.loadedLevelName);
		Assert.False(MenuModel.Instance.races.getRaceByName("NewYork").Unlocked);
		DriveUntil(Finished);
		GameRun.Step(5);

		Assert.True(MenuModel.Instance.races.getRaceByName("NewYork").Unlocked);
		Assert.Equal(2, MenuModel.Instance.career.getCurrentCup().RaceIndex);
		int[] points = { 10, 7, 5, 3, 0 };
		foreach (LapAttribute lap in Race.Instance.Queue)
			Assert.Equal(points[lap.getPlace() - 1], MenuModel.Instance.profiles.getProfileByProfileName(lap.ShipRef.name).CareerPoints);
		int place = Race.Instance.Player.LapAttr.getPlace();
		Assert.Equal("[ebfb93]" + points[place - 1] + " PTS", GameRun.Text("RowTime" + place));
		// The achievement is expected only when the player wins.
		Assert.Equal(place == 1, GogGalaxyManager.Instance.Achievements.Unlocked.Contains("ACHI_NEW_YORK_MASTER"));

		// The first Submit shows the cup standings fully opaque; the second returns to the menu.
		GameRun.Key("Submit");
		Assert.Equal(1f, GameRun.Find<UIPanelAlpha>("CupStandings").alpha);
		Assert.Equal(1f, GameRun.Find<UISprite>("FinalBar").alpha);
		GameRun.Key("Submit");
		GameRun.Until(() => Application.loadedLevelName == Scenes.Menu);
	}

	[Fact]
	public void ShipsHoverOverTheGroundLayerOnly() {
		Menu();
		StartRace("TimeButton", "TimeSilesia", "StartTime");
		IShip player = Race.Instance.Player;
		GameRun.Seconds(1);
		float height = player.transform.position.y;
		// A plate under the ship, on no layer the hover looks for.
		GameObject plate = new GameObject("Plate");
		plate.transform.position = player.transform.position - new Vector3(0, 0.75f, 0);
		// The plate is 20 by 20 units and 0.75 below the ship, so the ship stays over it for the
		// two seconds; the height must match to one decimal place.
		plate.AddComponent<BoxCollider>().size = new Vector3(20, 0.1f, 20);
		plate.collider.isTrigger = true;
		GameRun.Seconds(2);
		Assert.Equal(height, player.transform.position.y, 1);
	}

	[Fact]
	public void PlacesFollowFinishTimeThenLapThenDistance() {
		Menu();
		StartRace("SingleButton", "SingleSilesia", "StartSingle", 3);
		LapAttribute[] ships = Race.Instance.ShipsList.Select(s => s.LapAttr).ToArray();
		// Lap tracking is switched off so the values set below are not overwritten before
		// checkPlace ranks them.
		foreach (LapAttribute l in ships) { l.setEnabled(false); l.currentLap = 1; l.DistanceFromStart = 0; }
		// Ships 0 and 1 finished with totals of 91 and 89 seconds, so ship 1 is first and ship 0
		// second. Ships 2 and 3 are on lap 3, and ship 3 is further along at distance 50, so it is
		// third and ship 2 fourth. Ship 4, on lap 1, is fifth.
		ships[0].MetaAchieved = true; ships[0].LapTimes.AddRange(new[] { 30f, 31f, 30f });
		ships[1].MetaAchieved = true; ships[1].LapTimes.AddRange(new[] { 29f, 30f, 30f });
		ships[2].currentLap = 3;
		ships[3].currentLap = 3; ships[3].DistanceFromStart = 50;
		Race.Instance.raceTimer.checkPlace();
		Assert.Equal(new[] { 2, 1, 4, 3 }, ships.Take(4).Select(l => l.getPlace()).ToArray());
		Assert.Equal(5, ships[4].getPlace());
	}
}
