/*
 * Drives a hovering racing ship built on a Rigidbody. Hover coroutines raycast down to layer 10
 * every frame and write floatingForce, moveForward turns throttle input into currentSpeed and
 * forwardForce, and FixedUpdate applies both forces. Steering edits the currentRotation Euler
 * angles, which rotate() eases onto shipViewer; the body keeps its rotation frozen and is only
 * tilted toward trackRotation. Awake caches the transform, rigidbody and attribute components,
 * then calls initShip, which resets state, snaps the ship to the track surface and starts the
 * hover chain. destroyShip and unlockShip switch control, HUD, collider and kinematic mode as a
 * pair, and the collision callbacks handle bumps, damage, sparks and animations.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class Ship : IShip
{
	public static float smoothView = 10f;

	public Transform animations;
	public int engineSoundIndex = 11;
	
	protected Transform shipTransform;
	protected Rigidbody shipRigidbody;

	private float maxLeanValue;
	private float baseLeanAngleClamp = 40f;
	/// <summary>
	/// Last non-zero steering input. After release, its sign decides which side the lean decays on.
	/// </summary>
	private float leanValue;
	private float leanTime;
	/// <summary>
	/// Release limit for the lean angle. It grows while steering and shrinks after release, bounded
	/// by baseLeanAngleClamp.
	/// </summary>
	private float currentLeanAngleClamp;
	
	public float allowedTurningAngle = 80f; //max angle between ship direction and forward transform
	
	public float heightOffset;							//height offset until stabilizers change its power
	public float decreaseSpeedOnCollision = 0.01f;		// = 0.01f;  
	public float decreaseEnergyOnCollision = 0.05f;		// = 0.05f;
	public float heightAboveGround = 1.5f;				// = 1.5f
	public float heightForceMultiplier = 5f;			// = 5f;
	public float heightRotationMultiplier = 4;			// = 4;
	
	/// <summary>
	/// Weight of the ship in newtons (mass times gravity magnitude), set in Awake.
	/// </summary>
	protected float staticFloatValue;
	/// <summary>
	/// Hover force written by the hover coroutines and applied every physics step in FixedUpdate.
	/// </summary>
	protected Vector3 floatingForce = new Vector3();
	
	public float pushOnCollisionEnter = 0.5f;
	public float pushOnCollisionStay = 0.5f;
	
	/// <summary>
	/// Guards autoCorrectCoroutine so that only one correction is pending at a time.
	/// </summary>
	private bool correctingPosition;
	/// <summary>
	/// Set by a qualifying OnCollisionEnter and cleared by a non-Ground OnCollisionExit; sparks
	/// spawn only while it is true.
	/// </summary>
	private bool duringSparksCollision;
	
	/// <summary>
	/// Rate at which hudInfo eases the camera field of view toward destinationFOV.
	/// </summary>
	private float fovTime = 2f;
	public float FovTime
	{
		get
		{
			return fovTime;
		}
		set
		{
			fovTime = value;
		}
	}
	
	#region Private
	
	private void Awake()
	{
		useGUILayout = false;
		shipTransform = transform;
		shipRigidbody = rigidbody;
		
		// High drag with frozen rotation means physics only translates the body, and moveForward
		// scales its thrust by this drag.
		shipRigidbody.drag = 5;
		shipRigidbody.freezeRotation = true;

		if (particles)
		{
			particles.initEngineParticles();
			particles.setEngineParticles(0);
		}
		
		staticFloatValue = shipRigidbody.mass * Physics.gravity.magnitude;
		
		if (shot)
		{
			shot.initShotEffect();
		}
		
		// The spawn position becomes the respawn point and the viewer's facing becomes the initial
		// track direction, both set before initShip uses them.
		respawnPoint = shipTransform.position;
		setTrackDirection( shipViewer.forward );

		initShip(true);
		
		loadParticles();
		NitroAttr = GetComponent<NitroAttribute>();
		EnergyAttr = GetComponent<EnergyAttribute>();
		WeaponAttr = GetComponent<WeaponAttribute>();
		LapAttr = GetComponent<LapAttribute>();
		AutoAttr = GetComponent<AutopilotAttribute>();
		PointsAttr = GetComponent<BonusPointsAttribute>();
		AiAttr = GetComponent<AiMovementAttribute>();
		
		// Runs for the object's lifetime, refreshing HUD, FOV and engine sound.
		StartCoroutine( hudInfo() );
	}

	public override void initShip(bool showShip)
	{
		shipViewer.gameObject.SetActiveRecursively(showShip);
		
		setState(STATE.Normal);
		
		if (target != null)
		{	
			target.enable();
		}
		
		if (shot)
		{
			shot.shot(false);
		}
		
		if (particles)
		{
			particles.setEngineParticles(0);
		}
		
		if (shipViewer.audio && MusicManager.Instance)
		{
			if (showShip)
			{
				shipViewer.audio.clip = MusicManager.Instance.soundPool[engineSoundIndex];
				shipViewer.audio.volume = MusicManager.Instance.SoundVolume;
				shipViewer.audio.Play();
			}
			else
			{
				shipViewer.audio.Stop();
			}
		}

		if (animations)
		{
			animations.animation.Play("high_hover");
		}

		RaycastHit hit;
		// Only layer 10 is tested.
		int layerMask = 1 << 10;
		
		// Example: with heightAboveGround 1.5, a hit at 2.0 and heightOffset 0.2, the 0.5 error
		// exceeds the offset, so the ship moves 0.5 down along its up axis. Without a hit,
		// trackRotation keeps its earlier value.
		if (Physics.Raycast(shipTransform.position, Vector3.down, out hit, Mathf.Infinity, layerMask))
		{
			trackRotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
			
			if (Mathf.Abs(heightAboveGround - hit.distance) > heightOffset)
				shipTransform.position = shipTransform.position + (shipTransform.up * (heightAboveGround - hit.distance));
		}
		
		// Snaps the body to the surface tilt before the view is aligned to the track direction.
		shipTransform.rotation = trackRotation;
		
		fixedShipPosition(false, 0);
		setNormalMovement();
		setCurrentSpeed(0);
		
		StartCoroutine(hovering());
		
		checkShipForAutoDestroy = true;
		StartCoroutine(destroyCoroutine());
	}
	
	#endregion

	#region Public

	public float getRotationSpeed()
	{
		return rotation;
	}
	
	public void setRotationSpeed(float speed)
	{
		rotation = speed;
	}
	
	public override void turn(float turn)
	{
		// While jumping, the view steers toward jumpPoint instead of following input. A kinematic
		// (locked or destroyed) ship does not turn.
		if (getState().Equals(IShip.STATE.Jump))
		{
			jump(turn);
		}
		else
		{
			if (!shipRigidbody.isKinematic)
				fixedRotation(turn);
		}
	}
	
	Vector3 forwardForce = Vector3.zero;
	public override void moveForward(float vertical)
	{
		float targetSpeed = vertical;
		float accel = destinationAcceleration;
		
		// Braking applies only when reverse input meets a speed of at least minBreakSpeed outside
		// SpeedUp; the target stays negative and the clamp below stops currentSpeed at zero.
		// Otherwise a negative input is mirrored, so reverse at low speed or during SpeedUp drives
		// toward its magnitude.
		if (vertical < 0 && minBreakSpeed <= shipRigidbody.velocity.magnitude && !state.Equals(STATE.SpeedUp))
		{
			accel = destinationBreakAcceleration;
		}
		else 
		{
			if (vertical < 0)
			{
				targetSpeed *= -1;
			}
		}
		
		// Eases currentSpeed toward the target and keeps it in 0..1. For example, current 0.5,
		// target 1 and deltaTime*accel 0.1 give 0.55.
		currentSpeed = Mathf.Clamp( Mathf.Lerp(currentSpeed, targetSpeed, Time.deltaTime*accel), 0, 1); 
		
		// Multiplying by drag offsets Unity's linear drag, so the steady velocity lands roughly at
		// currentSpeed * destinationMaxSpeed. The force points along shipViewer's forward.
		forwardForce = new Vector3(0, 0, shipRigidbody.drag * getCurrentSpeed() * destinationMaxSpeed);
		forwardForce = shipViewer.TransformDirection(forwardForce);

		// Body tilt follows the track normal found by the hover raycasts.
		shipTransform.rotation = Quaternion.Lerp(shipTransform.rotation, trackRotation, heightRotationMultiplier*Time.deltaTime);
	}

	public override void autoCorrectPosition()
	{
		// Skipped while a correction is pending, since the coroutine waits a frame before clearing
		// the flag.
		if (MenuModel.Instance.properties.AutoCorrectPosition && !shipRigidbody.isKinematic && !debugRace && !correctingPosition)
			StartCoroutine( autoCorrectCoroutine() );
	}

	public override void jump(bool start)
	{
	}

	public override void destroyShip()
	{
		if (AutoAttr)
		{
			AutoAttr.stop();
		}
		
		if(WeaponAttr)
		{
			WeaponAttr.releaseAimed();
			WeaponAttr.enabled = false;
		}
		
		setState(STATE.Normal);
		setNormalMovement();
		setCurrentSpeed(0);
		
		// Velocity is only written while the body is still dynamic.
		if (!shipRigidbody.isKinematic)
		{
			shipRigidbody.velocity = Vector3.zero;
		}

		// Resets the view to face the track direction before control is disabled.
		fixedShipPosition(false, 0);
		
		disableControl(true);

		if (HUD != null)
		{
			vibrate(1f, 0.6f);
			HUD.hide();
		}
		
		shipViewer.FindChild("modificator/animation/Model").gameObject.SetActiveRecursively(false);
		if (particles)
		{
			particles.gameObject.SetActiveRecursively(false);
		}
		if (target != null)
		{
			target.disable();
		}
		// Turning the collider off and kinematic mode on takes the hull out of physics until
		// unlockShip reverses both.
		collider.enabled = false;
		shipRigidbody.isKinematic = true;
	}
	
	public override void unlockShip()
	{
		disableControl(false);
		if (HUD != null)
		{
			HUD.show();
		}
		
		if (WeaponAttr)
		{
			WeaponAttr.enabled = true;
		}
		
		shipRigidbody.isKinematic = false;
		collider.enabled = true;
	}
	
	IEnumerator hudInfo()
	{
		while (true)
		{
			// Speed ratio: velocity 30 over maxSpeed 60 gives 0.5. It is clamped to 0..1 for both
			// the HUD bar and the engine pitch.
			float speedPercentValue = shipRigidbody.velocity.magnitude/maxSpeed;
			if (HUD != null)
			{				
				HUD.setSpeedPercent(Mathf.Clamp(speedPercentValue, 0f, 1f));
				CameraControl.Fov = Mathf.Lerp( CameraControl.Fov, destinationFOV, fovTime*Time.deltaTime);
			}
			
			if (shipViewer.audio && MusicManager.Instance)
			{
				shipViewer.audio.volume = MusicManager.Instance.SoundVolume;
				shipViewer.audio.pitch = Mathf.Clamp(speedPercentValue, 0f, 1f);
			}

			// Updates every 0.05 seconds rather than every frame.
			yield return new WaitForSeconds(0.05f);
		}
	}
	
	IEnumerator hovering()
	{
		int layerMask = 1 << 10;
		
		// First phase of the hover chain. The order is hovering, then jumpHover while in Jump,
		// then jumpLandHover, then hovering again; each phase starts the next when its loop ends.
		while (!state.Equals(STATE.Jump))
		{
			RaycastHit hit;
			if (Physics.Raycast(shipTransform.position, -shipTransform.up, out hit, Mathf.Infinity, layerMask))
			{
				trackRotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
				
				// Spring that is zero at the target height. With heightAboveGround 1.5, a hit at
				// 0.75 gives 1 - 0.25 = 0.75 (push along the normal), and a hit at 3 gives 1 - 4 =
				// -3 (pull back down). At exactly the target height the previous force stays.
				if (hit.distance != heightAboveGround)
					floatingForce = hit.normal * (1 - Mathf.Pow(hit.distance / heightAboveGround, 2)) * shipRigidbody.mass * heightForceMultiplier;
			}
			
			yield return null;
		}
		
		StartCoroutine( jumpHover() );
	}

	IEnumerator jumpHover()
	{
		int layerMask = 1 << 10;
				
		while (state.Equals(STATE.Jump))
		{
			RaycastHit hit;	
			if (Physics.Raycast(shipTransform.position, -shipTransform.up, out hit, Mathf.Infinity, layerMask))
			{
				trackRotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
				
				// Linear rather than squared falloff, scaled by jumpForceMultiplier.
				if (state.Equals(STATE.Jump))
					floatingForce = hit.normal * (1 - hit.distance / heightAboveGround) * shipRigidbody.mass * jumpForceMultiplier;
			}
			
			yield return null;
		}
		
		StartCoroutine(jumpLandHover());
	}
	
	IEnumerator jumpLandHover()
	{
		int layerMask = 1 << 10;
		float prevDistance = 0;
		
		RaycastHit hit;
		// Runs at least once and stops when a new Jump begins or the ship is back below
		// heightAboveGround. Because prevDistance starts at 0, the first hit counts as rising.
		do
		{
			if (Physics.Raycast(shipTransform.position, -shipTransform.up, out hit, Mathf.Infinity, layerMask))
			{
				trackRotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
				
				// While rising (distance growing) the normal hover strength applies; while falling
				// the jump multiplier applies.
				if (hit.distance > prevDistance)
				{
					floatingForce = hit.normal * (1 - hit.distance / heightAboveGround) * shipRigidbody.mass * heightForceMultiplier;
				}
				else
				{
					floatingForce = hit.normal * (1 - hit.distance / heightAboveGround) * shipRigidbody.mass * jumpForceMultiplier;
				}
				
				prevDistance = hit.distance;
			}
			
			yield return null;
		}
		while (!state.Equals(STATE.Jump) && hit.distance >= heightAboveGround);
		
		StartCoroutine(hovering());
	}

	void FixedUpdate()
	{
		// floatingForce already includes mass, while forwardForce is applied as a mass-independent
		// acceleration.
		shipRigidbody.AddForce(floatingForce);		
		shipRigidbody.AddForce(forwardForce, ForceMode.Acceleration);
	}
	
	protected void jump (float horizontal)
	{
		// Horizontal input is unused. Each call blends the rotation toward the jump point by
		// jumpPrecision, then eases it on.
		currentRotation = Quaternion.Lerp(Quaternion.Euler(currentRotation), Quaternion.LookRotation(jumpPoint - shipViewer.position), jumpPrecision).eulerAngles;
		rotate(true);
	}
	
	protected void rotate (bool useLerp, float interpolationFactor=1f)
	{
		if (useLerp)
		{
			// Frame-rate-scaled ease. For example, smoothView 10, factor 1 and deltaTime 0.02 move
			// 20% of the way per call.
			shipViewer.localRotation = Quaternion.Lerp(shipViewer.localRotation, Quaternion.Euler(currentRotation), smoothView*interpolationFactor*Time.deltaTime);
		}
		else
		{
			shipViewer.localRotation = Quaternion.Euler(currentRotation);
		}
	}
	
	protected void fixedShipPosition(bool useLerp, float lerpValue)
	{
		// Without lerp, the view snaps to trackDirection at once and lerpValue is ignored.
		if (!useLerp)
		{
			currentRotation = Quaternion.LookRotation(trackDirection).eulerAngles;
			
			rotate(false);
			return;
		}
		
		// Lerps the Euler angles component-wise and only updates currentRotation; the view changes
		// on the next rotate call.
		currentRotation = Vector3.Lerp (currentRotation, Quaternion.LookRotation(trackDirection).eulerAngles, lerpValue*0.1f*Time.deltaTime);
	}
	
	protected void fixedRotation (float horizontal)
	{
		// Pitch is always zeroed. Yaw accumulates and is wrapped by %, which keeps the sign, so it
		// stays within -360..360.
		currentRotation.x = 0;
		currentRotation.y += rotation * horizontal * Time.deltaTime;
		
		currentRotation.y = currentRotation.y % 360;
		
		float clampSpeed = Mathf.Abs(rotation * Time.deltaTime);
		float smoothValue = 1;
		// Steering leans the ship opposite to the turn, limited to plus or minus
		// baseLeanAngleClamp. Meanwhile the release limit grows by the per-frame turn amount.
		if (horizontal != 0)
		{
			leanValue = horizontal;

			currentRotation.z -= rotation * horizontal * Time.deltaTime;
			currentRotation.z = Mathf.Clamp(currentRotation.z % 360, -baseLeanAngleClamp, baseLeanAngleClamp);
			
            currentLeanAngleClamp = Mathf.Clamp(currentLeanAngleClamp + clampSpeed, -baseLeanAngleClamp, baseLeanAngleClamp);

            if (leanValue <= horizontal) {
                leanTime += Time.deltaTime;
            }
		}
		else
		{
			// After release the view eases more slowly (0.4). The lean is clamped between zero and
			// a shrinking limit on the side given by leanValue's sign, so it decays to zero.
			smoothValue = 0.4f;
			currentRotation.z += rotation * leanValue * Time.deltaTime;
            currentLeanAngleClamp = Mathf.Clamp(currentLeanAngleClamp - clampSpeed, 0, baseLeanAngleClamp);

            if (leanValue > 0) {
                currentRotation.z = Mathf.Clamp(currentRotation.z % 360, 0, currentLeanAngleClamp);
			}
			else if (leanValue < 0) {
                currentRotation.z = Mathf.Clamp(currentRotation.z % 360, -currentLeanAngleClamp, 0);
			}
		}

		// Compares headings with the vertical component matched. At allowedTurningAngle (80) or
		// more away from trackDirection the view snaps back to the track direction, except in
		// debugRace.
		Vector3 horizontalTrackDirection = trackDirection;
		horizontalTrackDirection.y = shipViewer.forward.y;
		if (Vector3.Angle(horizontalTrackDirection, shipViewer.forward) >= allowedTurningAngle && !debugRace)
		{
			fixedShipPosition (false, 0.1f);
		}

		rotate (true, smoothValue);
	}

	private void damageShipOnCollision()
	{
		// Damage is a truncated fraction of max energy: 100 * 0.05 gives 5, while maxEnergy 10
		// gives 0.5, truncated to 0.
		int damage = (int)(EnergyAttr.maxEnergy * decreaseEnergyOnCollision);
		EnergyAttr.changeEnergy(-damage, 0);
		if (EnergyAttr.getCurrentEnergy() <= 0 && EnergyAttr is EnergyAttribute && HUD != null)
		{
			HUD.showTake(3);
		}
	}

	#region Collision

	private void OnCollisionEnter(Collision collision)
	{
		string tag = collision.transform.tag;
		// Any collision ends SpeedUp unless a NitroAttribute exists and is running.
		if (getState().Equals(STATE.SpeedUp))
		{
			if (NitroAttr == null || (NitroAttr != null && !NitroAttr.isRunning()))
			{
				setNormalMovement();
				setState(STATE.Normal);
				if (particles)
				{
					particles.setEngineParticles(0);	
				}
			}
		}
		
		// Ground hits, jumps and debugRace skip bump handling. Track hits turn currentRotation up
		// to pushOnCollisionEnter degrees toward the track direction and cost speed, while hits on
		// objects sharing this ship's tag always deal damage.
		if (tag != "Ground" && !getState().Equals(STATE.Jump) && !debugRace)
		{
			if (tag != this.tag)
			{
				if (tag == ("Track"))
				{
					setCurrentRotation(Quaternion.RotateTowards(Quaternion.Euler(currentRotation), Quaternion.LookRotation(trackDirection), pushOnCollisionEnter).eulerAngles);
					currentSpeed -= decreaseSpeedOnCollision;
					if (moveAttr && moveAttr.enabled)
					{
						damageShipOnCollision();
					}
				}
			}
			else
			{
				damageShipOnCollision();
			}
			
			if (animations)
			{
				// The local x of the first contact picks the side, and the integer part of the
				// speed mod 3 picks the clip. For example, 17.4 gives 17 % 3 = 2, which plays
				// flickering.
				float contactSide = shipViewer.InverseTransformPoint(collision.contacts[0].point).x;
				if (contactSide > 0)
				{
					switch (( int) shipRigidbody.velocity.magnitude % 3)
					{
					case 0:
						animations.animation.Play("left_bounce01");
						break;
					case 1:
						animations.animation.Play("left_bounce02");
						break;
					case 2:
						animations.animation.Play("flickering");
						break;
					}
				}
				else
				{
					switch (( int) shipRigidbody.velocity.magnitude % 3)
					{
					case 0:
						animations.animation.Play("right_bounce01");
						break;
					case 1:
						animations.animation.Play("right_bounce02");
						break;
					case 2:
						animations.animation.Play("flickering");
						break;
					}
				}
			}
			
			duringSparksCollision = true;
		}
	}

	private void OnCollisionStay(Collision collision)
	{
		if (duringSparksCollision)
		{
			if (collision.transform.tag != "Ground" && !getState().Equals(STATE.Jump))
			{
				sparklesAtClosestPoint(collision);
				
				// Here tag is this ship's own tag, so contact with another object of the same tag
				// also vibrates.
				if (collision.transform.tag == ("Track") || collision.transform.tag == tag)
				{
					if (moveAttr && moveAttr.enabled)
					{
						startVibrate (0.3f);
					}
				}
			}
		}
	}

	private void OnCollisionExit(Collision collision)
	{
		if (animations)
		{
			// PlayQueued lets the bounce clip finish before the hover clip chosen by speed mod 3.
			switch (( int) shipRigidbody.velocity.magnitude % 3)
			{
			case 0:
				animations.animation.PlayQueued("high_hover");
				break;
			case 1:
				animations.animation.PlayQueued("low_hover");
				break;
			case 2:
				animations.animation.PlayQueued("low_down");
				break;
			}
		}
		
		// Leaving anything but Ground ends sparks, pauses the scratch sound and stops vibration.
		if (collision.transform.tag != "Ground")
		{
			duringSparksCollision = false;
			if (scratchSound != null && scratchSound.isPlaying)
			{
				scratchSound.Pause();
			}
			
			if (collision.transform.tag == ("Track") || collision.transform.tag == tag)
			{
				if(moveAttr && moveAttr.enabled)
				{
					stopVibrate();
				}
			}
		}
	}

	IEnumerator sparkles(Collision collision)
	{
		// Waits one frame, then spawns sparks at the first contact if still colliding above speed
		// 0.3.
		yield return null;
		if (getCurrentSpeed() > 0.3f && duringSparksCollision)
		{
			createSparkles(collision.contacts[0].point);
		}
	}

	void sparklesAtClosestPoint(Collision collision)
	{
		if (scratchParticlePoints != null && scratchParticlePoints.Length > 0)
		{
			float minDistance =0; 
			// Sparks appear at the preset scratch point nearest the contact rather than at the
			// contact itself.
			Transform closestTransform = scratchParticlePoints.GetClosestObject(collision.contacts[0].point, out minDistance);

			if (getCurrentSpeed() > 0.3f && duringSparksCollision)
			{
				createSparkles(closestTransform.position);
			}
		}
	}

	IEnumerator autoCorrectCoroutine()
	{
		correctingPosition = true;
		yield return null;
		
		RaycastHit hit;
		if (Physics.Raycast(shipViewer.position, shipViewer.forward, out hit, correctionDistance) && hit.transform.tag == "Track")
		{
			Vector3 reflection = Vector3.Reflect(shipViewer.forward, hit.normal);
			
			// Closer walls turn the ship more. With correctionValue 2, correctionDistance 10 and a
			// hit at 4, the ship rotates up to 12 degrees toward the reflected heading.
			float rotateValue = correctionValue * (correctionDistance - hit.distance);
			
			setCurrentRotation(Quaternion.RotateTowards(Quaternion.Euler(currentRotation), Quaternion.LookRotation(reflection), rotateValue).eulerAngles);
		}
		
		correctingPosition = false;
	}

	#endregion

	#endregion
}
