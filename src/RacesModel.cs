/*
 * Track list for unlock state: each track loads its unlock flag from PlayerPrefs, keyed by its
 * load name, and registers once in MenuModel's completion list, adding 1 of 1 when unlocked unless
 * marked ignored.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class RacesModel  {
	public List<TrackModel> races;

	public void init() {
		foreach(TrackModel track in races) {
			track.init();
		}
	}

	public TrackModel getRaceByName(string name) {
		foreach(TrackModel track in races) {
			if(track.trackLoadName == name) {
				return track;
			}
		}
		return null;
	}

	public void unlockAll() {
		foreach(TrackModel track in races) {
			track.Unlocked = true;
		}
	}
}

[System.Serializable]
public class TrackModel : IGamePercent {
	public string trackLoadName;
	public string trackName;
	public bool unlocked;
	public bool ignoreOnGamePercents;
	public AchievementsManager.AchievementID achievementID;
	
	private bool registered = false;
	
	public void init() {
		// A track unlocked in the inspector stays unlocked; otherwise the saved flag decides.
		if(!unlocked) {
			unlocked = PlayerPrefs.GetInt(trackLoadName+"UNLOCKED")==1;
		}
		register();
	}
	
	public bool Unlocked {
		get {
			return unlocked;
		}
		set {
			unlocked = value;
			PlayerPrefs.SetInt(trackLoadName+"UNLOCKED", unlocked ? 1 : 0);
		}
	}
	
	
	public void register() {
		// The flag keeps repeated init calls from adding the track twice, which would double its
		// weight in the percentage.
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
			return unlocked;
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
