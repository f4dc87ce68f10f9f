/*
 * Chooses one set of level-of-detail values in Awake and exposes it through read-only properties.
 * At Low quality these are the low distances and the inspector's low flags; at any other quality
 * they are the high distances with every disable flag false. setDetails runs only from Awake, so a
 * later quality change is not picked up. QualityManager.Instance must already exist when this
 * Awake runs.
 */
using UnityEngine;

public class LodManager : MonoBehaviour {
    private static LodManager _instance;

    /// <summary>
    /// Distances come in high and low pairs, and only one value of each pair is copied into the
    /// current fields.
    /// </summary>
    public int shipDistanceHigh = 150;
    public int shipDistanceLow = 100;
    public int particlesDistanceHigh = 100;
    public int particlesDistanceLow = 80;
    public int targetDistanceHigh = 90;
    public int targetDistanceLow = 70;
    /// <summary>
    /// These flags take effect only at Low; above Low the matching properties return false whatever
    /// the inspector holds.
    /// </summary>
    public bool lowDisableExhaust = true;
    public bool lowDisableWeaponEffect = true;
    public bool lowReduce3rdExhaust = true;
    public bool lowDisableNitroStart = true;
    public bool lowDisableTrails = true;
    public bool lowDisableDamageParticles = true;
    public bool lowDisableHitFlash = true;

    /// <summary>
    /// setDetails fills these copies, and the properties below read only them, so editing the
    /// public fields after Awake changes nothing.
    /// </summary>
    private int currentShipDistance;
    private int currentParticlesDistance;
    private int currentTargetDistance;
    private bool currentDisableExhaust;
    private bool currentDisableWeaponEffect;
    private bool currentReduce3rdExhaust;
    private bool currentDisableNitroStart;
    private bool currentDisableTrails;
    private bool currentDisableDamageParticles;
    private bool currentDisableHitFlash;

    public static LodManager Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
        setDetails();
    }

    public bool DisableExhaust
    {
        get { return currentDisableExhaust; }
    }
    public bool DisableHitFlash
    {
        get { return currentDisableHitFlash; }
    }
    public bool DisableDamageParticles
    {
        get { return currentDisableDamageParticles; }
    }
    public bool DisableNitroStart
    {
        get { return currentDisableNitroStart; }
    }
    public bool DisableWeaponEffect
    {
        get { return currentDisableWeaponEffect; }
    }
    public bool DisableTrails
    {
        get { return currentDisableTrails; }
    }
    public bool Reduce3rdExhaust
    {
        get { return currentReduce3rdExhaust; }
    }
    public int ShipDistance
    {
        get { return currentShipDistance; }
    }
    public int ParticlesDistance
    {
        get { return currentParticlesDistance; }
    }
    public int TargetDistance
    {
        get { return currentTargetDistance; }
    }


    private void setDetails()
    {

        // Only Low uses the low set; every other level takes the high branch.
        if (QualityManager.Instance.details == QualityManager.Details.Low){
            currentShipDistance = shipDistanceLow;
            currentTargetDistance = targetDistanceLow;
            currentParticlesDistance = particlesDistanceLow;
            currentDisableExhaust = lowDisableExhaust;
            currentDisableWeaponEffect = lowDisableWeaponEffect;
            currentReduce3rdExhaust = lowReduce3rdExhaust;
            currentDisableNitroStart = lowDisableNitroStart;
            currentDisableTrails = lowDisableTrails;
            currentDisableDamageParticles = lowDisableDamageParticles;
            currentDisableHitFlash = lowDisableHitFlash;
		}else{
			currentShipDistance = shipDistanceHigh;
            currentTargetDistance = targetDistanceHigh;
            currentParticlesDistance = particlesDistanceHigh;
            // No effect is disabled outside Low.
            currentDisableExhaust = false;
            currentDisableWeaponEffect = false;
            currentReduce3rdExhaust = false;
            currentDisableNitroStart = false;
            currentDisableTrails = false;
            currentDisableDamageParticles = false;
            currentDisableHitFlash = false;
		}
    }
}
