/*
 * While Race has no watermarks and the player is still racing, releasing Pause or Backspace sends
 * OnClick to the quick menu's resume button, with no error if nothing receives it.
 */
using UnityEngine;

public class PauseChecker : MonoBehaviour {

	public QuickMenu quickMenu;
	// Update is called once per frame
	void Update () {

        if (Race.Instance.watermarks == null && !Race.Instance.raceTimer.isPlayerEndedRace)
        {
            if (Input.GetButtonUp("Pause") || Input.GetKeyUp(KeyCode.Backspace))
            {
                quickMenu.resumeButton.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            }
        }
	
	}
}
