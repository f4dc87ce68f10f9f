/*
 * Limits this camera's drawing of layer 10 to 90 units on Low or Medium detail and 120 otherwise;
 * zero entries use the far clip plane.
 */
using UnityEngine;

public class Occlussion : MonoBehaviour {
	void Start () {
		float[] distances = new float[32];
		
		switch(QualityManager.Instance.details){
			case QualityManager.Details.Low:
				distances[10] = 90;
				break;
				
			case QualityManager.Details.Medium:
				distances[10] = 90;
				break;
				
			default:
				distances[10] = 120;
				break;
		}
		
		camera.layerCullDistances = distances;
	}
}
