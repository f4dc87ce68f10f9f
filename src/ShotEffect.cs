using UnityEngine;

/// <summary>
/// The muzzle effect of a ship's gun: the particles and lights under it are on while it shoots.
/// </summary>
public class ShotEffect : MonoBehaviour {

	private ParticleSystem[] particles;
	private Light[] lights;

	public void initShotEffect() {
		particles = GetComponentsInChildren<ParticleSystem>(true);
		lights = GetComponentsInChildren<Light>(true);
		shot(false);
	}

	public void shot(bool shooting) {
		if(particles == null) {
			initShotEffect();
		}
		foreach(ParticleSystem p in particles) {
			if(shooting) {
				p.Play();
			} else {
				p.Stop();
			}
		}
		foreach(Light l in lights) {
			l.enabled = shooting;
		}
	}
}
