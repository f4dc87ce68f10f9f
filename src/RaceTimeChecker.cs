using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// Ranks the racers. checkPlace sorts Race.Instance.Queue in place with compareLaps and writes
/// places 1..n in the sorted order.
/// </summary>
public class RaceTimeChecker
{
    public bool isPlayerEndedRace = false;

    public void checkPlace()
    {
        Array.Sort(Race.Instance.Queue, compareLaps);
        
        for (int i = 0; i < Race.Instance.Queue.Length; ++i)
        {
            Race.Instance.Queue[i].setPlace(i+1);
        }
    }

    /// <summary>
    /// Finished ships come first, ordered by total lap time. Unfinished ships come next, ordered by
    /// higher lap, then on-track before offroad, then greater DistanceFromStart. Previous place
    /// breaks any remaining tie, which keeps equal ships from swapping. For example, two ships on
    /// lap 3 at distances 120 and 90 rank the 120 one first. A finished ship with times 30+31 = 61
    /// beats one with 62.
    /// </summary>
    static int compareLaps(LapAttribute x, LapAttribute y)
    {
        if(x.MetaAchieved && !y.MetaAchieved)
        {
            return - 1;
        }
        else if (!x.MetaAchieved && y.MetaAchieved)
        {
            return 1;
        }
        else if (x.MetaAchieved && y.MetaAchieved)
        {
            float xTotalTime = 0;
            float yTotalTime = 0;

            foreach(float t in x.LapTimes)
            {
                xTotalTime += t;
            }

            foreach(float t in y.LapTimes)
            {
                yTotalTime += t;
            }

            if(xTotalTime<yTotalTime)
            {
                return -1;
            }
            else if(xTotalTime>yTotalTime)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
        else if(x.getCurrentLap()>y.getCurrentLap())
        {
            return -1;
        }
        else if(x.getCurrentLap()<y.getCurrentLap())
        {
            return 1;
        }
        else if(!x.Offroad && y.Offroad)
        {
            return -1;
        }
        else if(x.Offroad && !y.Offroad)
        {
            return 1;
        }
        else if (x.DistanceFromStart > y.DistanceFromStart)
        {
            return -1;
        }
        else if (x.DistanceFromStart < y.DistanceFromStart)
        {
            return 1;
        }
        else if (x.getPlace() < y.getPlace())
        {
            return -1;
        }
        else if (x.getPlace() > y.getPlace())
        {
            return 1;
        }
        else
        {
             return 0;   
        }

    }
}
