using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Base class for every ship. It keeps the movement targets, the attributes and the sparks, and it
/// runs the tip-over check and the gamepad vibration. Subclasses supply the movement and the life
/// cycle.
/// </summary>
public abstract class IShip : MonoBehaviour
{
    /// <summary>
    /// Current mode of the ship. It is read through getState and changed through setState, which
    /// subclasses may override.
    /// </summary>
    public enum STATE {Normal, Jump, SpeedUp};
    
    public bool debugRace;
    #region debug menu
    /// This is used to get the player index.
    private XInputDotNetPure.PlayerIndex playerIndex;
    /// It is rotation speed of the ship
    public float rotation = 1.0f;
    /// It is how fast to check
    public float destroyTimeCheck = 1.0f;
    /// And when angle is higher than this
    public float destroyAngle = 30f;
    /// The maximum distance from the respawn point
    public float destroyDistance = 50f;
    /// This is used when the menu spawn the ship
    public Transform shipViewer;
    #endregion

    public IHUD HUD;
    public Transform cannon;
    
    #region special effects
    /// It is a scratch particles
    public Transform sparksEffect;
    /// This is Transform of instantiate object
    protected Transform sEffect;
    /// It is a scratch particle prefab.
    [SerializeField]
    protected GameObject sparksParticle;
    /// It is a sparks parent.
    [SerializeField]
    private Transform sparksParent;
    /// It is a scratch particle.
    protected GameObject scratchParticle;
    /// It is ScratchParticleSystem component.
    private ParticleSystem scratchParticleSystem;
    /// This is sound.
    [SerializeField]
    protected AudioSource scratchSound;
    /// It is Transform array of scratch points.
    [SerializeField]
    protected Transform[] scratchParticlePoints;
    /// the maximum of sparks speed
    public float sparksSpeedLimit = 30f;
    #endregion

    #region state of ship
    /// It is a state of ship.
    protected STATE state;
    #endregion

    #region destination attribute
    // It is a destination acceleration.
    public float destinationAcceleration = 7f;
    // It is a destination break acceleration.
    public float destinationBreakAcceleration = 30f;
    // It is a destination maximum speed.
    public float destinationMaxSpeed = 69f;
    // It is a destination FOV.
    public float destinationFOV = 60f;
    #endregion

    #region movement attribute
    /// It is an acceleration.
    public float acceleration = 7f;
    /// It is a break acceleration.
    public float breakAcceleration = 30f;
    /// It is the minimum of break speed.
    public float minBreakSpeed = 30f;
    /// It is a maximum speed.
    public float maxSpeed = 69f;
    // It is a FOV.
    public float FOV = 60f;
    #endregion

    #region engine particles attribute
    /// It is an engine particles attribute.
    public EngineParticles particles;
    #endregion

    #region ITargetView attribute
    /// It is a target view attribute.
    public ITargetView target;
    #endregion

    #region shot effect attribute
    /// It is a shot effect attribute.
    public ShotEffect shot;
    #endregion

    #region jump, track direction, respawn point, rotation, track rotation, current speed
    /// It is a jump force multiplier.
    public float jumpForceMultiplier = 0.1f;
    /// It is a jump point.
    protected Vector3 jumpPoint;
    /// It is a jump precision.
    public float jumpPrecision = 0.05f;
    /// last check point
    protected Vector3 respawnPoint;
    protected Vector3 trackDirection;
    /// It is a current rotation.
    protected Vector3 currentRotation;
    /// It is a distance to correct position if off the track,
    /// depend on renderer settings
    public float correctionDistance = 500f;
    /// It is a correction value.
    public float correctionValue = 0.5f;
    /// It is a track rotation.
    protected Quaternion trackRotation;
    /// Tag name of track.
    public string trackTag = "Track";
    /// It is a current speed to display
    protected float currentSpeed;
    #endregion

    #region attribute of ship
    /// It is a nitro attribute.
    protected NitroAttribute nitroAttr;
    /// It is a energy attribute.
    protected EnergyAttribute energyAttr;
    /// It is a weapon attribute.
    protected WeaponAttribute weaponAttr;
    /// It is a lap attribute.
    protected LapAttribute lapAttr;
    /// It is an autopilot attribute.
    protected AutopilotAttribute autoAttr;
    /// It is a artificial inteligence (AI) attribute.
    protected AiMovementAttribute aiAttr;
    /// It is a movement attribute.
    public MovementAttribute moveAttr;
    /// It is a bonus point attribute.
    protected BonusPointsAttribute pointsAttr;
    /// Whether the ship is still checked for auto destruction.
    protected bool checkShipForAutoDestroy = true;
    public abstract void autoCorrectPosition();
    #endregion

