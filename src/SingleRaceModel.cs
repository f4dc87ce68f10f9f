/*
 * Single-race settings and per-track star counts saved in PlayerPrefs. loadLevel records the
 * chosen track and sets MenuModel's mode to modeID before loading the Preloader scene, which picks
 * the track name by that mode.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SingleRaceModel  {
	protected string currentRaceName;
	public List<SingleTrack> races;

	public int[] diffLevelsIndexes;
	public int diffIndex;
	public int modeID = 1;
	public int laps = 3;
	public int lastRacePlace;
	public float lastTotalTime;

	public string CurrentRaceName {
		get {
			return currentRaceName;
		}
		set {
			currentRaceName = value;
		}
	}

	public void init() {
		foreach(SingleTrack track in races) {
			track.init();
		}
	}
	
	public SingleTrack getRaceByName(string name) {
		foreach(SingleTrack track in races) {
			if(track.trackLevelName == name) {
				return track;
			}
		}
		return null;
	}

	public void loadLevel(string raceName) {
		currentRaceName = raceName;
		// modeID defaults to 1, matching MenuModel.SINGLE_MODE, so Preloader reads this model's
		// CurrentRaceName.
		MenuModel.Instance.MenuMode = modeID;
		Application.LoadLevel("Preloader");
	}

	[System.Serializable]
	public class SingleTrack {
		public string trackLevelName;
		public int stars;
		public AchievementsManager.AchievementID achievementID;

		public void init() {
			// An unsaved track reads 0 stars.
			stars = PlayerPrefs.GetInt(trackLevelName+"STARS");
		}

		public int Stars {
			get {
				return stars;
			}
			set {
				stars = value;
				PlayerPrefs.SetInt(trackLevelName+"STARS", stars);
			}
		}
	}
}
