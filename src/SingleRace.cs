/*
 * Single-race mode. init collects every used ship other than the player's as a rival. startRace
 * turns off time-trial mode on the HUD and fits the upgrades. endRace saves the best place, pays
 * bonus money and shows the results.
 */
using UnityEngine;
using System.Collections.Generic;

public class SingleRace : RaceType {
	public SingleRace() : base() {
	}
	
	public override void init() {
		laps = MenuModel.Instance.single.laps;
		foreach(ShipModel model in MenuModel.Instance.ships.ships) {
			if(model.IsUsed && model.shipName != MenuModel.Instance.profiles.player.ShipName) {
				rivalsCount++;
				enemiesNames.Add(new KeyValuePair<string, string>(model.shipName, model.shipName));
			}
		}
		// Counts the player as well, so rivalsCount is the total number of racers: three used
		// rival ships give 4.
		rivalsCount++;	
		playerName = new KeyValuePair<string, string>(MenuModel.Instance.profiles.player.profileName, MenuModel.Instance.profiles.player.ShipName);
		MenuModel.Instance.playlist.playCurrent();
	}

	public override void setDifficultLevel() {
		foreach(IDiffSwitchable diff in Race.Instance.diffs) { 
			diff.setDifficultLevel(MenuModel.Instance.difficultModel.getCurrentDifficultLevel());
		}
	}

	public override void startRace() {
		if(Race.Instance.Player.HUD != null) {
			Race.Instance.Player.HUD.setTimeTrialMode(false);
		}
		addUpgrades(Race.Instance.Player);
	}

	public override void endRace() {
		IShip player = Race.Instance.Player;
		SingleRaceModel model = MenuModel.Instance.single;
		SingleRaceModel.SingleTrack current = model.getRaceByName(model.CurrentRaceName);
		// Stars keeps the best place, where lower is better and 0 means none yet. A first finish
		// is saved only in the top three; after that only a better place is saved. For example,
		// Stars 3 and place 2 stores 2 and sets TimeRecord.
		if((current.Stars == 0 && player.LapAttr.getPlace() < 4) || player.LapAttr.getPlace() < current.Stars) {
			current.Stars = player.LapAttr.getPlace();
			player.LapAttr.TimeRecord = true;
		}
		MenuModel.Instance.career.Money += player.PointsAttr.getBonusPoints();
		Race.Instance.singleRaceStats.show();
		if(player.LapAttr.getPlace() == 1) {
			AchievementsManager.Instance.UnlockAchievement(current.achievementID);
		}
	}
}
