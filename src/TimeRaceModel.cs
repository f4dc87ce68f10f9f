/*
 * Time-trial settings and per-track best total and lap times persisted in PlayerPrefs. loadLevel
 * copies the chosen track's lap count and this model's difficulty into the shared models, sets
 * MenuModel's mode and loads the Preloader scene.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TimeRaceModel {
	protected string currentRaceName;
	public List<TimeTrack> races;

	public int difficultLevel;
	public int modeID = 2;
	public int laps = 1;

	public string CurrentRaceName {
		get {
			return currentRaceName;
		}
		set {
			currentRaceName = value;
		}
	}

	public void init() {
		foreach(TimeTrack track in races) {
			track.init();
		}
	}

	public TimeTrack getRaceByName(string name) {
		foreach(TimeTrack track in races) {
			if(track.trackLevelName == name) {
				return track;
			}
		}
		return null;
	}

	public void loadLevel(string raceName) {  
        currentRaceName = raceName;
        // getRaceByName returns null for an unknown name, so raceName must match a track's
        // trackLevelName.
        laps = getRaceByName(raceName).Laps;
		MenuModel.Instance.difficultModel.DifficultLevelIndex = difficultLevel;
		MenuModel.Instance.MenuMode = modeID;
		Application.LoadLevel("Preloader");
	}

	[System.Serializable]
	public class TimeTrack {
		public string trackLevelName;
		public float bestTime;
		public float bestLapTime;
		/// <summary>
		/// The lap count comes from the inspector and is not saved.
		/// </summary>
		public int laps = 4;

		public void init() {
			// Unsaved records read as 0.
			bestTime = PlayerPrefs.GetFloat(trackLevelName+"TIME");
			bestLapTime =  PlayerPrefs.GetFloat(trackLevelName+"LAPTIME");
		}

		public float BestTime {
			get {
				return bestTime;
			}
			set {
				bestTime = value;
				PlayerPrefs.SetFloat(trackLevelName+"TIME", bestTime);
			}
		}

		public int Laps {
			get {
				return laps;
			}
			set {
				laps = value;
			}
		}

		public float BestLapTime {
			get {
				return bestLapTime;
			}
			set {
				bestLapTime = value;
				PlayerPrefs.SetFloat(trackLevelName+"LAPTIME", bestLapTime);
			}
		}
	}
}
