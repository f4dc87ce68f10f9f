/*
 * Holds two DirectorTool references, one for a start animation and one for an end animation,
 * assigned in the inspector.
 */
using UnityEngine;

public class CameraAnimation : MonoBehaviour {
	public DirectorTool startAnimation;
	public DirectorTool endAnimation;
}
