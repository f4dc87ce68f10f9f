/*
 * Adds point labels and star sprites to the LapView fields.
 */
using UnityEngine;

public class LapPlayerView : LapView {
	public UILabel points;
	public UILabel totalPoints;
	public UISprite[] stars;
}
