/*
 * Ship data with persisted unlock and purchase flags and a list of purchasable upgrades. Ships and
 * upgrades each register once in MenuModel's completion list: a bought ship counts 3, a bought
 * upgrade 1. Buying an upgrade spends career money and, once every ship and every upgrade is
 * owned, unlocks the tuning achievement.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class ShipModel : IGamePercent {
	public string shipName;
	public bool unlocked;
	public int price;
	public bool bought;
	public bool isUsed = false;
	public int levelDecrease;

	public List<Upgrade> upgrades;
	public bool ignoreOnGamePercents;

	private bool registered = false;

	public void init() {
		// Inspector values of true are kept; only false flags are loaded from PlayerPrefs under
		// the ship name.
		if(!unlocked) {
			unlocked = PlayerPrefs.GetInt(shipName+"UNLOCKED")==1;
		}
		if(!bought) {
			bought = PlayerPrefs.GetInt(shipName+"BOUGHT")==1;
		}
		register();
		// ShipName must be set before upgrade.init, because the upgrade's PlayerPrefs key is ship
		// name plus upgrade name; e.g. ship "Edge" with upgrade "Turbo" uses "EdgeTurboBOUGHT".
		foreach(Upgrade upgrade in upgrades) {
			upgrade.ShipName = shipName;
			upgrade.init();
		}
	}

	public bool Bought {
		get {
			return bought;
		}
		set {
			bought = value;
			PlayerPrefs.SetInt(shipName+"BOUGHT", bought ? 1 : 0);
		}
	}

	public bool Unlocked {
		get {
			return unlocked;
		}
		set {
			unlocked = value;
			PlayerPrefs.SetInt(shipName+"UNLOCKED", unlocked ? 1 : 0);
		}
	}

	public Upgrade getUpgradeByName(string name) {
		foreach(Upgrade upgrade in upgrades) {
			if(upgrade.name == name)
				return upgrade;
		}
		return null;
	}

	/// <summary>
	/// Acts on the first upgrade with the given name. Returns false when no upgrade matches, money
	/// is short or the upgrade is already owned; money is deducted only on success.
	/// </summary>
	public bool buyUpgradeByName(string name) {
		foreach(Upgrade upgrade in upgrades) {
			if(upgrade.name == name) {
				if(MenuModel.Instance.career.Money>= upgrade.price && !upgrade.Bought) {
					MenuModel.Instance.career.Money -= upgrade.price;
					upgrade.Bought = true;

					if(CheckIfAllUpgradesAreBought())
					{
						AchievementsManager.Instance.UnlockAchievement(AchievementsManager.AchievementID.ACHI_TUNING_MASTER);
					}

					return true;
				}else {
					return false;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Checks every ship in MenuModel, not only this one: all ships must be bought, and all of
	/// their upgrades too.
	/// </summary>
	private bool CheckIfAllUpgradesAreBought()
	{
		foreach(ShipModel ship in MenuModel.Instance.ships.ships)
		{
			if(!ship.Bought)
				return false;
		}
		foreach(ShipModel ship in MenuModel.Instance.ships.ships)
		{
			foreach(ShipModel.Upgrade upgrade in ship.upgrades)
			{
				if(!upgrade.Bought)
					return false;
			}
		}		
		return true;
	}	

	public bool IsUsed {
		get {
			return isUsed;
		}
		set {
			isUsed = value;
		}
	}

	
	[System.Serializable]
	public class Upgrade :IGamePercent
	{
		public string name;
		public int price;
		public bool bought;
		public bool ignoreOnGamePercents; 

		private bool registered=false;
		protected string shipName;

		public void init() {
			if(!bought) {
				bought = PlayerPrefs.GetInt(shipName+name+"BOUGHT")==1;
			}
			register();
		}

		public string ShipName {
			get {
				return shipName;
			}
			set {
				shipName = value;
			}
		}
		
		public bool Bought {
			get {
				return bought;
			}
			set {
				bought = value;
				PlayerPrefs.SetInt(shipName+name+"BOUGHT", bought ? 1 : 0);
			}
		}

		/// <summary>
		/// Upgrades have no separate unlock state; it mirrors Bought and writes the same key.
		/// </summary>
		public bool Unlocked {
			get {
				return bought;
			}
			set {
				Bought = value;
			}		
		}

		public void register() {
			if(!registered) {
				MenuModel.Instance.Percents.Add(this);
				registered = true;
			}
		}
		
		public bool Registered {
			get {
				return registered;
			}
		}

		public bool PercentAdd {
			get {
				return bought;
			}
		}
		
		public int Weight {
			get {
				return 1;
			}
		}
		
		public int MaxWeight {
			get {
				return 1;
			}
		}
		
		public bool IgnoreObject {
			get {
				return ignoreOnGamePercents;
			}
		}
	}

	public void register() {
		if(!registered) {
			MenuModel.Instance.Percents.Add(this);
			registered = true;
		}
	}

	public bool Registered {
		get {
			return registered;
		}
	}

	public bool PercentAdd {
		get {
			return bought;
		}
	}

	public int Weight {
		get {
			return 3;
		}
	}

	public int MaxWeight {
		get {
			return 3;
		}
	}

	public bool IgnoreObject {
		get {
			return ignoreOnGamePercents;
		}
	}
}
