/*
 * Time-trial mode with the player racing alone. endRace sums the lap times and stores a new best
 * total and a new best lap on the track. It then pays bonus money and shows the results.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimeRace : RaceType {
	public TimeRace() : base() {
	}
	
	public override void init() {
		// Only the player races. Without a MenuModel a fixed test name is used and laps stays 0.
		rivalsCount = 1;
		if(MenuModel.Instance) {
			laps = MenuModel.Instance.time.laps;
			playerName = new KeyValuePair<string, string>(MenuModel.Instance.profiles.player.profileName, MenuModel.Instance.profiles.player.ShipName);
			MenuModel.Instance.playlist.playCurrent();
		} else {
			playerName = new KeyValuePair<string, string>("TESTER", "Cyclone");
		}
	}

	public override void setDifficultLevel() {
		foreach(IDiffSwitchable diff in Race.Instance.diffs) { 
			diff.setDifficultLevel(MenuModel.Instance.difficultModel.getCurrentDifficultLevel());
		}
	}

	public override void startRace() {
		if(Race.Instance.Player.HUD != null) {
			Race.Instance.Player.HUD.setTimeTrialMode(true);
		}
	}

	public override void endRace() {
		IShip player = Race.Instance.Player;
		TimeRaceModel model = MenuModel.Instance.time;
		TimeRaceModel.TimeTrack current = MenuModel.Instance.time.getRaceByName(model.CurrentRaceName);
		float totalTime = 0f;
		foreach(float time in player.LapAttr.LapTimes) {
			totalTime += time;
		}
		// A best time of 0 means none has been recorded yet, so the first finish always sets it.
		if(totalTime < current.BestTime || current.BestTime == 0f) {
			current.BestTime = totalTime;
			player.LapAttr.TimeRecord = true;
		}
		// BestLapTime is used as an index into LapTimes, not as a time.
		if(player.LapAttr.LapTimes[player.LapAttr.BestLapTime] < current.BestLapTime || current.BestLapTime == 0f) {
			current.BestLapTime = player.LapAttr.LapTimes[player.LapAttr.BestLapTime];
			player.LapAttr.LapTimeRecord = true;
		}
		MenuModel.Instance.career.Money += player.PointsAttr.getBonusPoints();
		Race.Instance.timeRaceStats.show();
	}
}
