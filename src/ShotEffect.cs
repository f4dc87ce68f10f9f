using UnityEngine;

public class ShotEffect : MonoBehaviour {
	public void initShotEffect() {
	}

	public void shot(bool shooting) {
	}
}
