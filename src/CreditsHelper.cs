/*
 * Each click toggles the object's scale between scale2 and scale1, starting with scale2.
 */
using UnityEngine;

public class CreditsHelper : MonoBehaviour {
	public Vector3 scale1;
	public Vector3 scale2;
	private int counter;
	public void onClickReciever(){
		counter++;
		if(counter%2==0)
			transform.localScale=scale1;
		else
			transform.localScale=scale2;
	}
}
