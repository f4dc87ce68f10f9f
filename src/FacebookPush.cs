/*
 * Two popup prompts that hand themselves to PopupDialog as its Executive. FacebookPush counts
 * seconds in a coroutine and saves the count to PlayerPrefs on disable. Once the count reaches
 * pushEverySeconds, it offers the popup each second until confirm calls MenuModel's like method
 * and stops the loop; deny only restarts the count. HowToPlayPush offers its popup on Start, and
 * either answer saves a flag so it is not shown on later starts; confirm also activates the
 * how-to-play object.
 */
using UnityEngine;
using System;
using System.Collections;
[System.Serializable]
public class FacebookPush : MonoBehaviour,IExecution {
	public PopupDialog popup;
	public float pushEverySeconds=60;
	public string text;
	private bool dontShow=false;
	private float savedTime;
	// Use this for initialization
	void Start () {
		dontShow=PlayerPrefs.GetInt("FacebookPush")==1;
		if(!dontShow)
			savedTime=PlayerPrefs.GetFloat("FacebookPushT");
		StartCoroutine(checking());
	}
	void OnDisable(){
		if(!dontShow)
		PlayerPrefs.SetFloat("FacebookPushT",savedTime);
	}
	IEnumerator checking(){
		while (!dontShow) {
			yield return new WaitForSeconds(1);
			savedTime+=1;
			if(savedTime>=pushEverySeconds)
				showPopup();
		}	
	}
	public void showPopup(){
		if(!PopupDialog.isPopup && !dontShow){
			popup.Executive=this;
			popup.text.text=text;
			popup.gameObject.SetActiveRecursively(true);
		}
	}
	public void confirm(){
		if(!dontShow){
			MenuModel.Instance.likeWeldedexOnFacebook();
			dontShow=true;
			savedTime=0;
		}
	}
	public void deny(){
		savedTime=0;
	}
	public PopupDialog Popup {
		get {
			return popup;
		}
		set {
			popup = value;
		}
	}
}
public class HowToPlayPush : MonoBehaviour,IExecution {
	public GameObject howtoplayGO;
	public PopupDialog popup;
	public string text;
	private bool dontShow=false;
	// Use this for initialization
	void Start () {
		dontShow=PlayerPrefs.GetInt("HowToPlayPush")==1;
		showPopup();
	}
	public void showPopup(){
		if(!PopupDialog.isPopup && !dontShow){
			popup.Executive=this;
			popup.text.text=text;
			popup.gameObject.SetActiveRecursively(true);
		}
	}
	public void confirm(){
		dontShow=true;
		PlayerPrefs.SetInt("HowToPlayPush",1);		
		howtoplayGO.SetActiveRecursively(true);
	}
	public void deny(){
		dontShow=true;
		PlayerPrefs.SetInt("HowToPlayPush",1);
	}
	public PopupDialog Popup {
		get {
			return popup;
		}
		set {
			popup = value;
		}
	}
}
