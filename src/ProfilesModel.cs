/*
 * Keeps the rival profiles and the player, and ranks them for the standings. init must run first:
 * it loads each profile's points and builds places as a copy of profiles with the player added.
 * checkPlace then sorts that list in place.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ProfilesModel {
	public PlayerProfileModel player;
	public List<ProfileModel> profiles;
	protected List<ProfileModel> places;

	public ProfilesModel() {
	}

	public void init() {
		foreach(ProfileModel prof in profiles) {
			prof.init();
		}
		player.init();
		places = new List<ProfileModel>(profiles);
		places.Add(player);
	}

	/// <summary>
	/// Rivals are searched before the player. Returns null when no name matches.
	/// </summary>
	public ProfileModel getProfileByShipName(string shipName) {
		foreach(ProfileModel prof in profiles) {
			if(shipName == prof.ShipName) {
				return prof;
			}
		}
		if(player.ShipName == shipName) {
			return player;
		}
		return null;
	}

	public ProfileModel getProfileByProfileName(string profileName) {
		foreach(ProfileModel prof in profiles) {
			if(profileName == prof.profileName) {
				return prof;
			}
		}
		if(player.profileName == profileName) {
			return player;
		}
		return null;
	}

	public List<ProfileModel> checkPlace() {
		places.Sort(compareProfiles);
		return places;
	}

	public List<ProfileModel> Places {
		get {
			return places;
		}
		set {
			places = value;
		}
	}

	/// <summary>
	/// Sorts by points, highest first. On a tie the player's ship goes ahead, so a player on 20
	/// points is placed before a rival on 20.
	/// </summary>
	private static int compareProfiles(ProfileModel x, ProfileModel y) {
		if (y.shipName == MenuModel.Instance.profiles.player.shipName) { 
			if (y.CareerPoints.CompareTo(x.CareerPoints) == 0) {
				return 1;
			}
		}
		if (x.shipName == MenuModel.Instance.profiles.player.shipName) { 
			if (y.CareerPoints.CompareTo(x.CareerPoints) == 0) {
				return -1;
			}
		}
		return y.CareerPoints.CompareTo(x.CareerPoints);
	}

}
