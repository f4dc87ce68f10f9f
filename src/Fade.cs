/*
 * Fades the alpha of the attached GUITexture from maxValue down to minValue, or upward when
 * reversed. Each step changes alpha by fadeValue and waits fadeAfterTime times Time.timeScale
 * seconds. reset restarts the fade, and when it ends the texture stays shown only if
 * enableTextureAfterFade is set.
 */
using UnityEngine;
using System.Collections;

public class Fade : MonoBehaviour {
	public float fadeAfterTime;
	public int maxValue=255;
	public int minValue=0;
	public int fadeValue=5;
	public bool reversed;
	public bool enableTextureAfterFade;
	private Color32 color;
	private bool play;
	// Use this for initialization
	void Start () {
		color=guiTexture.color;
	}
	public void reset(){
		play=false;
		if(reversed)
			color.a=(byte)minValue;
		else
			color.a=(byte)maxValue;
		play=true;
		guiTexture.enabled=true;
		// A fade still running starts over.
		StopCoroutine("fade");
		StartCoroutine("fade");
	}
	IEnumerator fade(){
		while (play) {
			guiTexture.color=color;
			yield return new WaitForSeconds(fadeAfterTime*Time.timeScale);
			int destinationValue=color.a;
			if(reversed)
				destinationValue+=fadeValue;
			else
				destinationValue-=fadeValue;
			// Example with max 255, min 0 and step 5: alpha steps through 255, 250, down to 5, and
			// the next step clamps to 0 and ends the loop.
			if(destinationValue>=maxValue){
				destinationValue=maxValue;
				play=false;
				guiTexture.enabled=enableTextureAfterFade;
			}else if(destinationValue<=minValue){
				destinationValue=minValue;
				play=false;
				guiTexture.enabled=enableTextureAfterFade;
			}
			color.a=(byte)destinationValue;
		}
	}
}
