using UnityEngine;

public class LevelMenu : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Needs an object named Music with an AudioSource in the scene; Find returns null
		// otherwise.
		MusicManager.Instance.setMusicSource(GameObject.Find("Music").audio);
	}
}
