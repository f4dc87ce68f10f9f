/*
 * Stores the player's career points and ship name in PlayerPrefs under fixed keys, not under keys
 * built from the profile name as the base class does.
 */
using UnityEngine;

[System.Serializable]
public class PlayerProfileModel : ProfileModel {
	public PlayerProfileModel() {
	}

	/// <summary>
	/// GetString returns an empty string when the key is missing. In that case the serialized
	/// shipName is kept.
	/// </summary>
	public override void init() {
		careerPoints = PlayerPrefs.GetInt("PLAYERPOINTS");
		string name = PlayerPrefs.GetString("PLAYERSHIPNAME");
		if(name != null && name != string.Empty && name.Length > 0) {
			shipName = name;
		}
	}

	public override int CareerPoints {
		get {
			return careerPoints;
		}
		set {
			careerPoints = value;
			PlayerPrefs.SetInt("PLAYERPOINTS", careerPoints);
		}
	}

	public override string ShipName {
		get {
			return shipName;
		}
		set {
			shipName = value;
			PlayerPrefs.SetString("PLAYERSHIPNAME", shipName);
		}
	}
}
