/*
 * Emits one burst from the legacy particle emitter, then after delayTime stops emitting, unparents
 * the object and deactivates it; calling Spawn again first cancels a pending shutdown.
 */
using UnityEngine;
using System.Collections;

public class EmitterSwitcher : MonoBehaviour
{
	public float delayTime = 0.1f;
	
	public void Spawn()
	{
		StopCoroutine("StartEmitter");
		StartCoroutine("StartEmitter");
	}

	private IEnumerator StartEmitter()
	{
		gameObject.particleEmitter.Emit();
		yield return new WaitForSeconds(delayTime);
		if(gameObject.particleEmitter != null)
		{
			gameObject.particleEmitter.emit = false;
			gameObject.transform.parent = null;
			gameObject.SetActiveRecursively(false);
		}
	}
}
