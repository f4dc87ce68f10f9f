/*
 * Hands this scene's popup dialog and tweener to the persistent MenuModel on wake, replacing the
 * references from earlier scenes.
 */
using UnityEngine;

public class PopupControllerDataHelper : MonoBehaviour
{
	public PopupDialog popup;
	public UITweener gcTween;

	private void Awake() {
		if(MenuModel.Instance) {
			MenuModel.Instance.Popup = popup;
			MenuModel.Instance.GcTween = gcTween;
		}
	}


}
