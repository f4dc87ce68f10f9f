/*
 * Drives the results screen after a career race. show slows time and fills the race table from
 * Race.Instance.Queue, and showCupStats later switches to the cup standings built from the sorted
 * profiles. While the player has finished a career race, Update pauses audio and turns any listed
 * button press into a click. The first press clicks continueToCupStandings and every later press
 * clicks continueToMenu. backToMenu undoes the slow motion before it loads the Preloader scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class CareerStats : MonoBehaviour {

	[System.Serializable]
	public class TableView {
		public UILabel profileName;
		public UILabel points;
		public TweenAlpha up;
		public TweenAlpha down;
		public TweenAlpha same;
	}
	
	public UIPanelAlpha alphaPanel;
	public UIPanelAlpha cupAlphaPanel;
	public UILabel points;
	public UILabel totalPoints;
	public LapView[] views;
	public List<TableView> table;
	public UISprite raceBar;
	public UISprite cupBar;
	public UISprite finalBar;
	public GameObject continueToCupStandings;
	public GameObject continueToMenu;
	/// <summary>
	/// Set by the first press after the race, so that every later press goes to the menu button
	/// instead of the cup standings button.
	/// </summary>
	private bool inMenu;
	/// <summary>
	/// At a time scale of 0.025 the fixed step becomes 0.02 × 0.025 = 0.0005 s. Physics therefore
	/// keeps about 50 steps per second of game time, and slowed motion stays smooth.
	/// </summary>
	private void slowMotion(bool slow) {
		if(slow) {
			Time.timeScale = 0.025f;
			Time.fixedDeltaTime = 0.02f * Time.timeScale;
		}
		else {
			Time.timeScale = 1.0f;
			Time.fixedDeltaTime = 0.02f * Time.timeScale;
		}
	}

	private void Update() {
		if(MenuModel.Instance.MenuMode == MenuModel.CAREER_MODE && Race.Instance.raceTimer.isPlayerEndedRace) {
			AudioListener.pause = true;
			bool pressed = Input.GetButtonDown("Fire") || 
				Input.GetButtonDown("Pause") ||
				Input.GetButtonDown("Submit") ||
				Input.GetButtonDown("Cancel") ||
		 	    Input.GetButtonDown("Autopilot") || 
				Input.GetButtonDown("Nitro");
			if(pressed) {
				if(!inMenu) {
					inMenu = true;
					continueToCupStandings.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				}
				else {
					continueToMenu.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

	private void OnDestroy() {
		MusicManager.Instance.ProcessSound(false);
	}

	public void showRaceStats() {
		raceBar.alpha = 1f;
		cupBar.alpha = 0f;
		finalBar.alpha = 0f;
		int index = 0;
		// Rows follow the order of Queue, so views needs at least as many entries as there are
		// racers. Only the row for a ship that has a HUD gets the NGUI colour prefix and updates
		// the money labels.
		foreach(LapAttribute attr in Race.Instance.Queue) {
			if(attr.ShipRef.HUD != null) {
				views[index].shipName.text = "[ebfb93]" + attr.getPlace().ToString() + ". " + attr.ShipRef.name.ToUpper();
				views[index].time.text = "[ebfb93]" + getPoints(attr).ToString() + " PTS";
				points.text = "+ " + attr.ShipRef.PointsAttr.getBonusPoints().ToString() + "$";
				totalPoints.text = "= " + MenuModel.Instance.career.Money.ToString() + "$";
			}
			else {
				views[index].shipName.text = attr.getPlace().ToString() + ". " + attr.ShipRef.name.ToUpper();
				views[index].time.text =  getPoints(attr).ToString() + " PTS";
			}	
			index++;
		}
	}

	public void showCupStats() {
		raceBar.alpha = 0f;
		cupAlphaPanel.alpha = 1f;
		// When RaceIndex equals the race count, every race in the cup has been run, so the final
		// bar is shown in place of the cup bar.
		if(MenuModel.Instance.career.getCurrentCup().RaceIndex == MenuModel.Instance.career.getCurrentCup().races.Count) {
			finalBar.alpha = 1f;
			cupBar.alpha = 0f;
		}
		else {
			cupBar.alpha = 1f;
			finalBar.alpha = 0f;
		}
		
		// checkPlace sorts the shared places list in place. table needs one row for each profile
		// in that list.
		List<ProfileModel> sorted = MenuModel.Instance.profiles.checkPlace();
		for(int i = 0; i < sorted.Count; i++) {
			if(sorted[i].profileName 
				== MenuModel.Instance.profiles.player.profileName) {
				table[i].profileName.text = "[ebfb93]";
				table[i].points.text = "[ebfb93]";
			}
			else {
				table[i].profileName.text = string.Empty;
				table[i].points.text = string.Empty;
			}
			table[i].profileName.text += sorted[i].profileName.ToUpper();
			table[i].points.text += sorted[i].CareerPoints + " PTS";
			// place holds the previous standing, and 0 means there is none yet. Row i is standing
			// i + 1. For example, a profile that was 2nd and is now at i = 2 (3rd) gives 3 > 2, so
			// the down tween plays.
			if(sorted[i].place != 0) {
				if(i + 1 > sorted[i].place) {
					table[i].down.Play(true);
				} else if(i + 1 < sorted[i].place) {
					table[i].up.Play(true);
				} else {
					table[i].same.Play(true);
				}
			}
		}
	}

	public void show() {
		MusicManager.Instance.ProcessSound(true);

		slowMotion(true);
		alphaPanel.alpha = 1f;
		showRaceStats();
	}

	public void backToMenu() {
		// Time.timeScale is global and stays in effect after the scene loads, so it is reset to 1
		// before the load.
		slowMotion(false);
		MusicManager.Instance.ProcessSound(false);
		Resources.UnloadUnusedAssets();
		MenuModel.Instance.LoadMenu = true;
		Application.LoadLevel("Preloader");
	}

	/// <summary>
	/// Places map to points through a fixed table: 3rd place gives 5 PTS, and 5th place or lower
	/// gives 0.
	/// </summary>
	private int getPoints(LapAttribute attr) {
		switch(attr.getPlace()) {
		case 1: return 10;
		case 2: return 7;
		case 3: return 5;
		case 4: return 3;
		default: return 0;
		}
	}
}
