/*
 * Ship collection with a browse cursor, shipIndex, kept apart from the player's chosen ship, which
 * the profile stores by name. The menu moves the cursor, buys the ship under it with career money,
 * or copies its name into the profile; makeSelectedCurrentShip moves the cursor back to the chosen
 * ship.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ShipsModel {
	protected int shipIndex=0;

	public List<ShipModel> ships = new List<ShipModel>();

	public void init() {
		foreach(ShipModel ship in ships) {
			ship.init();
		}
	}

	public bool buyShip() {
		bool status = false;
		if(getCurrentShip().Unlocked && MenuModel.Instance.career.Money >= getCurrentShip().price) {
			MenuModel.Instance.career.Money -= getCurrentShip().price;
			getCurrentShip().Bought = true;
			if(getCurrentShip().shipName == "Edge")
			{
				AchievementsManager.Instance.UnlockAchievement(AchievementsManager.AchievementID.ACHI_EDGE_PLAYER);
			}
			status = true;
		}
		return status;
	}

	public void selectShip() {
		MenuModel.Instance.profiles.player.ShipName = getCurrentShip().shipName;
	}

	public void makeSelectedCurrentShip() {
		for(int i=0; i<ships.Count; i++) {
			if(ships[i].shipName == MenuModel.Instance.profiles.player.ShipName) {
				shipIndex = i;
				break;
			}
		}
	}

	public ShipModel getCurrentShip() {
		// There is no bounds check; ShipIndex must stay within ships.
		return ships[shipIndex];
	}
	
	public ShipModel getSelectedShip() {
		foreach(ShipModel model in ships) {
			if(model.shipName==MenuModel.Instance.profiles.player.ShipName) {
				return model;
			}
		}
		return null;
	}

	public ShipModel getShipByName(string name) {
		foreach(ShipModel model in ships) {
			if(model.shipName==name) {
				return model;
			}
		}
		return null;
	}

	public int ShipIndex
	{
		get {
			return shipIndex;
		}
		set {
			this.shipIndex = value;
		}
	}

	/// <summary>
	/// Marks the first needed ships in list order, skipping the player's, as opponents and clears
	/// the rest; needed is n clamped to 1..4. Example: ships A, B (player), C, D with n = 2 mark A
	/// and C.
	/// </summary>
	public void selectEnemies(int n) {
		int needed = Mathf.Clamp(n, 1, 4);
		int has = 0;
		for(int i=0; i<ships.Count; i++) {
			if(ships[i].shipName == MenuModel.Instance.profiles.player.shipName || has==needed) {
				ships[i].IsUsed = false;
			}else {
				ships[i].IsUsed = true;
				has++;
			}
		}
	}

	public void unlockAll() {
		foreach(ShipModel model in ships) {
			model.Unlocked = true;
		}
	}
}
