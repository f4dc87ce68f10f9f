/*
 * Hides a ship's model, engine particles and damage particles by distance to the main camera,
 * checked every half second against LodManager thresholds. The model and engine particles toggle
 * only when the distance crosses their threshold, and the object named Player is never managed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShipLOD : MonoBehaviour
{
	public Renderer shipModel;
	public Renderer flash;
	public Renderer shield;
	public Renderer damageParticles;
	
	public List<Renderer> engineParticles = new List<Renderer>();
	
	public Transform particles;
	
	private bool modelEnabled = true;
	private bool particlesEnabled = false;
	
	private EnergyAttribute energyAttr;
	
	private void Start ()
	{
		if (gameObject.name == "Player")
		{
			return;
		}
		
		energyAttr = gameObject.GetComponent<EnergyAttribute>();
		
		FindRenderers();
		StartCoroutine(lodManagement());
	}
	
	void FindRenderers()
	{
		// GetComponentsInChildren includes particles itself, so its own renderer is collected too.
		foreach (Transform child in particles.GetComponentsInChildren<Transform>())
		{
			if (child.renderer != null)
			{
				engineParticles.Add(child.renderer);
			}
		}
	}
	
	IEnumerator lodManagement ()
	{
		float distance = 0;
		
		while (true)
		{
			distance = Vector3.Distance(this.gameObject.transform.position, CameraControl.mainCamera.transform.position);
			
			if (modelEnabled)
			{
				if (distance > LodManager.Instance.ShipDistance)
				{
					modelEnabled = false;
					shipModel.enabled = false;
				}
			}
			else
			{
				if (distance < LodManager.Instance.ShipDistance)
				{
					modelEnabled = true;
					shipModel.enabled = true;
				}
			}
			
			if (particlesEnabled)
			{
				if (distance > LodManager.Instance.ParticlesDistance)
				{
					particlesEnabled = false;
					foreach (Renderer r in engineParticles)
					{
						if (r != null)
						{
							r.enabled = false;
						}
					}
				}
			} 
			else 
			{
				if (distance < LodManager.Instance.ParticlesDistance)
				{
					particlesEnabled = true;
					foreach (Renderer r in engineParticles)
					{
						if (r != null)
						{
							r.enabled = true;
						}
					}
				}
			}
			
			// Damage particles show only within particle range while low HP is flagged.
			if (distance < LodManager.Instance.ParticlesDistance && energyAttr.lowHpEnabled)
			{
				damageParticles.enabled = true;
			} 
			else 
			{
				damageParticles.enabled = false;
			}
			
			yield return new WaitForSeconds(0.5f);
		}
	}
}
