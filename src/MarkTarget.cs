/*
 * Shows an on-screen mark over a target, and showTarget swaps the mark for the target object and
 * plays a pooled sound on show. While enabled, a coroutine checks the camera distance every
 * timePerOffset seconds. It hides the mark and health bar outside the band from distance to
 * longDistance, which Start takes from LodManager. disable ends that loop and hides both the mark
 * and the target.
 */
using UnityEngine;
using System.Collections;

public class MarkTarget : MonoBehaviour,ITargetView {
	public GameObject target;
	public Renderer mark;
	public float distance=10;
	public float longDistance=100;
	public float timePerOffset=0.01f;
	public Renderer healthBar;
	public int soundIndex=12;
	protected bool disabled;
	// Use this for initialization
	void Start () {
		enable();
		longDistance=LodManager.Instance.TargetDistance;
	}

	#region ITargetView implementation
	public void showTarget (bool show)
	{
		if(!disabled){
			mark.enabled=!show;
			target.SetActiveRecursively(show);
			if(show && MusicManager.Instance!=null){
				MusicManager.Instance.playContinued(MusicManager.Instance.soundPool[soundIndex]);
			}
		}
	}
	public void disable ()
	{
		mark.enabled=false;
		target.SetActiveRecursively(false);
		disabled=true;
	}
	public void enable ()
	{
		mark.enabled=true;		
		target.SetActiveRecursively(false);
		disabled=false;
		StartCoroutine (flashEffect ());
	}
	#endregion
	void OnDestroy(){
		if(target!=null)
			GameObject.Destroy(target);
		if(mark!=null)
			GameObject.Destroy(mark.gameObject);
	}
	IEnumerator flashEffect ()
	{
		float dist=0;
		IShip player=Race.Instance.Player;
		while (!disabled) {
			if(CameraControl.mainCamera!=null)
				dist=Vector3.Distance(transform.position,CameraControl.mainCamera.transform.position);
			// Before a main camera exists, dist stays 0, which is below distance, so both stay
			// hidden.
			if(dist<distance || dist>longDistance){
				mark.enabled=false;
				healthBar.enabled=false;
			}else{
				if(!target.active)
					mark.enabled=true;
				healthBar.enabled=true;
			}
			yield return new WaitForSeconds(timePerOffset);
		}
	}
}
