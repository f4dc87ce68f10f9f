/*
 * Fills the single-race result rows from the race queue and holds the game in slow motion until a
 * button press leaves. show, called once the race ends, slows time, writes one row per queue entry
 * into views in queue order, and records the player's place and total time in MenuModel single.
 * Update then waits, in single mode only, for any of six buttons to run backToMenu, which restores
 * time and sound and reloads the Preloader scene.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using XInputDotNetPure;

/// <summary>
/// End-of-race results screen for single races (single mode), shown in slow motion until any button
/// returns to the menu.
/// </summary>
public class SingleRaceStats : MonoBehaviour
{

    private PlayerIndex playerIndex;

    public LapView[] views;

    public UILabel money;
    public UILabel totalMoney;


    public UISprite[] stars;

    public GameObject alphaPanel;

    /// <summary>
    /// A scale of 0.025 slows time to 1/40; fixedDeltaTime follows as 0.02 times the scale, 0.0005
    /// in slow motion, so physics steps keep pace with game time, and it returns to 0.02 at normal
    /// speed.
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
        if (MenuModel.Instance.MenuMode == MenuModel.SINGLE_MODE)
        {
            if (Race.Instance.raceTimer.isPlayerEndedRace)
            {
                // Kept paused every frame while the results are up.
                AudioListener.pause = true;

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
        GamePad.SetVibration( playerIndex, 0f, 0f );
        MusicManager.Instance.ProcessSound(true);
        slowMotion(true);

        alphaPanel.SetActiveRecursively(true);

        // Row index; views needs at least as many entries as the queue has.
        int i = 0;

        //show points in view section
        foreach (LapAttribute attr in Race.Instance.Queue)
        {
            // The entry with a HUD is taken as the player's: its row is color-tagged, and it fills
            // the money labels and the stars.
            if (attr.ShipRef.HUD != null)
            {
                views[i].shipName.text = "[ebfb93]" + attr.getPlace().ToString() + ". " + attr.ShipRef.name.ToUpper();
                MenuModel.Instance.single.lastRacePlace = attr.getPlace();


                
                float lastTotalTime = 0;
                for (int j = 0; j < attr.LapTimes.Count; j++)
                {
                    lastTotalTime += attr.LapTimes[j];
                }
                MenuModel.Instance.single.lastTotalTime = lastTotalTime;
                TimeSpan totalTime = TimeSpan.FromSeconds(lastTotalTime);

                // Shown as minutes, seconds and hundredths: 83.456 s gives 01:23:45; whole hours
                // are not shown.
                views[i].time.text = "[ebfb93]" +
                                     String.Format("{0:D2}:{1:D2}:{2:D2}"
                                         , totalTime.Minutes
                                         , totalTime.Seconds
                                         , totalTime.Milliseconds / 10);

                money.text = "$" + attr.ShipRef.PointsAttr.getBonusPoints().ToString();
                totalMoney.text = "$" + MenuModel.Instance.career.Money.ToString();
			
                foreach (UISprite star in stars)
                {
                    star.gameObject.SetActiveRecursively(false);
                }

                // Places 1 to 3 light one star, stars[place - 1], so second place lights stars[1].
                if (attr.getPlace() < 4)
                {
                    stars[attr.getPlace() - 1].gameObject.SetActiveRecursively(true);
                }
            }
            else
            {
                views[i].shipName.text = attr.getPlace().ToString() + ". " + attr.ShipRef.name.ToUpper();

                float totalTime = 0;

                // Ships at or ahead of the player's place show their own lap sum; ships behind get
                // the player's total plus 0.057 s per waypoint still to go plus 0.001 s times
                // their place. For example, 10 waypoints left in 5th place adds 0.575 s, so ships
                // farther back show larger times.
                if (attr.getPlace() <= Race.Instance.Player.LapAttr.getPlace())
                {
                    for (int j = 0; j < attr.LapTimes.Count; j++)
                    {
                        totalTime += attr.LapTimes[j];
                    }
                }
                else
                {
                    for (int j = 0; j < Race.Instance.Player.LapAttr.LapTimes.Count; j++)
                    {
                        totalTime += Race.Instance.Player.LapAttr.LapTimes[j];
                    }

                    totalTime += 0.057f * (attr.MaxWaypoints - attr.CurrentWaypoint) + 0.001f * attr.getPlace();
                }

                TimeSpan finalTotalTime = TimeSpan.FromSeconds(totalTime);

                views[i].time.text = String.Format("{0:D2}:{1:D2}:{2:D2}"
                                        , finalTotalTime.Minutes
                                        , finalTotalTime.Seconds
                                        , finalTotalTime.Milliseconds / 10);


            }

            i++;
        }
    }

    public void backToMenu()
    {
        slowMotion(false);
        MusicManager.Instance.ProcessSound(false);
        GamePad.SetVibration( playerIndex, 0f, 0f );

        Resources.UnloadUnusedAssets();
        MenuModel.Instance.LoadMenu = true;
        Application.LoadLevel("Preloader");
    }

    /// <summary>
    /// Also resets sound processing whenever this object is destroyed, as on a scene change.
    /// </summary>
    void OnDestroy()
    {
        MusicManager.Instance.ProcessSound(false);
    }
}
