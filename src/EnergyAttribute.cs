/*
 * Tracks a ship's energy and runs its timed shield, its destruction and its respawn. Damage goes
 * through changeEnergy, which scales it by the difficulty multiplier and ignores every change
 * while the shield is running. setCurrentEnergy clamps the value, updates the low-energy effect,
 * HUD and health bar, and starts the destroying coroutine once energy reaches zero. That coroutine
 * waits for the explosion, retries respawnShip each frame until the spot is clear, then refills
 * energy. A respawn shield lasts shieldRespawnTime, while stop() resets the duration to
 * shieldLengthTime for later starts.
 */
using UnityEngine;
using System.Collections;

public class EnergyAttribute : IAttribute, IDestructable, IDiffSwitchable, IStartable {

    protected float shieldLengthTime = 10.0f;
    public float shieldRespawnTime = 3.0f;

	public float normalMultiplier = 1.0f;
	private float difficultMultiplier = 1.0f;
	public float MK2Multiplier = 0.9f;

	private float timer;
    public int maxEnergy = 100;
    private int currentEnergy;
    private bool destroyed = false;
    private bool respawned = true;
    private Transform myTransform;
    /// <summary>
    /// Duration of the shield now running or next started; respawnShip shortens it to
    /// shieldRespawnTime and stop() restores shieldLengthTime.
    /// </summary>
    private float shieldTime;

    [SerializeField]
    public Transform respawnEffect;
    protected Transform respawnEffectInstance;
    public HitFlash flash;
    public Renderer lowHpEffect;
    public float showHpEffectPercent = 0.25f;
    public bool lowHpEnabled = false;
    public Transform explosionEffect;
    private Transform explosionEffectInstance;
    private bool aimed = false;
    private bool aimedByPlayer = false;
    public Renderer shieldModel;
    public AtlasHealthBar healthBar;

    private void Start() {
        myTransform = transform;
        setCurrentEnergy(maxEnergy);
		if(shieldModel && shieldModel.audio && MusicManager.Instance) {
			MusicManager.Instance.registerAudioSource(shieldModel.audio);
		}
		stop();
    }

    protected bool respawnShip() {
        myTransform.position = ship.getRespawnPoint();
        // Any other ship within a 10-unit sphere swept 1 unit along the track direction blocks the
        // respawn; the caller retries next frame, with the ship already moved to the point.
        RaycastHit[] colliders = Physics.SphereCastAll(ship.getRespawnPoint(), 10.0f, ship.getTrackDirection(), 1.0f);
        foreach (RaycastHit rh in colliders) {
            IShip comp = rh.transform.GetComponent<IShip>();
            if (comp != null && rh.transform != myTransform) return false;
        }
        ship.initShip(true);
        if (respawnEffect != null) {
            respawnEffectInstance = Instantiate(respawnEffect, myTransform.position-myTransform.up*1.0f, myTransform.rotation) as Transform;
			if(respawnEffectInstance.audio && MusicManager.Instance)
				MusicManager.Instance.registerAudioSource(respawnEffectInstance.audio);
        }
        // Set before start() so this shield uses the short respawn time; the final stop() in
        // activating puts the longer default back.
        shieldTime = shieldRespawnTime;
		start();
		return true;
    }

    public void start() {
		timer = Time.timeSinceLevelLoad;
        setRunning(true);
        setEnabled(false);
        activateShield(true);
        StartCoroutine(activating());
    }
    
    public void stop() {
        setRunning(false);
        activateShield(false);
        shieldTime = shieldLengthTime;
    }

    IEnumerator activating() {
		// shieldTime is reread each frame, so the ShieldLengthTime setter also stretches or
		// shortens a shield in progress, and an outside stop() ends the loop early.
		while(isRunning() && (Time.timeSinceLevelLoad - timer) < shieldTime) {
            yield return null;
        }
        stop();
    }

    /// <summary>
    /// With maxEnergy 100 and energy 20, percent is 0.2, under the default 0.25, so the low-energy
    /// effect turns on; at 0 it is off again.
    /// </summary>
    public void setCurrentEnergy(int energy) {
        if (energy > maxEnergy)
            currentEnergy = maxEnergy;
        else if (energy <= 0) {
            currentEnergy = 0;
            destroyed = true;
            StartCoroutine(destroying());
        }
        else
            currentEnergy = energy;
        float percent = Mathf.Clamp((float)currentEnergy / maxEnergy,0.0f,1.0f);
        if (percent < showHpEffectPercent && percent > 0.0f) {
            if (lowHpEffect)
                lowHpEffect.enabled = true;
            lowHpEnabled = true;
        }
        else {
            if (lowHpEffect)
                lowHpEffect.enabled = false;
            lowHpEnabled = false;
        }
		if(ship.HUD != null) {
			ship.HUD.setEnergyPercent(percent);
		}
		
        if (healthBar)
            healthBar.setHealthPercent(percent);
    }

