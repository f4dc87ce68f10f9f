/*
 * Drives a ship's engine visuals from a mode number: a negative mode shuts the exhaust off, 0 is
 * normal exhaust, 1 adds the speed-up trails and 2 fires the nitro particles. initEngineParticles
 * must run first, since it looks up the four named child containers and fills the arrays the other
 * methods index. SetupQuality and the LodManager flags can turn parts off for ships other than the
 * player.
 */
using UnityEngine;
using System.Collections.Generic;

public class EngineParticles : MonoBehaviour {

    public string nitroContainer;
    public string speedUpContainer;
    public string normalContainer;
    public string addonRingContainer;

    private ParticleSystem[] nitroParticle;
    private ParticleEmitter[] normalEmitter;
    private ParticleRenderer[] particleRenderer;
    private TrailRenderer[] speedUpTrail;
    private ParticleSystem addonRing;
    public List<ParticleData> ParticleSetup = new List<ParticleData>(3);

    public ParticleEmitter reducedLowEmitter;

    public void initEngineParticles() {

        nitroParticle = transform.FindChild(nitroContainer).GetComponentsInChildren<ParticleSystem>();
        speedUpTrail = transform.FindChild(speedUpContainer).GetComponentsInChildren<TrailRenderer>();
        normalEmitter = transform.FindChild(normalContainer).GetComponentsInChildren<ParticleEmitter>();
        // Emitters share renderers modulo their count, so there may be fewer renderers than
        // emitters.
        particleRenderer = transform.FindChild(normalContainer).GetComponentsInChildren<ParticleRenderer>();
        addonRing=transform.FindChild(addonRingContainer).GetComponent<ParticleSystem>();
        
        if(LodManager.Instance.Reduce3rdExhaust && reducedLowEmitter) {
            reducedLowEmitter.enabled=false;
        }
    }

    public void SetupQuality() {
        
        bool isPlayer=false;
        // A ship counts as the player when its fourth ancestor is named "Player", so the object
        // needs at least four parents.
        if(gameObject.transform.parent.parent.parent.parent.name=="Player") isPlayer=true;

        if(LodManager.Instance.DisableExhaust && !isPlayer) {
            transform.FindChild(normalContainer).gameObject.SetActiveRecursively(false);
        }
        if(LodManager.Instance.DisableTrails && !isPlayer) {
            transform.FindChild(speedUpContainer).gameObject.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Trails are indexed modulo 2, so three emitters read trails 0, 1, 0; with more than one
    /// emitter, two trails must exist.
    /// </summary>
    public bool SpeedUpTrailsOn() {
        for (int i = 0; i < normalEmitter.Length; i++) {
            if (speedUpTrail[i % 2].enabled) return true;
        }
        return false;
    }

    /// <summary>
    /// A non-negative mode indexes ParticleSetup, which starts empty, so it needs an entry for each
    /// mode used.
    /// </summary>
    public void setEngineParticles(int i) {

        if (i < 0) {
            for (int n = 0; n < normalEmitter.Length; n++) {
                normalEmitter[n].maxSize = 0.0f;
                normalEmitter[n].minSize = 0.0f;
                particleRenderer[n % particleRenderer.Length].lengthScale = 0;
                normalEmitter[n].emit = false;
                speedUpTrail[n % 2].enabled = false;
            }
        } else {
            for (int n = 0; n < normalEmitter.Length; n++) {
                normalEmitter[n].maxSize = ParticleSetup[i].MaxSize;
                normalEmitter[n].minSize = ParticleSetup[i].MinSize;
                particleRenderer[n % particleRenderer.Length].lengthScale = ParticleSetup[i].LengthScale;
                normalEmitter[n].emit = true;
                //for 1 and 2 enable speedUpParticle
                if(i == 1) {
                    if (!LodManager.Instance.DisableTrails) speedUpTrail[n % 2].enabled = true;
                } else if(i == 2) {
                    speedUpTrail[n % 2].enabled = false;
                    // Each emitter plays the nitro particle system at its index modulo their
                    // count.
                    if(!LodManager.Instance.DisableNitroStart && nitroParticle.Length > 0) nitroParticle[n % nitroParticle.Length].Play();
                }
                else {
                    speedUpTrail[n % 2].enabled = false;
                }
            }
        }

    }

    public void playAddonRing() {
        if (addonRing && addonRing.gameObject.active)
            addonRing.Play();
    }
}
