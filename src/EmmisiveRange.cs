/*
 * Pulses the material's _intensivity value between start and stop each frame, following the
 * absolute sine of time multiplied by timer.
 */
using UnityEngine;

public class EmmisiveRange : MonoBehaviour
{
	public Material emmisiveMaterial;
	public float start = 0.0f, stop = 6.0f;
	public float timer = 1.0f;
	private float intensity = 0.0f;
	private float intensityTo = 0.0f;

	void Start()
	{
		intensity = start;
		emmisiveMaterial = renderer.material;
	}

	void Update()
	{
		intensity = 
			Mathf.Abs(Mathf.Sin(Time.time * timer)) * 
				(stop - start) + start;

		emmisiveMaterial.SetFloat("_intensivity", intensity);
	}
}