    #region setup of destination movement
    /// <summary>
    /// The bonus point attribute is stored as given. Nothing here checks it for null.
    /// </summary>
    public BonusPointsAttribute PointsAttr
    {
        get { return pointsAttr; }
        set { pointsAttr = value; }
    }
    /// <summary>
    /// Sets the normal movement, so that destination equals to movement.
    /// </summary>
    public void setNormalMovement()
    {
        // Copies the current movement values into the destination values. This drops any pending
        // change, so after the call the destination values equal the base values.
        destinationAcceleration = acceleration;
        destinationBreakAcceleration = breakAcceleration;
        destinationFOV = FOV;
        destinationMaxSpeed = maxSpeed;
    }
    /// <summary>
    /// Sets the current movement, so that we can set which acceleration, break acceleration,
    /// field of view (FOV) and maximum speed value we want to change.
    /// </summary>
    /// <param name="acceleration">Acceleration.</param>
    /// <param name="breakAcceleration">Break acceleration.</param>
    /// <param name="FOV">FOV.</param>
    /// <param name="maxSpeed">Max speed.</param>
    public void setCurrentMovement(float acceleration, float breakAcceleration, float FOV, float maxSpeed)
    {
        // Only the destination values change here. The base fields (acceleration,
        // breakAcceleration, FOV, maxSpeed) keep their values, so setNormalMovement can still go
        // back to them afterwards.
        destinationAcceleration = acceleration;
        destinationBreakAcceleration = breakAcceleration;
        destinationFOV = FOV;
        destinationMaxSpeed = maxSpeed;
    }
    #endregion

    #region get/set attribute of ship
    /// <summary>
    /// Gets or sets the AI attribute.
    /// </summary>
    /// <value>The AI attribute.</value>
    public AiMovementAttribute AiAttr
    {
        get{return aiAttr;}
        set{aiAttr = value;}
    }
    /// <summary>
    /// Gets or sets the auto attribute.
    /// </summary>
    /// <value>The auto attribute.</value>
    public AutopilotAttribute AutoAttr
    {
        get{return autoAttr;}
        set{autoAttr = value;}
    }
    /// <summary>
    /// Gets or sets the energy attribute.
    /// </summary>
    /// <value>The energy attribute.</value>
    public EnergyAttribute EnergyAttr
    {
        get{return energyAttr;}
        set{energyAttr = value;}
    }
    /// <summary>
    /// Gets or sets the lap attribute.
    /// </summary>
    /// <value>The lap attribute.</value>
    public LapAttribute LapAttr
    {
        get{return lapAttr;}
        set{lapAttr = value;}
    }
    /// <summary>
    /// Gets or sets the move attribute.
    /// </summary>
    /// <value>The move attribute.</value>
    public MovementAttribute MoveAttr
    {
        get{return moveAttr;}
        set{moveAttr = value;}
    }
    /// <summary>
    /// Gets or sets the nitro attribute.
    /// </summary>
    /// <value>The nitro attribute.</value>
    public NitroAttribute NitroAttr
    {
        get{return nitroAttr;}
        set{nitroAttr = value;}
    }
    /// <summary>
    /// Gets or sets the weapon attribute.
    /// </summary>
    /// <value>The weapon attribute.</value>
    public WeaponAttribute WeaponAttr
    {
        get{return weaponAttr;}
        set{weaponAttr = value;}
    }
    #endregion

    #region get engine particle
    /// <summary>
    /// Gets the engine particles.
    /// </summary>
    /// <returns>The engine particles.</returns>
    public EngineParticles getEngineParticles()
    {
        return particles;
    }
    #endregion

    #region get target view
    /// <summary>
    /// Gets the target.
    /// </summary>
    /// <returns>The target.</returns>
    public ITargetView getTarget()
    {
        return target;
    }
    #endregion

    #region get shot effect
    /// <summary>
    /// Gets the shot effect.
    /// </summary>
    /// <returns>The shot effect.</returns>
    public ShotEffect getShotEffect()
    {
        return shot;
    }
    #endregion

