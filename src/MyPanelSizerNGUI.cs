using UnityEngine;

public class MyPanelSizerNGUI : MonoBehaviour {
	protected UIPanel panel;
	public Transform sizeElement;
	
	// Use this for initialization
	void Start () {
		panel = GetComponent<UIPanel>();
	}
	
	// Update is called once per frame
	void Update () {
		// Clip width follows the x scale of sizeElement every frame; only the z component is
		// changed.
		Vector4 clip = panel.clipRange;
		clip.z = sizeElement.localScale.x;
		panel.clipRange = clip;
	}
}
