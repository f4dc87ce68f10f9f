/*
 * Gives the player a timed autopilot. Start matches the HUD button to the enabled state, finds the
 * route and runs a per-frame waypoint check for the object's lifetime, so the index tracks
 * progress during manual driving too. start() toggles it. A run takes control away from the
 * player, drives at full throttle for autopilotLengthTime seconds and then stops. stopAutopilot
 * clears autopilotStarted before calling stop, since stop only restores control once that flag is
 * false.
 */
using UnityEngine;
using System.Collections;

public class AutopilotAttribute : AutoMoveAttribute, IStartable
{
    /// <summary>
    /// Keeps the autopiloting loop alive and blocks stop() while set.
    /// </summary>
    private bool autopilotStarted = false;

    public float autopilotLengthTime = 15f;
    public float autopilotPrecision = 10f;

    /// <summary>
    /// Indices into MusicManager's soundPool for the start and stop sounds.
    /// </summary>
    public int startIndexSound = 14;
    public int stopIndexSound = 15;

    override public void Start()
    {
        base.Start();
        if (ship.HUD != null)
        {
            if (isEnable)
            {
                ship.HUD.enableAutopilot(true);
            }
            else
            {
                ship.HUD.enableAutopilot(false);
            }
            
            
        }

        if (waypointsObjects != null)
        {
            waypoints = TagWaypoints.getWaypoints(waypointsObjects);
        }
        else
        {
            setWaypointsObjects(GameObject.Find("AI_main_waypoints"));
        }

       
        StartCoroutine(checkingWaypoints());
    }

    /// <summary>
    /// The HUD autopilot button shows only while enabled and not running.
    /// </summary>
    public void setEnabled(bool enable)
    {
        isEnable = enable;
        if (ship.HUD != null)
        {
            if (!isRunning() && isEnable)
            {
                ship.HUD.enableAutopilot(true);
            }
            else
            {
                ship.HUD.enableAutopilot(false);
            }
        }
    }

    IEnumerator checkingWaypoints()  
    {
        while (true)
        {  
            checkWaypoints();
            yield return new WaitForEndOfFrame();
        }
        
    } 
     
    IEnumerator autopiloting()
    {
        while(autopilotStarted)
        {
            ship.moveForward(1);
            autoMove(autopilotPrecision);
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator startAutopilot()
    {
        // The start sound is skipped once the player has finished the race.
        if (MusicManager.Instance && !Race.Instance.raceTimer.isPlayerEndedRace)
        {
            MusicManager.Instance.playContinued(MusicManager.Instance.soundPool[startIndexSound]);
        }
        setRunning(true);
        // Disabling here means the run uses up the autopilot; after stop it stays disabled until
        // setEnabled(true) is called again.
        setEnabled(false);
        if (ship.MoveAttr)
        {
            // Turns off the movement component itself, so its update callbacks stop, rather than
            // only its enabled flag.
            ship.MoveAttr.enabled = false;
        }

        ship.disableControl(true);

        if (ship.HUD != null)
        {
            ship.HUD.enableDeactivateAutopilot(true);
        }

        // Must be set before autopiloting starts, since its loop condition reads this flag.
        autopilotStarted = true;

        StartCoroutine(autopiloting());
        yield return new WaitForSeconds(autopilotLengthTime);

        // A run the player stopped early has its timer stopped with it.
        StartCoroutine(stopAutopilot());
    }

    IEnumerator stopAutopilot()
    {
        // Guards against a second stop when both the timer and a manual toggle end the same run.
        if (autopilotStarted)
        {
            
            autopilotStarted = false;
            stop();
        }
        yield return null;

    }

    //***************************
    // implements IStartable
    //***************************
    public void start()
    {
        // Ignored while the game is paused with timeScale 0.
        if (Time.timeScale > 0)
        {
            // Started by name so the StopCoroutine call by name below can cancel the pending
            // timer.
            if (isEnabled() && !isRunning())
                StartCoroutine("startAutopilot");
            else if (isRunning())
            {
                StopCoroutine("startAutopilot");
                StartCoroutine(stopAutopilot());
            }
        }
    }

    public void stop()
        {
            // Also does nothing when called while the loop is still flagged as running, so
            // external callers cannot end a run early through stop alone.
            if (isRunning() && !autopilotStarted)
            {
                setRunning(false);
                ship.disableControl(false);
                // The stop sound plays only while the ship has energy left.
                if (MusicManager.Instance && ship.EnergyAttr.getCurrentEnergy() > 0)
                {
                    MusicManager.Instance.playContinued(MusicManager.Instance.soundPool[stopIndexSound]);
                }

                if (ship.HUD != null)
                {
                    ship.HUD.enableDeactivateAutopilot(false);
                }

            }
        }

}
