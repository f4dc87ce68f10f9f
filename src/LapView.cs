/*
 * Holds UI references for a ship's name, time and icon.
 */
using UnityEngine;

public class LapView : MonoBehaviour {
	public UILabel shipName;
	public UILabel time;
	public UISprite icon;
}
