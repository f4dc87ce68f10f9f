/*
 * Holds one ship's race progress: lap, place, waypoints, distance, lap times and record flags.
 * Most members are plain storage; lap, place, best lap and offroad also push changes to the ship's
 * HUD when it has one.
 */
using UnityEngine;
using System.Collections.Generic;

public class LapAttribute : IAttribute {

    private int maxLap = 0;
    public int currentLap = 1;
    private int maxPlayers = 1;
    private int place = 0;
    private float distanceFromStart = 0;
    private int bestLapTime = 0;
    private bool timeRecord = false;
    private bool lapTimeRecord = false;
    private int maxWaypoints = 0;
    private int currentWaypoint = 0;
    private bool metaAchieved = false;
    private bool offroad = false;
    private bool firstLapPassed = false;
    private List<float> lapTimes = new List<float>();

    public int getCurrentLap() {
        return currentLap;
    }

    public void setCurrentLap(int lap) {
        currentLap = lap;
        if (ship.HUD != null) {
            ship.HUD.setCurrentLap(currentLap);
            // A one-lap race never shows the final-lap notice; with maxLap 3 it appears when lap 3
            // is set.
            if ((currentLap == maxLap) && (maxLap != 1))
                ship.HUD.finalLapInfo();
        }
    }

    public void setPlace(int place) {
        // The HUD hears only of a place that differs from the stored one.
        if (this.place != place) {
            this.place = place;
			if(ship.HUD != null)
				ship.HUD.setPlace(place);
        }
    }

    public int getPlace() {
        return place;
    }

    public void setMaxLap(int laps) {
        maxLap = laps;
    }

    public int getMaxLap() {
        return maxLap;
    }

    public void setMaxPlayers(int players) {
        maxPlayers = players;
    }

    public int getMaxPlayers() {
        return maxPlayers;
    }

    /// <summary>
    /// Holds an index into lapTimes, not a time: with lapTimes [62.1, 59.8], a value of 1 shows
    /// 59.8. An index outside the list is stored but not shown.
    /// </summary>
    public int BestLapTime {
        get {
            return bestLapTime;
        }
        set {
            bestLapTime = value;
            if (ship.HUD != null)
                if (bestLapTime >= 0 && bestLapTime < lapTimes.Count)
                    ship.HUD.setBestLapTime(lapTimes[bestLapTime]);
        }
    }

    /// <summary>
    /// The setter swaps the list reference, so BestLapTime then points into the new list.
    /// </summary>
    public List<float> LapTimes {
        get {
            return lapTimes;
        }
        set {
            lapTimes = value;
        }
    }
	
	public float DistanceFromStart {
        get {
            return distanceFromStart;
        }
        set {
            distanceFromStart = value;
        }
    }

    public bool TimeRecord {
        get {
            return timeRecord;
        }
        set {
            timeRecord = value;
        }
    }

    public int MaxWaypoints {
        get {
            return maxWaypoints;
        }
        set {
            maxWaypoints = value;
        }
    }

    public int CurrentWaypoint {
        get {
            return currentWaypoint;
        }
        set {
            currentWaypoint = value;
        }
    }

    public bool LapTimeRecord {
        get {
            return lapTimeRecord;
        }
        set {
            lapTimeRecord = value;
        }
    }

    public bool MetaAchieved {
        get {
            return metaAchieved;
        }
        set {
            metaAchieved = value;
        }
    }

    public bool Offroad {
        get {
            return offroad;
        }
        set {
            // Acts only on a real change: leaving the track shows the timer, and returning hides
            // it unless the HUD is in time-trial mode.
            if (value != offroad) {
                offroad = value;
                if (ship.HUD != null) {
                    if (offroad && !ship.HUD.isTimeShowed())
                        ship.HUD.setShowTime(true);
                    if (!offroad && !ship.HUD.isTimeTrialMode())
                        ship.HUD.setShowTime(false);
                }
            }
        }
    }

    public bool FirstLapPassed {
        get {
            return firstLapPassed;
        }
        set {
            firstLapPassed = value;
        }
    }
}
