/*
 * Picks a HUD prefab from Resources by exact screen width and height, then creates it hidden under
 * this object. huds[0] is used when no entry matches, so huds must not be empty.
 */
using UnityEngine;

public class HudResolution : MonoBehaviour {
	[System.Serializable]
	public class ResolutionMainView {
		public Vector2 resolution;
		public string hudName;
	}
	
	public ResolutionMainView[] huds;
	
	private MainView currentHUD;
	
	private void Awake() {
		bool hudLoaded = false;
		foreach(ResolutionMainView hud in huds) {
			if(Screen.width == hud.resolution.x) {
				if(Screen.height == hud.resolution.y) {
					currentHUD = (MainView)Instantiate(Resources.Load(hud.hudName, typeof(MainView)));
					if(currentHUD) {
						currentHUD.hide();	
						currentHUD.transform.parent = transform;
						hudLoaded = true;
					}
				}
			}
		}
		
		// This branch also runs when a matching entry's prefab fails to load, because hudLoaded
		// then stays false.
		if(!hudLoaded) {
			currentHUD = (MainView)Instantiate(Resources.Load(huds[0].hudName, typeof(MainView)));
			if(currentHUD) {
				currentHUD.hide();	
				currentHUD.transform.parent = transform;
			}
		}
	}
	
	public MainView getCurrentHUD() {
		return currentHUD;
	}
}
