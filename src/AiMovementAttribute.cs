/*
 * Drives a computer-controlled rival along the waypoint route and fires its weapon. Start picks
 * the route, and the first setEnabled(true) starts the ai loop once. That loop also starts two
 * helpers: one refreshes the camera distance every second, and one resets maxSpeed every two
 * seconds from the rival's place against the player's. Each frame while enabled, the loop advances
 * the waypoint, applies full throttle and steers through autoMove. setPlayer must run before the
 * loops read playerShip.
 */
using UnityEngine;
using System.Collections;

public class AiMovementAttribute : AutoMoveAttribute, IDiffSwitchable
{
    private bool aiming = false;
    private bool aiStarted = false;
    /// <summary>
    /// Distance from the main camera to this ship, refreshed once a second by
    /// calcVisibilityDistance and compared with LodManager's ShipDistance before any shot.
    /// </summary>
    private float visibleDistance;

    protected IShip playerShip;

    public float minAiAcceleration = 0.5f;
    public float maxAiAcceleration = 1f;
    /// <summary>
    /// Passed to autoMove as the rate of turning toward the next waypoint, scaled by frame time.
    /// </summary>
    public float precisionAi = 3f;

    /// <summary>
    /// Rubber-band factors. With the player ahead and this rival 3rd, maxSpeed becomes player
    /// maxSpeed × (1 + 0.05 × 3) = 1.15×. With this rival 1st and ahead, it becomes 1 − 0.025 × 1 =
    /// 0.975×.
    /// </summary>
    public float increaseSpeedMultiplier = 0.05f;
    public float decreaseSpeedMultiplier = 0.025f;
    public float changeSpeedDistance = 20f;

    /// <summary>
    /// For the first startRunTime seconds, maxSpeed carries a one-off boost of startSpeedMultiplier
    /// (10%).
    /// </summary>
    public float startRunTime = 2f;
    public float startSpeedMultiplier = 0.1f;

    override public void Start()
    {
        // The base Start caches the ship model, which checkWaypoints and autoMove use.
        base.Start();
        if (waypointsObjects != null)
        {
            waypoints = TagWaypoints.getWaypoints(waypointsObjects);
        }
        else
        {
            // setWaypointsObjects only assigns when no waypoint object is set, which holds in this
            // branch.
            setWaypointsObjects(GameObject.Find("AI_main_waypoints"));
        }
    }

    public void setPlayer(Transform player)
    {
        playerShip = player.GetComponent<IShip>();
    }

    public override void setEnabled(bool enable)
    {
        // Kept so a false-to-true change can be told apart from a repeated setEnabled(true).
        bool wasEnabled = isEnable;
        isEnable = enable;

        if (isEnable && !aiStarted)
        {
            // The ai loop never exits, only idles while disabled, so it is started once.
            aiStarted = true;
            StartCoroutine(ai());
        }
        else if (isEnable && !wasEnabled)
        {
            // The visibility check ends while disabled and starts again on re-enabling.
            StartCoroutine(calcVisibilityDistance());
        }
    }


    IEnumerator ai()
    {
        StartCoroutine(calculateSpeed());
        StartCoroutine(calcVisibilityDistance());

        while (true)
        {
            // While disabled, the loop keeps yielding each frame without steering or throttle.
            if (isEnabled())
            {
                // Shots are only considered while the player is on the track, the LOD distance
                // exceeds the camera distance and physics is active (startRace clears
                // isKinematic).
                if(!aiming && !playerShip.LapAttr.Offroad 
                    && LodManager.Instance.ShipDistance > visibleDistance 
                    && !rigidbody.isKinematic)
                {
                    StartCoroutine(aimEnemy());
                }

                checkWaypoints();
                ship.moveForward(1f);
                autoMove(precisionAi);
            }

            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Ends on its own once the attribute is disabled; setEnabled starts it again.
    /// </summary>
    IEnumerator calcVisibilityDistance()
    {
        while (isEnabled())
        {
            visibleDistance = Vector3.Distance(CameraControl.mainCamera.transform.position, this.gameObject.transform.position);
            yield return new WaitForSeconds(1);
        }
    }

    IEnumerator aimEnemy()
    {
        // aimEnemy runs synchronously up to its wait, so aiming is already false again when
        // StartCoroutine returns.
        aiming = true;
        if (ship.WeaponAttr)
        {
            if (ship.WeaponAttr.isAimed())
            {
                ship.WeaponAttr.start();
            }
            else
            {
                ship.WeaponAttr.stop();
            }
        }
        aiming = false;
        yield return new WaitForSeconds(0.03f);
    }

    protected IEnumerator calculateSpeed()
    {
        // For example, a maxSpeed of 100 becomes 110. It stays until a later check passes the
        // distance test and overwrites it.
        ship.maxSpeed *= 1 + startSpeedMultiplier;

        yield return new WaitForSeconds(startRunTime);

        while (true)
        {
            float distance = Vector3.Distance(playerShip.transform.position, this.transform.position);
            // Within changeSpeedDistance of the player, maxSpeed is left as it was.
            if (playerShip && distance > changeSpeedDistance)
            {
                int playerPlace = playerShip.LapAttr.getPlace();
                int enemyPlace = ship.LapAttr.getPlace();

                // Lower place numbers are better, so this branch means the player is ahead. The
                // boost grows with the rival's place, so rivals further back gain more.
                if (playerPlace < enemyPlace)
                {
                    ship.maxSpeed = playerShip.maxSpeed * (1 + increaseSpeedMultiplier * enemyPlace);
                }
                else
                {
                    ship.maxSpeed = playerShip.maxSpeed * (1 - decreaseSpeedMultiplier * enemyPlace);
                }
            }

            yield return new WaitForSeconds(2f);
        }
    }



    public void setDifficultLevel(DifficultLevel diff)
    {
        // Replaces only the two rubber-band factors. The change takes effect at the next
        // two-second speed check.
        increaseSpeedMultiplier = diff.increaseSpeedMultipier;
        decreaseSpeedMultiplier = diff.decreaseSpeedMultipier;
    }
}