    #region set/get direction of track, respawn point and current rotation
    /// <summary>
    /// Sets the track direction.
    /// </summary>
    /// <param name="direction">Direction.</param>
    public void setTrackDirection(Vector3 direction)
    {
        trackDirection = direction;
    }
    /// <summary>
    /// Gets the track direction.
    /// </summary>
    /// <returns>The track direction.</returns>
    public Vector3 getTrackDirection()
    {
        return trackDirection;
    }
    /// <summary>
    /// Sets the respawn point.
    /// </summary>
    /// <param name="point">Point.</param>
    public void setRespawnPoint(Vector3 point){
        respawnPoint = point;
    }
    /// <summary>
    /// Gets the respawn point.
    /// </summary>
    /// <returns>The respawn point.</returns>
    public Vector3 getRespawnPoint(){
        return respawnPoint;
    }
    /// <summary>
    /// Gets the current rotation.
    /// </summary>
    /// <returns>The current rotation.</returns>
    public Vector3 getCurrentRotation()
    {
        return currentRotation;
    }
    /// <summary>
    /// Sets the current rotation.
    /// </summary>
    /// <param name="rotation">Rotation.</param>
    public void setCurrentRotation(Vector3 rotation)
    {
        currentRotation = rotation;
    }
    #endregion

    #region get track rotation
    /// <summary>
    /// Gets the track rotation.
    /// </summary>
    /// <returns>The track rotation.</returns>
    public Quaternion getTrackRotation()
    {
        return trackRotation;
    }
    #endregion

    #region set/get state
    public STATE getState()
    {
        return state;
    }
    public virtual void setState(STATE newState)
    {
        state = newState;
    }
    #endregion

    #region get/set speed
    /// <summary>
    /// Gets the current speed.
    /// </summary>
    /// <returns>The current speed.</returns>
    public float getCurrentSpeed()
    {
        return currentSpeed;
    }
    /// <summary>
    /// Sets the current speed.
    /// </summary>
    /// <param name="speed">Speed.</param>
    public virtual void setCurrentSpeed(float speed)
    {
        currentSpeed = speed;
    }
    #endregion

    #region disable control
    /// <summary>
    /// Turns off the movement attribute's component while disable is true. A missing or destroyed
    /// moveAttr is skipped without error.
    /// </summary>
    public virtual void disableControl(bool disable)
    {
        if (moveAttr) {
            moveAttr.enabled = !disable;
        }
    }
    #endregion

    #region jump point
    /// <summary>
    /// Sets the jump point.
    /// </summary>
    /// <param name="point">Point.</param>
    public void setJumpPoint(Vector3 point)
    {
        jumpPoint = point;
    }
    /// <summary>
    /// Gets the jump point.
    /// </summary>
    /// <returns>The jump point.</returns>
    public Vector3 getJumpPoint()
    {
        return jumpPoint;
    }
    #endregion

    #region load Particles
    /// <summary>
    /// Loads the particles.
    /// </summary>
    protected void loadParticles() {
        // With no prefab assigned, scratchParticle stays null and every later spark request does
        // nothing.
        if (sparksParticle != null) {
            // One shared spark object is created and then moved to each contact point. It is not
            // spawned again for each hit.
            scratchParticle = Instantiate(sparksParticle, Vector3.zero, Quaternion.identity) as GameObject;
            scratchParticle.transform.parent = sparksParent;
            scratchParticleSystem = scratchParticle.GetComponent<ParticleSystem>();
        }
    }
    /// <summary>
    /// Creates the sparkles.
    /// </summary>
    /// <param name="respawnPoint">Respawn point.</param>
    public virtual void createSparkles(Vector3 respawnPoint) {
        // Camera.main must exist when this runs, or this line throws.
        Quaternion camRot = Camera.main.transform.rotation;
        // Turns the camera rotation 180 degrees about Y, so the emitter faces back toward the
        // camera.
        camRot *= Quaternion.Euler(0.0f, 180f, 0.0f);
        SpawnScratchParticle(respawnPoint, camRot);
    }
    /// <summary>
    /// Spawns the scratch particle.
    /// </summary>
    /// <param name="point">Point.</param>
    /// <param name="rotation">Rotation.</param>
    private void SpawnScratchParticle(Vector3 point, Quaternion rotation) {
        if (scratchParticle != null && scratchParticleSystem != null) {
            scratchParticle.transform.position = point;
            scratchParticle.transform.rotation = rotation;
            // Emits a burst of 10 particles into the existing system on every call.
            scratchParticleSystem.Emit(10);
            
            // The sound plays only for ships with a HUD. It is not restarted while it is still
            // playing, so hits that come quickly do not stack the sound.
            if (HUD != null && scratchSound != null && !scratchSound.isPlaying) {
                // The volume is taken from MusicManager at play time, so a change in the settings
                // applies to the next spark sound.
                scratchSound.volume = MusicManager.Instance.SoundVolume; 
                scratchSound.Play();
            }
        }
    }
    #endregion

