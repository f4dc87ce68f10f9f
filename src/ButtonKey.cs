/*
 * Turns a named input button into messages on its own object. Without twoStates it sends OnClick
 * on press. With twoStates it sends OnPress true on press, then OnPress false and OnRelease on
 * release. Input is ignored once the player has ended the race.
 */
using UnityEngine;

public class ButtonKey : MonoBehaviour {
	public string buttonName;
	public bool twoStates=false;
	
	void Update () {
		if(!gameObject.active || Race.Instance.raceTimer.isPlayerEndedRace)
			return;
		if(!twoStates){
			if(Input.GetButtonDown(buttonName))
				gameObject.SendMessage ("OnClick", SendMessageOptions.DontRequireReceiver);
		}else{
			if(Input.GetButtonDown(buttonName)){
				gameObject.SendMessage ("OnPress", true, SendMessageOptions.DontRequireReceiver);
			}
			if(Input.GetButtonUp(buttonName)){
				gameObject.SendMessage ("OnPress", false, SendMessageOptions.DontRequireReceiver);
				gameObject.SendMessage ("OnRelease", true, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
