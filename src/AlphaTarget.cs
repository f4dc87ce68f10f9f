/*
 * Flashes a target renderer and fades it out. showTarget makes the renderer visible at full
 * emission, plays the target's audio clip through MusicManager when one exists, and restarts a
 * coroutine that lowers the material's "_alpha" step by step. disable hides the renderer and
 * zeroes emission, and it runs on Start and on every enable.
 */
using UnityEngine;
using System.Collections;

public class AlphaTarget : MonoBehaviour,ITargetView {
	public GameObject target;
	protected Renderer targetRenderer;
	public float minEmmision;
	public float emmision;
	public float maxEmmision=1;
	public float timePerOffset=0.1f;
	/// <summary>
	/// This field is static, so one value sets the fade step for every instance.
	/// </summary>
	public static float decrease=0.1f;
	// Use this for initialization
	void Start () {
		targetRenderer=target.renderer;
		targetRenderer.material.SetFloat("_alpha",minEmmision);
		disable();
	}
	void OnEnable(){
		disable();
	}
	#region ITargetView implementation

	public void showTarget (bool show)
	{
		if(!targetRenderer.enabled)
			targetRenderer.enabled=true;
		// Restarts from full brightness; a fade still running starts over.
		emmision=maxEmmision;
		if(MusicManager.Instance!=null && target.audio!=null && target.audio.clip!=null)
		MusicManager.Instance.playContinued(target.audio.clip);
		StopCoroutine("flashEffect");
		StartCoroutine("flashEffect");
	}
	public void disable ()
	{		
		if(targetRenderer!=null)
			targetRenderer.enabled=false;
		emmision=0;
	}
	public void enable ()
	{
	}
	#endregion
	void OnDestroy(){
		if(target!=null)
			GameObject.Destroy(target);
	}
	IEnumerator flashEffect ()
	{
		while (emmision>=minEmmision) {
			targetRenderer.material.SetFloat("_alpha",emmision);
			emmision-=decrease;
			yield return new WaitForSeconds(timePerOffset);
		}
		disable();
	}
}
