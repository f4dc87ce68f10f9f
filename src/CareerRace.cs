/*
 * Holds the career-mode race rules. init copies the lap count and racer names from the menu model
 * and starts the music. setDifficultLevel pushes one difficulty level to each switchable in the
 * race, and startRace turns off the time-trial HUD and applies upgrades to the player. endRace
 * awards points by place, unlocks the finished track, advances the cup and adds bonus money.
 */
using System.Collections.Generic;
using UnityEngine;

public class CareerRace : RaceType
{
	public override void init()
	{
		laps = MenuModel.Instance.career.laps;
		rivalsCount = 5;
		
		foreach(ProfileModel player in MenuModel.Instance.profiles.profiles)
		{
			// Each profile is appended as a profile-name and ship-name pair; enemiesNames is not
			// cleared first.
			enemiesNames.Add(new KeyValuePair<string, string>(player.profileName, player.ShipName));
		}
		
		playerName = new KeyValuePair<string, string>(MenuModel.Instance.profiles.player.profileName, MenuModel.Instance.profiles.player.ShipName);
		MenuModel.Instance.playlist.playCurrent();
	}

	public override void setDifficultLevel()
	{
		// The chosen level is lowered by the current ship's levelDecrease and clamped to the list,
		// e.g. index 3 with a decrease of 1 gives level 2, and a decrease of 5 gives 0.
		int diffIndex = Mathf.Clamp(MenuModel.Instance.difficultModel.DifficultLevelIndex - MenuModel.Instance.ships.getCurrentShip ().levelDecrease, 0, MenuModel.Instance.difficultModel.diffLevels.Count-1);
		
		foreach(IDiffSwitchable ds in Race.Instance.diffs)
		{
			ds.setDifficultLevel(MenuModel.Instance.difficultModel.diffLevels[diffIndex]);
		}
	}
	
	public override void startRace()
	{
		if(Race.Instance.Player.HUD != null)
			Race.Instance.Player.HUD.setTimeTrialMode(false);
		
		addUpgrades(Race.Instance.Player);
	}

	public override void endRace()
	{
		IShip player = Race.Instance.Player;
		CupModel cup = MenuModel.Instance.career.getCurrentCup();
		
		MenuModel.Instance.races.getRaceByName(cup.currentRace().trackLevelName).Unlocked = true;
		
		foreach(LapAttribute lapAttr in Race.Instance.Queue)
		{
			// Racers are matched to profiles by the ship object's name; a ship with no matching
			// profile earns nothing.
			ProfileModel currentProfile = MenuModel.Instance.profiles.getProfileByProfileName(lapAttr.ShipRef.name);
			if(currentProfile !=null)
			{
				currentProfile.CareerPoints += getPoints(lapAttr);
				// The achievement goes only to the player's own profile, and only for first place.
				if(currentProfile.profileName == MenuModel.Instance.profiles.player.profileName && lapAttr.getPlace() == 1)
				{
				// ACHIEVEMENT
					TrackModel currentTrack = MenuModel.Instance.races.getRaceByName(cup.currentRace().trackLevelName);    
					AchievementsManager.Instance.UnlockAchievement(currentTrack.achievementID);         
				}
			}
		}
		
		// Incremented after the loop, because cup.currentRace() above must still return the race
		// just run.
		cup.RaceIndex++;
		// Bonus money comes from the player ship's points, whatever place it finished in.
		MenuModel.Instance.career.Money += player.PointsAttr.getBonusPoints();
		Race.Instance.careerRaceStats.show();
	}
	
	/// <summary>
	/// Places 1 to 4 earn 10, 7, 5 and 3 points; fifth and below, or any other value, earn 0.
	/// </summary>
	private int getPoints(LapAttribute attr)
	{
		switch(attr.getPlace())
		{
			case 1: return 10;
			case 2: return 7;
			case 3: return 5;
			case 4: return 3;
			default: return 0;
		}
	}
}
