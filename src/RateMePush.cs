/*
 * Counts play time toward a rating prompt and shows it once the count reaches pushEverySeconds,
 * until the player confirms. The count carries across sessions: it is read on Start and written
 * back on disable.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class RateMePush : MonoBehaviour, IExecution {
	[SerializeField]
	public PopupDialog popup;
	[SerializeField]
	public string text;

	public float pushEverySeconds = 60;

	private bool dontShow;
	private float savedTime;

	private void Start() {
		dontShow = PlayerPrefs.GetInt("RATEMEAPPSTORE") == 1;
		if(!dontShow) {
			savedTime = PlayerPrefs.GetFloat("RateMePushT");
		}
		StartCoroutine(checking());
	}

	private void OnDisable() {
		if(!dontShow) {
			PlayerPrefs.SetFloat("RateMePushT", savedTime);
		}
	}

	private IEnumerator checking() {
		while (!dontShow) {
			yield return new WaitForSeconds(0.1f);
			// Adds 1 per 0.1 s tick, so the default 60 is reached after about 6 s of running; past
			// that, showPopup is retried every tick and does nothing while any popup is open.
			savedTime++;
			if (savedTime >= pushEverySeconds) {
				showPopup ();
			} 
		}
	}

	public void showPopup() {
		if(!PopupDialog.isPopup && !dontShow) {
			popup.Executive = this;
			popup.text.text = text;
			popup.gameObject.SetActiveRecursively(true);
		}

	}



	/// <summary>
	/// Only confirm stops future prompts, for good; deny just restarts the count.
	/// </summary>
	public void confirm() {
		if(!dontShow) {
			dontShow = true;
			savedTime = 0;
			PlayerPrefs.SetInt("RATEMEAPPSTORE", 1);
		}
	}

	public void deny() {
		savedTime = 0;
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
