/*
 * Runs a scripted sequence on this object's Animation component. Awake registers each Clip under
 * its uniqueName, either whole or by frame range. It also hides every label and adds bloom when a
 * camera is present. playAnimation moves the display from the main camera to this one and plays
 * the clips in list order, waiting for each to end. showLabelEvent shows one label for its time
 * and plays its audio through MusicManager. startRaceEvent hands the view back to the main camera
 * and starts the race.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DirectorTool : MonoBehaviour {
	
	[System.Serializable]
	public class Clip{
		public AnimationClip animation;
		public int frameStart;
		public int frameStop;
		public bool fullAnim = false;
		public string uniqueName;
		public bool skipable = true;
	}
	
	[System.Serializable]
	public class Label{
		public GUITexture label;
		public float time;
	}
	
	public List<Clip> animations = new List<Clip>();
	
	public List<Label> labels = new List<Label>();
	
	void Awake () {
		useGUILayout = false;
		
		foreach(Clip clip in animations){
			if(clip.fullAnim){
				animation.AddClip(clip.animation, clip.uniqueName);
			}else{
				animation.AddClip(clip.animation, clip.uniqueName, clip.frameStart, clip.frameStop);
			}
		}
		
		foreach(Label label in labels){
			label.label.enabled = false;
		}
		
		if(camera != null){
			gameObject.AddComponent(typeof(MobileBloom));
		}
	}
	
	public void playAnimation(){
		camera.GetComponent<CameraControl>().setupCamera(true); //show
		CameraControl.mainCamera.GetComponent<CameraControl>().setupCamera(false); //hide camera
		StartCoroutine(playAnimationCoroutine());
	}
	
	public void startRaceEvent(){
		CameraControl.mainCamera.GetComponent<CameraControl>().setupCamera(true);
		camera.GetComponent<CameraControl>().setupCamera(false);
		Race.Instance.startRace();
	}
	
	public void parentToPlayer(){
		transform.parent = Race.Instance.Player.shipViewer;
	}
	
	public void resetPosition(){
		transform.parent = null;
	}
	
	public void normalSpeedEvent(){
		Time.timeScale = 1.0F;
		// The physics step follows the time scale, so at scale 1 it is 0.02 seconds.
		Time.fixedDeltaTime = 0.02F * Time.timeScale;
	}
	
	public void showLabelEvent(int index){
		StartCoroutine(showLabelCoroutine(index));
	}
	
	IEnumerator playAnimationCoroutine(){
		foreach(Clip clip in animations){
			animation.Play(clip.uniqueName);
			yield return StartCoroutine(waitForAnimation(clip.skipable));
		}
	}
	
	IEnumerator waitForAnimation(bool skipable){
		// The wait ends when the animation stops or, for a skipable clip, on the frame the left
		// button goes down. Either way, all labels are hidden before the next clip starts.
		while(animation.isPlaying && (!skipable || !Input.GetMouseButtonDown(0))){
			yield return null;
		}
		
		foreach(Label label in labels){
			label.label.enabled = false;
		}
	}
	
	IEnumerator showLabelCoroutine(int index){
		labels[index].label.enabled = true;
		
		if(labels[index].label.audio && MusicManager.Instance){
			MusicManager.Instance.playInterrupted(labels[index].label.audio.clip);
		}
		
		yield return new WaitForSeconds(labels[index].time);
		labels[index].label.enabled = false;
	}
	
	public void free(){
		
		foreach(Label label in labels){
			Destroy(label.label.gameObject);
		}
		
		Destroy(gameObject);
	}
}
