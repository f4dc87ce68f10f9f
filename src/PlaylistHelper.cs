/*
 * Keeps the object's sliced sprite hidden for the first frame after each enable, then shows it
 * again.
 */
using UnityEngine;
using System.Collections;

public class PlaylistHelper : MonoBehaviour {
	private void OnEnable() {
		gameObject.GetComponent<UISlicedSprite>().enabled = false;
		StartCoroutine(show());
	}

	private IEnumerator show() {
		yield return null;
		gameObject.GetComponent<UISlicedSprite>().enabled = true;
	}

}
