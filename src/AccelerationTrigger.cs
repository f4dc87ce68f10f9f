using UnityEngine;
using System.Collections;

/// <summary>
/// A speed-up pad. A ship crossing its trigger gets the SpeedUp state, the speed-up engine
/// particles and a faster movement with the field of view FOV for boostTime seconds.
/// </summary>
public class AccelerationTrigger : MonoBehaviour {

	public static float FOV = 80f;
	public float accelerationMultiplier = 2f;
	public float speedMultiplier = 1.3f;
	public float boostTime = 2f;

	private void OnTriggerEnter(Collider other) {
		IShip ship = other.GetComponent<IShip>();
		if(ship == null && other.attachedRigidbody != null) {
			ship = other.attachedRigidbody.GetComponent<IShip>();
		}
		if(ship == null || ship.getState().Equals(IShip.STATE.Jump)) {
			return;
		}
		ship.setState(IShip.STATE.SpeedUp);
		ship.setCurrentMovement(ship.acceleration * accelerationMultiplier, ship.breakAcceleration, FOV, ship.maxSpeed * speedMultiplier);
		if(ship.getEngineParticles()) {
			ship.getEngineParticles().setEngineParticles(1);
		}
		ship.StartCoroutine(boost(ship));
	}

	/// <summary>
	/// Ends the boost if the ship is still sped up and its nitro is not running.
	/// </summary>
	private IEnumerator boost(IShip ship) {
		yield return new WaitForSeconds(boostTime);
		bool nitroRunning = ship.NitroAttr != null && ship.NitroAttr.isRunning();
		if(ship.getState().Equals(IShip.STATE.SpeedUp) && !nitroRunning) {
			ship.setState(IShip.STATE.Normal);
			ship.setNormalMovement();
			if(ship.getEngineParticles()) {
				ship.getEngineParticles().setEngineParticles(0);
			}
		}
	}
}
