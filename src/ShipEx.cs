/*
 * Ship variant that flies by applied forces rather than steering angles. Update raycasts down from
 * each floating point and stores a per-point lift. FixedUpdate applies those lifts, the impulse
 * torque, the two engine forces and the collision impulse. The engines carry only the
 * wall-avoidance correction from autoCorrectPosition, while moveForward computes the torque and
 * damps the collision force. Collisions cut currentSpeed, lower the hover strength until exit, and
 * cancel steering against the contact. Kinematic mode zeros engines, collision force and speed
 * every frame.
 */
using UnityEngine;

public class ShipEx : IShip
{
	/// <summary>
	/// floatingForces must be at least as long as floatingPoints. Entry i holds the lift for point
	/// i and keeps its last value when that point's ray misses ground.
	/// </summary>
	public Vector3[] floatingPoints;
	public Vector3[] floatingForces;
	public float speedDecreaseMultiplier = 2;
	public float correctionDump = 0.1f;
	public string groundTag = "Ground";
	/// <summary>
	/// Hover strength in use: forceMultiplayer normally, collisionForceMultiplayer during contact,
	/// and jumpForceMultiplier while jumping.
	/// </summary>
	public float currentForceMultiplier;
	public float distance = 2;
	public float forceMultiplayer = 2;
	public float collisionForceMultiplayer = 0.25f;
	public float angleCorrection = 10;
	
	public Vector3 relativeEngine1 = new Vector3(1, -0.5f, 4);
	public Vector3 relativeEngine2 = new Vector3(-1, -0.5f, 4);
	public Vector3 massCenter = new Vector3(0, -0.5f, 0);
	
	/// <summary>
	/// Angular drag saved when a jump starts and restored when it ends.
	/// </summary>
	float tempJumpAngularDrag;
	
	private float engineMultiplier = 10;
	
	Vector3 engine1;
	Vector3 engine2;

	Vector3 collisionForce = Vector3.zero;
	Vector3 reflection;
	
	float horizontal;
	float rotateValue;

	Vector3 torqueVector;

	private void Awake()
	{
		particles = transform.FindChild("Ship/Particles").GetComponent<EngineParticles>();
		if (particles)
		{
			particles.initEngineParticles();
			particles.setEngineParticles(0);
		}

		if (transform.FindChild("Ship/Particles/mashinegun"))
		{
			shot = transform.FindChild("Ship/Particles/mashinegun").GetComponent<ShotEffect>();
			if (shot)
			{
				shot.initShotEffect();
			}
		}

		respawnPoint = transform.position;
		setTrackDirection( transform.forward );

		initShip(true);

		reflection = transform.forward;
		
		rigidbody.centerOfMass = massCenter;
		
		currentForceMultiplier = forceMultiplayer;
		tempJumpAngularDrag = jumpPrecision;
	}

	private void Update()
	{
		if (!rigidbody.isKinematic)
		{
			for (int i=0; i<floatingPoints.Length; i++)
			{
				RaycastHit hit;
				if (Physics.Raycast(transform.TransformPoint(floatingPoints[i]), -transform.up, out hit) && hit.transform.tag == groundTag)
				{
					// Acceleration proportional to the gap from distance. With g 9.81, multiplier
					// 2, distance 2 and a hit at 1.5, the lift is 9.81 upward; a hit beyond 2
					// pulls down.
					floatingForces[i] = transform.up * Physics.gravity.magnitude * (currentForceMultiplier * (distance - hit.distance));
				}
			}
		}
		else 
		{
			collisionForce = engine1 = engine2 = Vector3.zero;
			currentSpeed = 0;
		}
	}
	
	void FixedUpdate()
	{
		for (int i=0; i<floatingPoints.Length; i++)
		{			
			rigidbody.AddForceAtPosition(floatingForces[i], transform.TransformPoint(floatingPoints[i]), ForceMode.Acceleration);
		}

		rigidbody.AddTorque(torqueVector, ForceMode.Impulse);
				
		// Each engine applies half its vector at its own offset, so equal vectors push both sides
		// evenly.
		rigidbody.AddForceAtPosition(engine1 / 2, transform.TransformPoint(relativeEngine1), ForceMode.Acceleration);
		rigidbody.AddForceAtPosition(engine2 / 2, transform.TransformPoint(relativeEngine2), ForceMode.Acceleration);
		
		// Impulse at a fixed point under the nose, applied every step while moveForward decays it.
		rigidbody.AddForceAtPosition(collisionForce, transform.TransformPoint(new Vector3(0,-0.5f,4)), ForceMode.Impulse);
	}

	void OnCollisionEnter(Collision other)
	{
		NitroAttribute nitro = GetComponent<NitroAttribute>();
		if (nitro == null || (nitro != null && !nitro.isRunning()))
		{
			if (getState().Equals(STATE.SpeedUp))
			{
				setState(STATE.Normal);
				if (particles)
				{
					particles.setEngineParticles(0);	
				}
			}
		}

		
		if (other.transform.tag == trackTag)
		{
			// With speedDecreaseMultiplier 2, a track hit halves currentSpeed, and each
			// OnCollisionStay on the track then divides it by 1.01.
			currentSpeed /= speedDecreaseMultiplier;
		}
		
		disablePlayerControl(other.contacts[0].normal);

		// Moves 15% toward the contact normal scaled by mass and impact speed, so repeated hits
		// build up.
		collisionForce = Vector3.Lerp(collisionForce, other.contacts[0].normal * rigidbody.mass * other.relativeVelocity.magnitude, 0.15f);

		currentForceMultiplier = collisionForceMultiplayer;
		
		createSparkles(other.contacts[0].point);
	}

