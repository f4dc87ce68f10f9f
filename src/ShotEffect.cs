using UnityEngine;

/// <summary>
/// The muzzle effect of a ship's gun: the particles under it play while it shoots.
/// </summary>
public class ShotEffect : MonoBehaviour {

	private ParticleSystem[] particles;

	public void initShotEffect() {
		particles = GetComponentsInChildren<ParticleSystem>(true);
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
	}
}
