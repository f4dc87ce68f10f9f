/*
 * Plays a frame sequence on the attached GUITexture through a coroutine that shows each sprite for
 * its own time. After the third frame it swaps the child "ICON" texture and restarts that child's
 * Fade. Playback ends after the last frame, on pause or on disable, and stop also rewinds to frame
 * 0.
 */
using UnityEngine;
using System.Collections;

public class Animation2D : MonoBehaviour {
	
	
	[System.Serializable]
	public class AnimationSprite {
		
		
		public Texture2D sprite;
		public float time;
	}
	
	public AnimationSprite[] sprites;
	
	public Texture2D icon;
	private bool playing = false;
	private int currentSprite = 0;
		
	public void start() {

		guiTexture.enabled = true;
		playing = true;
		// Coroutines cannot run on an inactive object, so the texture is hidden instead.
		if (gameObject.active)
			StartCoroutine(drawing());
		else
			guiTexture.enabled=false;
	}
	
	public void stop() {
		pause();
		currentSprite = 0;
	}
	
	public void pause() {
		playing = false;
		guiTexture.enabled = false;
	}
	
	public bool isPlaying() {
		return playing;	
	}
	
	void OnDisable() {
		stop();
	}
	
	private IEnumerator drawing() {
		while(playing) {
			guiTexture.texture = sprites[currentSprite].sprite;
			yield return new WaitForSeconds(sprites[currentSprite].time*Time.timeScale);
			if(currentSprite==2){
				Transform iconTransform=transform.Find("ICON");
				if(iconTransform!=null){
					iconTransform.guiTexture.texture=icon;
					iconTransform.GetComponent<Fade>().reset();
				}
			}
			currentSprite++;
			if(currentSprite >= sprites.Length)
				break;
		}
		stop();
	}
}
