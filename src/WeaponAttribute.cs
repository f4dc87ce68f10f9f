/*
 * Handles a ship's gun: it keeps one Weapon as a child, tracks the target in front of the cannon
 * every frame, and fires in a coroutine paced by the weapon's reload time. start() and stop() only
 * raise and lower isShooting. The shooting loop does the firing and ends itself when that flag
 * drops, ammo runs out, the ship jumps or its rigidbody turns kinematic. Running out of ammo
 * disables the attribute and releases the target.
 */
using UnityEngine;
using System.Collections;

public class WeaponAttribute : IAttribute, IStartable {

    public Weapon currentWeapon;
    public float aimingPrecision = 2.5f;
    public float aimingAiMultiplier = 0.5f;
    public float aimingPlayerMultiplier = 2.0f;
    public float aimingDistance = 100;
    protected IDestructable lastAimed = null;
    public Transform cannon;
    private bool addAmmo = false;
    private bool isShooting = false;
    private bool isReload = false;

    void Start() {
        if (currentWeapon != null) {
            setWeapon(currentWeapon);
        }
        StartCoroutine(aiming());
    }
		
	/// <summary>
	/// Disabling lowers isShooting and clears isReload, so any firing loop ends after its current
	/// wait.
	/// </summary>
	public override void setEnabled(bool enable) {
        isEnable = enable;
		if(ship.HUD != null && currentWeapon){
        	currentWeapon.setButtonOnHUD(ship.HUD, isEnable);
		}
		if(!isEnable) {
			isReload = false;
			stop();
		}
    }

    /// <summary>
    /// A missing weapon, or one without ammo, only disables the attribute. A different previous
    /// weapon is destroyed, and the new one is moved to this ship and parented under it.
    /// </summary>
    public void setWeapon(Weapon weapon) {
        if (weapon && weapon.getCurrentAmmoAmount() > 0) {
            stop();
            if (currentWeapon && currentWeapon != weapon) {
                Destroy(currentWeapon.gameObject);
            }
            currentWeapon = weapon;
            currentWeapon.transform.position = this.transform.position;
            currentWeapon.transform.parent = this.transform;

            currentWeapon.Owner = ship;
            // With AddAmmo set, bonus ammo is added and the HUD counter is not updated here.
            if (addAmmo) {
                weapon.addBonusAmmo();
            } else if (ship.HUD != null) {
                ship.HUD.ammoCounter(weapon.getCurrentAmmoAmount());
            }
            setEnabled(true);
        } else
            setEnabled(false);
    }

    IEnumerator aiming() {
        while(true) {
            aimEnemy();
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator shooting() {
        // Checked before each shot, after isReload was cleared at the end of the previous pass.
        while (!rigidbody.isKinematic && !isReload && isShooting && ship.getState() != IShip.STATE.Jump) {
            isReload = true;
            if(currentWeapon != null && !ship.getState().Equals(IShip.STATE.Jump) && currentWeapon.getCurrentAmmoAmount() > 0) {
                currentWeapon.shot(lastAimed);
            }
            if (currentWeapon == null || currentWeapon.getCurrentAmmoAmount() <= 0) {
                setEnabled(false);
                releaseAimed();
            }

            if (currentWeapon != null) {
                yield return new WaitForSeconds(currentWeapon.reloadTime);
            } else {
                yield return new WaitForSeconds(0.1f);
            }

            isReload = false;
        }
        if (currentWeapon)
            currentWeapon.stopShooting();
        else if (ship.getShotEffect())
            ship.getShotEffect().shot(false);
    }

    public void start() {
		// The isShooting guard keeps only one firing coroutine alive. One still waiting out a reload
		// that setEnabled cleared is replaced; one mid-reload goes on and the new one ends at once.
		if(!isShooting && Time.timeScale > 0) {
			isShooting = true;
			if(!isReload)
				StopCoroutine("shooting");
        	// Started by name so that StopCoroutine("shooting") can end it.
        	StartCoroutine("shooting");
		}
    }

    public void stop() {
        isShooting = false;
    }

    public bool isAimed() {
        if (lastAimed != null)
            return true;
        return false;
    }

    public void aimEnemy() {
        IDestructable currentAimed = null;

        if (currentWeapon && currentWeapon.getCurrentAmmoAmount() > 0) {
            RaycastHit hit;
            // Only colliders on layer 4 count as targets.
            int layerMask = 1 << 4;
            // The sphere has radius aimingPrecision and starts that far ahead of the cannon: with
            // 2.5 it starts 2.5 units out and sweeps up to aimingDistance.
            if (Physics.SphereCast(cannon.position + cannon.forward * aimingPrecision, aimingPrecision, cannon.forward, out hit, aimingDistance, layerMask)) {
                // If several components are IDestructable, the last one wins.
                foreach (MonoBehaviour mb in hit.transform.GetComponents<MonoBehaviour>()) {
                    if (mb is IDestructable)
                        currentAimed = mb as IDestructable;

                }
            }
        }

        if (currentAimed != null) {
            if (lastAimed != currentAimed) {
                // The player flag is set only for a ship with a HUD and a weapon, while the plain
                // aimed flag is set for every ship.
                if (ship.HUD != null && currentWeapon != null)
                {
                    currentAimed.setAimedByPlayer(true);
                }
                currentAimed.setAimed(true);
                if (lastAimed != null) {
                    if (ship.HUD != null)
                    {
                        lastAimed.setAimedByPlayer(false);
                    }
                    lastAimed.setAimed(false);
                }
                lastAimed = currentAimed;
            }
        } else {
            if (lastAimed != null) {
                if (ship.MoveAttr)
                {
                    lastAimed.setAimedByPlayer(false);
                }
                lastAimed.setAimed(false);
                lastAimed = null;
            }

        }
    }

    /// <summary>
    /// lastAimed itself is kept; the next aimEnemy call that finds no target clears it.
    /// </summary>
    public void releaseAimed() {
        if (lastAimed != null) {
            lastAimed.setAimed(false);
            lastAimed.setAimedByPlayer(false);
        } }
        public bool AddAmmo {
            get { return addAmmo; }
            set { addAmmo = value; }
        }

}
