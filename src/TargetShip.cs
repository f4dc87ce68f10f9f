/*
 * Drives a ship's target markers from one endless coroutine. For the player ship, it fades the
 * lockedPlayer marker's "_alpha" from maxEmmision (set by showPlayerAimed) down toward
 * minEmmision. For an AI ship, it hides the AI marker when the camera is closer than distance, and
 * shows it otherwise unless the locked marker is active. The show methods branch on isAi, so its
 * value at call time decides which markers they touch.
 */
using UnityEngine;
using System.Collections;

public class TargetShip : MonoBehaviour {
	public GameObject aiTarget;
	public GameObject lockedTarget;
	public GameObject lockedPlayer;
	private bool isAi;
	public float minEmmision;
	public float emmision;
	public float distance=10;
	public float maxEmmision=1;
	public float timeOffset=0.001f;
	public static float decrease=1;
	// Use this for initialization
	void Start () {
		
		StartCoroutine(target());
	}
	public void initTargets(bool show){
		showAi(!show);
		showLocked(!show);	
		showPlayerAimed(!show);	
		emmision=minEmmision;
	}
	IEnumerator target(){
		while (true) {
		if(!isAi){
			if(emmision>=minEmmision){
				lockedPlayer.renderer.material.SetFloat("_alpha",emmision);
				emmision-=decrease*Time.deltaTime;
			}				
		}else{
			if(Vector3.Distance(transform.position,CameraControl.mainCamera.transform.position)<distance){
				aiTarget.SetActiveRecursively(false);
			}else{
				if(!lockedTarget.active)
					aiTarget.SetActiveRecursively(true);
			}
		}
			yield return new WaitForSeconds(timeOffset);
		}
	}

	public void setIsAi(bool ai){
		isAi=ai;			
	}
	public void showAi(bool show){
		if(isAi){
			aiTarget.SetActiveRecursively(show);
			lockedPlayer.SetActiveRecursively(false);
		}else{
			aiTarget.SetActiveRecursively(false);
		}
	}
	public void showLocked(bool show){
		if(isAi){
			lockedTarget.SetActiveRecursively(show);			
		}else{
			lockedTarget.SetActiveRecursively(false);
		}
	}
	public void showPlayerAimed(bool show){
		if(show){
			lockedPlayer.SetActiveRecursively(true);
			emmision=maxEmmision;
		}
	}
}
