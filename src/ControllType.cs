/*
 * Pairs a control scheme name and side with a sensitivity stored in PlayerPrefs under the name
 * followed by "SENSITIVITY".
 */
using System;
using UnityEngine;


[System.Serializable]
public class ControllType {
	public string name;
	public bool leftSide;
	private float sensitivity;
	public float Sensitivity {
		get {
			sensitivity=PlayerPrefs.GetFloat(this.name+"SENSITIVITY");
			return this.sensitivity;
		}
		set {
			sensitivity = value;
			PlayerPrefs.SetFloat(this.name+"SENSITIVITY",sensitivity);
		}
	}
}
