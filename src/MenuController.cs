/*
 * Activates the menu object whose name matches the given stage and deactivates every other object
 * in menuses.
 */
using UnityEngine;

public class MenuController : MonoBehaviour {
	public GameObject[] menuses;
	private string loadStage;
	// Use this for initialization
	void Start () {
		useGUILayout=false;
	}
	public void setStage(string stage){
		loadStage=stage;
		foreach (GameObject menu in menuses) {
			if(menu.name==loadStage){
				menu.SetActiveRecursively(true);
			}else{
				menu.SetActiveRecursively(false);
			}			
		}
	}
}
