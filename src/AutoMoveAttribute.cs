/*
 * Base for drivers that follow a looped list of waypoints. It holds the waypoint array and the
 * index being approached. checkWaypoints moves to the next index once the ship model is within 10
 * units of the current waypoint. autoMove turns the ship's stored rotation toward that waypoint
 * and applies it to the model, or aims at the jump point while jumping. Start must run first,
 * because it sets shipModel for both.
 */
using UnityEngine;


public abstract class AutoMoveAttribute : IAttribute {

    public GameObject waypointsObjects;
    /// <summary>
    /// May stay null until a waypoint object is found. checkWaypoints skips a null array, but
    /// autoMove indexes it directly.
    /// </summary>
    public WaypointTrigger[] waypoints;
    public int currentWaypoint = 0;

    protected float prevRotation = 0f;
    /// <summary>
    /// Steering value clamped to −1..1, smoothed between frames by subclasses.
    /// </summary>
    protected float horizontal = 0f; // for smooth driving

    protected Transform shipModel;
    /// <summary>
    /// True right after the index wraps to 0. autoMove then keeps the current heading instead of
    /// turning toward waypoint 0.
    /// </summary>
    private bool forward = false;

    public virtual void Start()
    {
        shipModel = ship.shipViewer;
    }

    protected void checkWaypoints()
    {
        Vector3 relWpVec = Vector3.zero;

        if (waypoints != null)
        {
            // The waypoint's position in the model's local space. Comparing sqrMagnitude with 100
            // tests a 10-unit radius without a square root.
            relWpVec = shipModel.InverseTransformPoint(waypoints[currentWaypoint].transform.position);

            if (relWpVec.sqrMagnitude < 10 * 10)
            {
                // setCurrentWaypoint adds one itself, so the index ends up one past it.
                setCurrentWaypoint(currentWaypoint);
            }
        }
    }

    public void setWaypointsObjects(GameObject w)
    {
        // Only the first assignment takes effect; later calls are ignored. A null argument leaves
        // the waypoints unchanged.
        if (waypointsObjects == null)
        {
            this.waypointsObjects = w;
            if (waypointsObjects != null)
            {
                waypoints = TagWaypoints.getWaypoints(waypointsObjects);
            }
        }
    }

    public void setWaypoint(WaypointTrigger[] waypoints, int index)
    {
        this.waypoints = waypoints;
        setCurrentWaypoint(index);
    }

    public int getCurrentWaypoint()
    {
        return currentWaypoint;
    }

    /// <summary>
    /// Stores index + 1 as the target. With 5 waypoints, index 2 gives 3 with forward false, and
    /// index 4 gives 5, which wraps to 0 and sets forward.
    /// </summary>
    public void setCurrentWaypoint(int index)
    {
        currentWaypoint = index + 1;
        if (currentWaypoint >= waypoints.Length)
        {
            currentWaypoint = 0;
            forward = true;
        }
        else
        {
            forward = false;
        }
    }

    public WaypointTrigger[] Waypoints
    {
        get { return waypoints; }
        set { waypoints = value; }
    }

    public virtual void autoMove(float precision)
    {
        // The yaw read here becomes prevRotation, so horizontal reflects only this call's turn.
        Vector3 globalRotation = ship.getCurrentRotation();
        prevRotation = globalRotation.y;

        if (!forward)
        {
            globalRotation = Quaternion.Lerp(Quaternion.Euler(globalRotation), Quaternion.LookRotation(waypoints[currentWaypoint].transform.position - shipModel.position), precision * Time.deltaTime).eulerAngles;
        }

        // Eased from 0 by deltaTime alone. A 20° turn at deltaTime 0.02 gives 0.4.
        this.horizontal = Mathf.Clamp(Mathf.LerpAngle(0f, globalRotation.y - prevRotation, Time.deltaTime), -1f, 1f);

        if (ship.getState() != IShip.STATE.Jump)
        {
            // Pitch is zeroed so the ship stays level. In the jump state it is kept, and jump aims
            // at the jump point instead.
            globalRotation.x = 0;
            ship.setCurrentRotation(globalRotation);
            rotate(true);
        }
        else
        {
            jump(this.horizontal);
        }
    }

    protected void rotate(bool useLerp)
    {
        if (useLerp)
        {
            // Eases the model toward the stored rotation at smoothView per second; with useLerp
            // false it snaps.
            shipModel.localRotation = Quaternion.Lerp(shipModel.localRotation, Quaternion.Euler(ship.getCurrentRotation()), Ship.smoothView * Time.deltaTime);
        }
        else
        {
            shipModel.localRotation = Quaternion.Euler(ship.getCurrentRotation());
        }
    }

    protected void jump(float horizontal)
    {
        // Uses the fixed jumpPrecision as the blend factor, not scaled by frame time.
        ship.setCurrentRotation(Quaternion.Lerp(Quaternion.Euler(ship.getCurrentRotation()), Quaternion.LookRotation(ship.getJumpPoint() - shipModel.position), ship.jumpPrecision).eulerAngles);
        rotate(true);
    }
}