    #region coroutines
    /// Checks every destroyTimeCheck seconds whether the ship has tipped over or left the respawn area, and empties its energy if so.
    public IEnumerator destroyCoroutine() {
        // The loop runs until one of the checks below clears the flag. After that the ship is
        // never checked again by this coroutine.
        while (checkShipForAutoDestroy) {
            // Waits destroyTimeCheck seconds between checks.
            yield return new WaitForSeconds(destroyTimeCheck);
            float xAxis = transform.rotation.eulerAngles.x;
            // eulerAngles.x is always in [0, 360). A pitch of -20 reads as 340, so with
            // destroyAngle 30 any value from 30 to 330 counts as tipped over, and both nose-up and
            // nose-down stay allowed up to 30 degrees.
            if (xAxis >= destroyAngle && xAxis <= 360f - destroyAngle) {
                // Emptying the energy is the only way this ends the ship. EnergyAttr must be set
                // before this coroutine starts.
                EnergyAttr.setCurrentEnergy(0);
                checkShipForAutoDestroy = false;
            }
            // respawnPoint must be set before the first check. Otherwise the distance is measured
            // from its default of zero.
            if (Vector3.Distance(transform.position, respawnPoint) > destroyDistance) {
                EnergyAttr.setCurrentEnergy(0);
                checkShipForAutoDestroy = false;
            }
        }
    }
    #endregion

    #region vibration attribute
    /// This is a variable of vibration to apply for gamepad.
    protected bool useVibra = false;
    /// <summary>
    /// Gets a value indicating whether this instance is vibration.
    /// </summary>
    public bool UseVibra {
        get{ return useVibra; }
        set{ useVibra = value; }
    } 
    /// <summary>
    /// Vibrate the specified strength and duration in seconds.
    /// </summary>
    /// <param name="strength">Strength.</param>
    /// <param name="duration">Duration in seconds</param>
    public void vibrate(float strength, float duration = 0.2f){
        StartCoroutine(vibrateCoroutine(strength, duration));
    }
    /// The vibrate coroutine.
    private IEnumerator vibrateCoroutine(float strength, float duration){
        // If vibrate calls overlap, the stop at the end of an earlier call also ends a later
        // vibration before its time.
        startVibrate(strength);
        yield return new WaitForSeconds(duration);
        stopVibrate();
    }
    /// <summary>
    /// Start vibrate the specified strength.
    /// </summary>
    /// <param name="strength">Strength.</param>
    public void startVibrate(float strength = 0.3f){
        if (useVibra){
            // Strength is clamped to [0, 1]. Both motors get the same value, so 1.7 becomes full
            // vibration and -0.2 becomes none.
            strength = Mathf.Clamp(strength,0,1);
            XInputDotNetPure.GamePad.SetVibration(playerIndex,strength,strength);
        }
    }
    /// Stop vibrate.
    public void stopVibrate(){
        // Nothing is sent when vibration is off. Turning useVibra off while a vibration is running
        // leaves the motors as they were.
        if (useVibra){
            XInputDotNetPure.GamePad.SetVibration(playerIndex,0,0);
        }
    }
    #endregion

    #region game attribute functions
    /// These will be used from outside to call game functions
    public abstract void moveForward(float vertical);
    /// <summary>
    /// The value passed here is used as the horizontal steering input.
    /// </summary>
    public abstract void turn(float horizontal);
    public abstract void jump(bool start);

    /// <summary>
    /// showShip is passed on unchanged to the subclass's setup.
    /// </summary>
    public abstract void initShip(bool showShip);
    public abstract void destroyShip();
    public abstract void unlockShip();
    #endregion
}
