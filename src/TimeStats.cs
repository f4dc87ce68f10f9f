/*
 * Fills the time-trial results from the player's lap times and the records stored for the current
 * race. show slows time, writes one row per completed lap with the best lap tinted, totals the
 * laps, shows points, money and the total and lap records, and queues lap rows past the race's lap
 * count for hiding. Update, in time mode after the player finishes, hides those queued rows once
 * the last row is active in the hierarchy, and waits for any of six buttons to return to the menu.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Time-trial results screen (time mode), shown in slow motion until any button returns to the
/// menu.
/// </summary>
public class TimeStats : MonoBehaviour
{
    public UILabel totalTimeValue;
    public UILabel bestTimeLabel;
    public UILabel bestTimeValue;
    public UILabel bestLapTimeLabel;
    public UILabel bestLapTimeValue;

    public UILabel racePoints;
    public UILabel totalPoints;

    public TimeLapView[] laps;

    public UIPanelAlpha alphaPanel;

    /// <summary>
    /// Lap rows past the race's lap count; show fills this list and Update deactivates them.
    /// </summary>
    private List<int> lapIndexesToHide=new List<int>();

    /// <summary>
    /// Time scale is 0.025 in slow motion, with fixedDeltaTime scaled to 0.0005 so physics keeps
    /// pace; both go back to 1 and 0.02 afterwards.
    /// </summary>
    private void slowMotion(bool slow)
    {
        if (slow)
        {
            Time.timeScale = 0.025f;
            Time.fixedDeltaTime = 0.02f * Time.timeScale;
        }
        else
        {
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f * Time.timeScale;
        }
    }

    void Update()
    {
        if (MenuModel.Instance.MenuMode == MenuModel.TIME_MODE)
        {
            if (Race.Instance.raceTimer.isPlayerEndedRace)
            {
                AudioListener.pause = true;

                // Hiding waits until the last lap row is active in the hierarchy, then deactivates
                // every queued index.
                if (laps[laps.Length - 1].gameObject.activeInHierarchy && lapIndexesToHide.Count > 0)
                {
                    for (int i = 0; i < laps.Length; i++)
                    {
                        if (lapIndexesToHide.Contains(i))
                        {
                            laps[i].gameObject.SetActive(false);
                        }
                    }
                }

                bool input = (Input.GetButtonDown("Fire")
                                || Input.GetButtonDown("Pause")
                                || Input.GetButtonDown("Submit")
                                || Input.GetButtonDown("Cancel")
                                || Input.GetButtonDown("Autopilot")
                                || Input.GetButtonDown("Nitro")
                            );
                if (input)
                {
                    backToMenu();
                }
            }
        }
    }

    public void show()
    {
        MusicManager.Instance.ProcessSound(true);
        slowMotion(true);

        alphaPanel.alpha = 1f;

        // All lap rows start invisible; only laps with a recorded time get alpha 1 below.
        foreach (TimeLapView lap in laps)
        {
            lap.lapLabel.alpha = 0f;
            lap.bestLapValue.alpha = 0f;
        }

        IShip player = Race.Instance.Player;

        float totalTime = 0f;

        for (int i = 0; i < player.LapAttr.LapTimes.Count; i++)
        {
            totalTime += player.LapAttr.LapTimes[i];

            // Each lap shows as minutes, seconds and hundredths: 62.5 s gives 01:02:50.
            TimeSpan lap = TimeSpan.FromSeconds(player.LapAttr.LapTimes[i]);

            // BestLapTime is compared with the lap index, so it holds the best lap's position, 0
            // for the first lap.
            if (i == player.LapAttr.BestLapTime)
            {
                laps[i].lapLabel.text = "[b5d6fb]LAP " + (i + 1).ToString();

                laps[i].bestLapValue.text = "[b5d6fb]" + String.Format("{0:D2}:{1:D2}:{2:D2}"
                                                                        , lap.Minutes
                                                                        , lap.Seconds
                                                                        , lap.Milliseconds / 10);
            }
            else
            {
                laps[i].lapLabel.text = "LAP " + (i + 1).ToString();

                laps[i].bestLapValue.text = String.Format("{0:D2}:{1:D2}:{2:D2}"
                                                        , lap.Minutes
                                                        , lap.Seconds
                                                        , lap.Milliseconds / 10);
            }

            laps[i].lapLabel.alpha = 1f;
            laps[i].bestLapValue.alpha = 1f;
        }

        TimeSpan total = TimeSpan.FromSeconds(totalTime);
        totalTimeValue.text = String.Format("{0:D2}:{1:D2}:{2:D2}"
                                     , total.Minutes
                                     , total.Seconds
                                     , total.Milliseconds / 10);

        racePoints.text = "$" + player.PointsAttr.getBonusPoints().ToString();
        totalPoints.text = "$" + MenuModel.Instance.career.Money.ToString();

        // TimeRecord picks the new-record wording; the value shown is the stored best time for the
        // current race either way.
        if (player.LapAttr.TimeRecord)
        {
            bestTimeLabel.text = "[ff9898]NEW TOTAL TIME RECORD";
        }
        else
        {
            bestTimeLabel.text = "[ff9898]TOTAL TIME RECORD";
        }

        TimeSpan best = TimeSpan.FromSeconds(MenuModel.Instance.time.getRaceByName(MenuModel.Instance.time.CurrentRaceName).BestTime);
        bestTimeValue.text = "[ff9898]" +
                             String.Format("{0:D2}:{1:D2}:{2:D2}"
                                         , best.Minutes
                                         , best.Seconds
                                         , best.Milliseconds / 10);

        if (player.LapAttr.LapTimeRecord)
        {
            bestLapTimeLabel.text = "[ebfb93]NEW LAP RECORD";
        }
        else
        {
            bestLapTimeLabel.text = "[ebfb93]LAP RECORD";
        }

        TimeSpan bestLap = TimeSpan.FromSeconds(MenuModel.Instance.time.getRaceByName(MenuModel.Instance.time.CurrentRaceName).BestLapTime);
        bestLapTimeValue.text = "[ebfb93]" +
                                String.Format("{0:D2}:{1:D2}:{2:D2}"
                                            , bestLap.Minutes
                                            , bestLap.Seconds
                                            , bestLap.Milliseconds / 10);

        for (int i = 0; i < laps.Length; i++)
        {

            // With 3 laps and 5 rows, indexes 3 and 4 are queued for hiding.
            if (i >= player.LapAttr.getMaxLap())
            {
                lapIndexesToHide.Add(i);
            }
        }
    }

    /// <summary>
    /// Restores normal time and sound, frees unused assets and reloads Preloader with the menu flag
    /// set.
    /// </summary>
    public void backToMenu()
    {
        slowMotion(false);
        MusicManager.Instance.ProcessSound(false);

        Resources.UnloadUnusedAssets();
        MenuModel.Instance.LoadMenu = true;
        Application.LoadLevel("Preloader");
    }

    void OnDestroy()
    {
        MusicManager.Instance.ProcessSound(false);
    }

}