	void OnCollisionStay(Collision other)
	{
		if (other.transform.tag == trackTag)
		{
			currentSpeed /= 1.01f;
			disablePlayerControl(other.contacts[0].normal);
		}

		createSparkles(other.contacts[0].point);
	}

	void OnCollisionExit(Collision other)
	{
		// Restores the hover strength lowered on contact, keeping the jump value during a jump.
		currentForceMultiplier = getState().Equals(STATE.Jump) ? jumpForceMultiplier : forceMultiplayer;
	}
	
	public override void jump(bool start)
	{
		if (start)
		{
			currentForceMultiplier = jumpForceMultiplier;
			tempJumpAngularDrag = rigidbody.angularDrag;
			rigidbody.angularDrag = jumpPrecision;
		}
		else
		{
			currentForceMultiplier = forceMultiplayer;
			rigidbody.angularDrag = tempJumpAngularDrag;
		}
	}

	public override void autoCorrectPosition()
	{
		if (!rigidbody.isKinematic)
		{
			RaycastHit hit;
			float targetRotateValue = 0;
			Vector3 targetReflection = transform.forward;
			if (Physics.Raycast(transform.position, transform.forward, out hit) && hit.transform.tag == trackTag && hit.distance < correctionDistance)
			{
				targetReflection = Vector3.Reflect(transform.forward, hit.normal);
				targetRotateValue = correctionValue * (correctionDistance - hit.distance);
			}

			// A correctionDump of 0.1 eases both values 10% per call, so correction fades in and
			// out gradually.
			rotateValue = Mathf.Lerp(rotateValue, targetRotateValue, correctionDump);
			reflection = Vector3.Lerp(reflection, targetReflection, correctionDump);
			
			
			// The correction is the engine force until the next call, or until kinematic mode clears
			// it.
			engine1 = reflection * rotateValue;
			engine2 = reflection * rotateValue;
		}
	}

	public override void moveForward(float vertical)
	{
		if (!rigidbody.isKinematic)
		{
			// Tilts the right axis about the spin axis by an angle that grows with the squared
			// angular speed. Its cross with world right becomes the impulse torque applied in
			// FixedUpdate.
			Vector3 axis = Quaternion.AngleAxis(rigidbody.angularVelocity.sqrMagnitude * 57.29578f * angleCorrection, rigidbody.angularVelocity) * transform.right;
			
			torqueVector = Vector3.Cross(axis, Vector3.right);
			
			// Moves the collision force halfway to zero on each call.
			collisionForce = Vector3.Slerp(collisionForce, Vector3.zero, 0.5f);
		} 
	}

	public override void turn(float horizontal)
	{
		this.horizontal = horizontal;
		if (!rigidbody.isKinematic)
		{
			
		}
	}
	
	public override void initShip(bool showShip)
	{
		gameObject.SetActiveRecursively(showShip);
		
		setState(STATE.Normal);
		
		if (shot)
		{
			shot.shot(false);
		}
		
		if (particles)
		{
			particles.setEngineParticles(0);
		}
		
		if (audio)
		{
			if (showShip)
			{
				audio.Play();
			}
			else
			{
				audio.Stop();
			}
		}
	}

	public override void destroyShip()
	{
		disableControl(true);
		setState(STATE.Normal);
		
		if (HUD != null)
		{
			HUD.hide();
		}
		
		transform.FindChild("Ship").gameObject.SetActiveRecursively(false);
		
		if (particles)
		{
			particles.gameObject.SetActiveRecursively(false);
		}
		
		// As a trigger, the hull no longer collides. unlockShip restores this and clears speed and
		// engine force.
		collider.isTrigger = true;
	}
	
	public override void unlockShip()
	{
		collider.isTrigger = false;
		
		currentSpeed = 0;
		engine1 = Vector3.zero;
		engine2 = Vector3.zero;
		
		disableControl(false);
		if (HUD != null)
		{
			HUD.show();
		}

	}
	
	protected void disablePlayerControl(Vector3 contact)
	{
		// Cancels steering when its sign is opposite to the local x of the contact normal.
		if ((transform.InverseTransformDirection(contact).x > 0 && horizontal < 0) || 
			(transform.InverseTransformDirection(contact).x < 0 && horizontal > 0))
		{
			horizontal = 0;
		}
	}

	void OnDrawGizmos() 
	{
		foreach (Vector3 point in floatingPoints)
		{
			Gizmos.DrawSphere(transform.TransformPoint(point), 0.05f);
			Gizmos.DrawLine(transform.TransformPoint(point), transform.TransformPoint(point) + -transform.up * 2);
		}
		
		Gizmos.color = Color.red;
		
		Gizmos.DrawLine(transform.TransformPoint(relativeEngine1), transform.TransformPoint(relativeEngine1) + transform.forward * 2);
		Gizmos.DrawLine(transform.TransformPoint(relativeEngine2), transform.TransformPoint(relativeEngine2) + transform.forward * 2);
	}
}