    /// <summary>
    /// The ship is destroyed and the shield stopped before the explosion, the respawn waits for the
    /// explosion object to go, and energy refills only after the respawn effect is gone.
    /// </summary>
    IEnumerator destroying() {
        if (flash)
            flash.reset();
        if (healthBar)
            healthBar.disable();
        ship.destroyShip();       
        stop();
        if (explosionEffect != null && respawned) {
            explosionEffectInstance = Instantiate(explosionEffect, myTransform.position, myTransform.rotation) as Transform;
			if(explosionEffectInstance.audio && MusicManager.Instance)
				MusicManager.Instance.registerAudioSource(explosionEffectInstance.audio);
        }
        while (explosionEffectInstance != null)
            yield return null;

        while (!respawnShip())
            yield return null;

        while (respawnEffectInstance != null)
            yield return null;
        ship.unlockShip();
        if (healthBar)
            healthBar.enable();
        setCurrentEnergy(maxEnergy);
        destroyed = false;
    }

    public int getCurrentEnergy() {
        return currentEnergy;
    }

    /// <summary>
    /// Example: current 30, energy -10 and normalMultiplier 1.5 give RoundToInt(-15) = -15, leaving
    /// 15. Positive values are added unscaled.
    /// </summary>
    public void changeEnergy(int energy, float vibrationStrength, float vibrationDuration = 0, bool ignoreDifficulty = false) {
        bool damaged = false;
        if (energy < 0) damaged = true;
        if (!isRunning()) {
            if (energy < 0) {
                if (!ignoreDifficulty) {
                    energy = Mathf.RoundToInt(energy * normalMultiplier);
                }
                if (flash) {
                    if (!LodManager.Instance.DisableHitFlash || gameObject.name == "Player") flash.hitEffect();
                }
            }    
            if (vibrationStrength > 0 && damaged && ship.HUD != null) {
                // No vibration for a hit that would leave 0 or less; a non-positive duration falls
                // back to 0.2 seconds.
                float energyLeft = getCurrentEnergy() + energy;
                if (energyLeft > 0) {
                    if (vibrationDuration <= 0)
                        ship.vibrate(vibrationStrength, 0.2f);
                    else
                        ship.vibrate(vibrationStrength, vibrationDuration);
                }
            }
            setCurrentEnergy(getCurrentEnergy() + energy);
        }
    }

    public int getMaxEnergy() {
        return maxEnergy;
    }

    public void setMaxEnergy(int energy) {
        maxEnergy = energy;
    }

    public bool isAimed() {
        return aimed;
    }

    public void setAimed(bool aimed) {
        this.aimed = aimed;
        if (ship.MoveAttr)
            if (ship.getTarget() != null)
                ship.getTarget().showTarget(aimed);
    }

    public float ShieldLengthTime {
        get { return shieldLengthTime; }
        set {
            shieldLengthTime = value;
            shieldTime = shieldLengthTime;
        }
    }

    public bool isAimedByPlayer() {
        return aimedByPlayer;
    }


    public void setAimedByPlayer(bool aimed) {
        aimedByPlayer = aimed;
        if (ship.getTarget() != null)
            ship.getTarget().showTarget(aimed);
    }

    public Transform getTransform() {
        return myTransform;
    }

    /// <summary>
    /// Only the renderer is toggled; the game object stays active so its audio source can play or
    /// stop.
    /// </summary>
    public void activateShield(bool activate) {
        if (shieldModel != null) {
            shieldModel.gameObject.active = true;
            shieldModel.renderer.enabled = activate;
			if(activate && shieldModel.audio)
				shieldModel.audio.Play();
			else if(shieldModel.audio)
				shieldModel.audio.Stop();
        }
    }

    public bool Destroyed {
        get { return destroyed; }
    }

    public DestructableType getType() {
        return DestructableType.Ship;
    }

    /// <summary>
    /// Replaces the previous level's factor in the multiplier, so repeated calls do not compound
    /// it; other factors (armour) stay.
    /// </summary>
    public void setDifficultLevel(DifficultLevel diff) {
		// Starting from 1.0 and 1.0, a level factor of 1.5 makes normalMultiplier 1.5; switching
		// to 0.5 then gives 1.5 * 0.5 / 1.5 = 0.5.
		normalMultiplier *= diff.damageMultiplier / difficultMultiplier;
		difficultMultiplier = diff.damageMultiplier;
    }
}
