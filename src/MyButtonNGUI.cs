/*
 * OnClick sets Clicked. A release reported by OnPress(false), a caller or disabling clears it, and
 * Enable also activates or deactivates the game object.
 */
using UnityEngine;

public class MyButtonNGUI : MonoBehaviour {

	public bool Clicked {
		get {
			return clicked;
		}
		set {
			clicked = value;
		}
	}
	public bool Enable {
		get {
			return enable;
		}
		set {
			enable = value;
			gameObject.active = enable;
			if(!enable)
				Clicked = false;
		}
	}
	
	private bool clicked = false;
	private bool enable = false;
	
	void OnPress(bool isDown){
		if(!isDown)
			clicked = false;
	}
	public void OnClick(){
		clicked = true;
	}
}
