/*
 * Drives a rival from Unity's update callbacks instead of coroutines. Each physics step turns the
 * transform toward the track rotation and advances the waypoint. When enabled, it also steers with
 * its own autoMove and passes the smoothed steering to ship.turn. Each frame while enabled, it
 * applies a random throttle between minAiAcceleration and maxAiAcceleration and fires or stops the
 * weapon depending on aim. calculateSpeed reads both places and changes no speed, and
 * setDifficultLevel changes nothing.
 */
using UnityEngine;

public class AiPhysic : AutoMoveAttribute, IDiffSwitchable {

    /// <summary>
    /// Cached in Start; aimEnemy does nothing while it is null.
    /// </summary>
    protected WeaponAttribute weapon;
    protected Transform player;

    public float minAiAcceleration = 0.5f;
    public float maxAiAcceleration = 1f;
    public float precisionAi = 3f;

    private float increaseSpeedMultiplier = 0.05f;
    private float decreaseSpeedMultiplier = 0.025f;


    override public void Start()
    {
        base.Start();
        if (waypointsObjects != null)
        {
            waypoints = TagWaypoints.getWaypoints(waypointsObjects);
        }
        else
        {
            setWaypointsObjects(GameObject.Find("AI_main_waypoints"));
        }

        weapon = GetComponent<WeaponAttribute>();
    }

    public void setPlayer(Transform player)
    {
        this.player = player;
    }


    void FixedUpdate()
    {
        // Runs even while disabled, easing the transform toward the track rotation at smoothView
        // per second.
        transform.localRotation = Quaternion.Slerp(transform.localRotation, ship.getTrackRotation(), Ship.smoothView * Time.deltaTime);

        // Placed outside the enabled check, so the waypoint index keeps advancing while disabled.
        checkWaypoints();

        if (isEnabled())
        {
            calculateSpeed();
            autoMove(precisionAi);

            // invert horizontal move because aiShip is reverted on Y-axis
            // The stored value stays unturned, as autoMove smooths from it.
            ship.turn(Screen.orientation == ScreenOrientation.LandscapeLeft ? horizontal * -1 : horizontal);
        }
    }

    void Update()
    {
        if (isEnabled())
        {
            // A new random throttle each frame; with the defaults, between 0.5 and 1.
            ship.moveForward(Random.Range(minAiAcceleration, maxAiAcceleration));
            aimEnemy();
        }
    }

    public void aimEnemy()
    {
        if( weapon != null )
        {
            if ( weapon.isAimed() )
            {
                weapon.start();
            }
            else
            {
                weapon.stop();
            }
        } 
    }

    public void calculateSpeed()
    {
        if (player != null)
        {
             int playerPlace = player.GetComponent<LapAttribute>().getPlace(); 
             int enemyPlace = GetComponent<LapAttribute>().getPlace();

             if(playerPlace<enemyPlace)
             {
             }
        }
    }

    public void setDifficultLevel(DifficultLevel diff)
    {

    }

    /// <summary>
    /// Eases the current rotation toward the waypoint by precision × deltaTime, then eases
    /// horizontal toward the yaw change since the last call. With precision 3, deltaTime 0.02,
    /// horizontal 0 and a 10° yaw change, t is 0.06 and horizontal becomes 0.6. LerpAngle takes the
    /// short way round, so a change from 5° to 355° counts as −10°.
    /// </summary>
    public override void autoMove(float precision)
    {
        // calculate rotation
        Vector3 globalRotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(waypoints[currentWaypoint].transform.position - ship.transform.position), precision * Time.deltaTime).eulerAngles;
        horizontal = Mathf.Clamp(Mathf.LerpAngle(horizontal, globalRotation.y - prevRotation, precision * Time.deltaTime), -1f, 1f);
        // The next call measures its yaw change from this value.
        prevRotation = globalRotation.y;
    }

    

}
