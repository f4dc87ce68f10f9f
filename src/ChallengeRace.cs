/*
 * A race mode whose only action is to apply the menu's current difficulty to every switchable in
 * Race.Instance.diffs.
 */
using UnityEngine;

public class ChallengeRace : RaceType {
	public ChallengeRace() : base() {
	}
	
	public override void init() {
	}

	public override void startRace() {
	}

	public override void endRace() {
	}

	public override void setDifficultLevel() {
		foreach(IDiffSwitchable diff in Race.Instance.diffs) { 
			diff.setDifficultLevel(MenuModel.Instance.difficultModel.getCurrentDifficultLevel());
		}
	}
}
