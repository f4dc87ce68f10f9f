/*
 * Describes one cup: its races, money per place, difficulty and ships to unlock. The unlocked,
 * passed, stars and race index values are saved to PlayerPrefs by their setters and read back by
 * init. init also adds the cup once to MenuModel's percent list, where it reports passed as its
 * share and a weight derived from its stars.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CupModel:IGamePercent{
	public string name;
	public string labelName;
	public bool unlocked=false;
	public bool ignoreOnGamePercents=false;
	public bool passed;
	
	public List<string> unlockShipsList=new List<string>();
	public int[] moneyForPlace=new int[3];
	public int difficultLevel;
	[System.Serializable]
	public class CupRace {
		public string trackLevelName;
		public int laps=4;
		public int Laps {
			get {
				return laps;
			}
			set {
				laps = value;
			}
		}
	}
	public List<CupRace> races;
	protected int raceIndex=0;
	public int stars=0;
	private bool registered;
	public AchievementsManager.AchievementID achievementID;
	public void init(){
		// A cup unlocked in the inspector stays unlocked; the saved flag can only add to it.
		if(!unlocked)
			unlocked=PlayerPrefs.GetInt(this.name+"CUPUNLOCKED")==1;
		if(!passed)
			this.passed=PlayerPrefs.GetInt(name+"CUPPASSED")==1;
		register();
		stars=PlayerPrefs.GetInt(name+"STARS");
		// The key has no cup name, so every cup reads and writes the same race index.
		raceIndex=PlayerPrefs.GetInt("CUPRACEINDEX");
	}
	public bool Unlocked {
		get {
			return unlocked;
		}
		set {
			unlocked = value;
			PlayerPrefs.SetInt(this.name+"CUPUNLOCKED",unlocked?1:0);
		}
	}
	public bool Passed {
		get {
			return passed;
		}
		set {
			passed = value;
			PlayerPrefs.SetInt(name+"CUPPASSED",passed?1:0);
		}
	}
	public int RaceIndex {
		get {
			return raceIndex;
		}
		set {
			raceIndex = value;
			PlayerPrefs.SetInt("CUPRACEINDEX",raceIndex);
		}
	}
	public int Stars{
		get {
			return stars;
		}
		set {
			stars = value;
			PlayerPrefs.SetInt(name+"STARS",stars);
		}
	}

	public void resetCup(){
		RaceIndex = 0;
		MenuModel.Instance.profiles.player.CareerPoints=0;
		foreach (ProfileModel profile in MenuModel.Instance.profiles.profiles) {
			profile.CareerPoints=0;
		}		
	}

	public CupRace currentRace(){
		return races[RaceIndex];
	}
	public bool unlockShips(){
		bool anyUnlocked=false;
		foreach (string name in unlockShipsList) {
			// Each listed name is checked against every ship, and any locked match is unlocked.
			// Returns true if at least one ship changed.
			foreach (ShipModel model in MenuModel.Instance.ships.ships) {
				if(model.shipName==name && !model.Unlocked){
					anyUnlocked=true;
					model.Unlocked=true;
				}
			}
		}
		return anyUnlocked;
	}
	public void register(){
		if(!registered){
			MenuModel.Instance.Percents.Add(this);
			registered=true;
		}
	}
	public bool Registered {
		get {
			return this.registered;
		}		
	}
	public bool PercentAdd {
		get {
			return passed;
		}
	}
	public int Weight {
		get {
			// Fewer stars give a larger weight: 3 stars give 3, 2 give 5, 1 gives 10 and none
			// gives 0, against a maximum of 10.
			if(stars==3)return 3;
			if(stars==2)return 5;
			if(stars==1)return 10;
			return 0;
		}
	}
	public int MaxWeight {
		get {
			return 10;
		}
	}
	
	public bool IgnoreObject {
		get {
			return ignoreOnGamePercents;
		}
	}
}
