/*
 * Flashes the renderer's material on a hit. hitEffect shows it at alpha 1 and restarts a coroutine
 * that lowers "_alpha" by offset every timePerOffset seconds. When alpha runs out, reset zeroes
 * alpha and hides the renderer, which it also does on every enable.
 */
using UnityEngine;
using System.Collections;

public class HitFlash : MonoBehaviour {
	private Material flash;
	public float offset=0.025f;
	public bool playEffect;
	public float alpha;
	public float timePerOffset=0.01f;
	// Use this for initialization
	
	void Start () {
		flash=renderer.material;
		if(audio!=null && MusicManager.Instance!=null){
			MusicManager.Instance.registerAudioSource(audio);
		}
	}
	void OnEnable(){
		reset();
	}
	public void hitEffect(){
		alpha=1;
		playEffect=true;
		renderer.enabled=true;
		// Coroutines cannot start on an inactive object. A fade still running starts over.
		if(gameObject.active) {
			StopCoroutine("flashEffect");
			StartCoroutine("flashEffect");
		}
	}
	public void reset(){
		if(flash!=null)
			flash.SetFloat("_alpha",0);
		playEffect=false;
		renderer.enabled=false;
	}
	IEnumerator flashEffect(){
		if(playEffect && flash!=null){
			// With offset 0.025, the fade takes about 40 steps.
			while (alpha>0) {
				alpha-=offset;
				flash.SetFloat("_alpha",alpha);	
				yield return new WaitForSeconds(timePerOffset);
			}
			reset();
		}
	}
}
