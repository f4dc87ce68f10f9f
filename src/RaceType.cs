/*
 * Base class for race modes. Each mode fills laps, rivals and names in init and applies its own
 * logic at race start and end. raceFactory picks the subclass from the menu mode. addUpgrades fits
 * the player's bought upgrades onto the ship.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class RaceType {
	protected List<KeyValuePair<string, string>> enemiesNames = new List<KeyValuePair<string, string>>();
	protected int laps;
	protected int rivalsCount;
	protected KeyValuePair<string, string> playerName;

	public abstract void init();
	public abstract void setDifficultLevel();
	public abstract void startRace();
	public abstract void endRace();
	
	protected RaceType() {
	}

	/// <summary>
	/// Without a MenuModel the index keeps its initial value. Any index that matches no case also
	/// gives a TimeRace.
	/// </summary>
	public static RaceType raceFactory() {
		int index = 3;
		if(MenuModel.Instance) {
			index = MenuModel.Instance.MenuMode;
		}
		
		switch(index) {
		case MenuModel.CAREER_MODE:
			return new CareerRace();
		case MenuModel.SINGLE_MODE:
			return new SingleRace();
		case MenuModel.TIME_MODE:
			return new TimeRace();
		default:
			return new TimeRace();
		}
	}

	public void addUpgrades(IShip playerShip) {
		ShipModel shipModel = MenuModel.Instance.ships.getShipByName(MenuModel.Instance.profiles.player.shipName);
		// The Ammo flag is set in a pass of its own, before any weapon is fitted in the loop
		// below.
		foreach(ShipModel.Upgrade upgrade in shipModel.upgrades) {
			if(upgrade.Bought && upgrade.name == "Ammo") {
				playerShip.WeaponAttr.AddAmmo = true;
			}
		}
		foreach(ShipModel.Upgrade upgrade in shipModel.upgrades) {
			if(upgrade.Bought) {
				if(upgrade.name == "Nitro") {
					playerShip.NitroAttr.setEnabled(true);
				}
				if(upgrade.name == "Autopilot") {
					playerShip.AutoAttr.setEnabled(true);
				}
				if(upgrade.name == "Rockets") {
					// If both Rockets and Gun were bought, only Rockets stays: each weapon fitted
					// replaces the one before, so Rockets come after Gun in the upgrade list.
					ProjectileWeapon rocket = 
						UnityEngine.Object.Instantiate(Resources.Load("RocketLauncher", typeof(ProjectileWeapon))) as ProjectileWeapon;
					playerShip.WeaponAttr.setWeapon(rocket);
				} else if(upgrade.name == "Gun") {
					Weapon laser = 
						UnityEngine.Object.Instantiate(Resources.Load("Laser", typeof(Weapon))) as Weapon;
					playerShip.WeaponAttr.setWeapon(laser);
				}
				if(upgrade.name == "Armor") {
					// Multiplies the value in place, so every call adds the Armor bonus again.
					// Call this once per ship.
					playerShip.EnergyAttr.normalMultiplier *= playerShip.EnergyAttr.MK2Multiplier;
				}
			}
		}
	}
	
	
	public int Laps {
		get {
			return laps;
		}
	}

	public int RivalsCount {
		get {
			return rivalsCount;
		}
		set {
			rivalsCount = value;
		}
	}

	public List<KeyValuePair<string, string>> EnemiesNames {
		get {
			return enemiesNames;
		}
		set {
			enemiesNames = value;
		}
	}

	public KeyValuePair<string, string> PlayerName {
		get {
			return playerName;
		}
		set {
			playerName = value;
		}
	}
}
