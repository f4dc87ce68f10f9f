/*
 * Holds one racer's standing. Career points are saved in PlayerPrefs under profileName followed by
 * "POINTS" each time they are set.
 */
using UnityEngine;

[System.Serializable]
public class ProfileModel {
	public string profileName;
	public string shipName;
	public int careerPoints;
	public int place;

	public ProfileModel() {
	}

	public virtual void init() {
		careerPoints = PlayerPrefs.GetInt(profileName + "POINTS");
	}

	public virtual int CareerPoints {
		get {
			return careerPoints;
		}
		set {
			careerPoints = value;
			PlayerPrefs.SetInt(profileName + "POINTS", careerPoints);
		}
}

/// <summary>
/// Unlike CareerPoints, the base ship name is kept only in memory and is not saved.
/// </summary>
public virtual string ShipName {
		get {
			return shipName;
		}
		set {
			shipName = value;
		}
	}
}
