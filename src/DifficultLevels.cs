/*
 * Lists difficulty presets (speed multipliers, damage multiplier and barrier hit points) and
 * returns the preset at the selected index.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
[System.Serializable]
public class DifficultLevel{
	public string name;
	public float increaseSpeedMultipier;
	public float decreaseSpeedMultipier;
	public float damageMultiplier=1;
	public int barrierHP=10;
}

[System.Serializable]
public class DifficultModel{
	public List<DifficultLevel> diffLevels =new List<DifficultLevel>();
	protected int  difficultLevelIndex;
	public int DifficultLevelIndex {
		get {
			return difficultLevelIndex;
		}
		set {
			difficultLevelIndex = value;
		}
	}
	public DifficultLevel getCurrentDifficultLevel(){
		// The index must lie inside diffLevels.
		return diffLevels[difficultLevelIndex];
	}
}
