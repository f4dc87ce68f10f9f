/*
 * Runs the time-trial menu. On start it sets menu mode to -1, initialises the time model and shows
 * or hides each track's lock sprite. Selecting a checked track fetches its time record and shows
 * its best time, best lap and lap count. startTimeTrial then loads that record's level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TimeGarage : MonoBehaviour
{
	[Serializable]
	public class TimeView
	{
		public string levelName;
		public UICheckbox selectBox;
		public UISprite locked;
	}
	
	public List<TimeView> subviews = new List<TimeView>();
	
	public UILabel bestTimeLabel;
	public UILabel bestLapTimeLabel;
	public UILabel lapsLabel;
	
	private TimeRaceModel.TimeTrack currentRace;
	
	void Start()
	{
		checkTimeTrial();
	}
	
	public void checkTimeTrial()
	{
		MenuModel.Instance.MenuMode = -1;
		MenuModel.Instance.time.init();
		
		foreach(TimeView subview in subviews)
		{
			
			TrackModel race = MenuModel.Instance.races.getRaceByName(subview.levelName);
			if(race.Unlocked)
			{
				if(subview.locked != null)
					subview.locked.gameObject.SetActiveRecursively(false);
			}
			else
			{
				if(subview.locked != null)
					subview.locked.gameObject.SetActiveRecursively(true);
			}
		}
	}

	public void selectSubview()
	{
		foreach(TimeView subview in this.subviews)
		{
			if(subview.selectBox.isChecked)
			{
				TrackModel track = MenuModel.Instance.races.getRaceByName(subview.levelName);
				// Views are keyed by level name, but time records are looked up by the track's
				// trackLoadName.
				this.currentRace = MenuModel.Instance.time.getRaceByName(track.trackLoadName);
				showCurrentRaceInfo();
			}
		}
	}
	
	public void showCurrentRaceInfo()
	{
		if(currentRace != null)
		{
			// A best time of 0 means no run is recorded and is shown as zeros.
			if(currentRace.BestTime != 0)
			{
				// Seconds become minutes, seconds and hundredths; e.g. 83.456 s gives 01:23:45,
				// and only span.Minutes is shown, so whole hours are dropped.
				TimeSpan span = TimeSpan.FromSeconds(currentRace.BestTime);
				bestTimeLabel.text =  string.Format("{0:00}:{1:00}:{2:00}", span.Minutes, span.Seconds, span.Milliseconds/10);
			}
			else
			{
				bestTimeLabel.text = "00:00:00";
			}
			
			if(currentRace.BestLapTime != 0)
			{
				TimeSpan span = TimeSpan.FromSeconds(currentRace.BestLapTime);
				bestLapTimeLabel.text =  string.Format("{0:00}:{1:00}:{2:00}", span.Minutes, span.Seconds, span.Milliseconds/10);
			}
			else
			{
				bestLapTimeLabel.text = "00:00:00";
			}
			
			lapsLabel.text = currentRace.Laps.ToString();
		}
	}

	public void startTimeTrial()
	{
		if(currentRace != null)
		{
			MenuModel.Instance.time.loadLevel(currentRace.trackLevelName);
		}
	}
}
