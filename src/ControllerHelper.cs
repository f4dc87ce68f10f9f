/*
 * On enable, deactivates this object tree unless controllerIndex matches the chosen controls
 * index.
 */
using UnityEngine;

public class ControllerHelper : MonoBehaviour {
	public int controllerIndex;
	// Use this for initialization
	void OnEnable() {
		if(MenuModel.Instance.properties.ControlsIndex!=controllerIndex)
			gameObject.SetActiveRecursively(false);
	}
}
