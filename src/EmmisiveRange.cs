using UnityEngine;

public class EmmisiveRange : MonoBehaviour
{
	public Material emmisiveMaterial;
	public float start = 0.0f, stop = 6.0f;
	public float timer = 1.0f;
	private float intensivity = 0.0f;
	private float intensivityTo = 0.0f;

	void Start()
	{
		intensivity = start;
		emmisiveMaterial = renderer.material;
	}

	void Update()
	{
		// Swings between start and stop. With 0 and 6, sin of ±1 gives 6 and 0 gives 0.
		intensivity = 
			Mathf.Abs(Mathf.Sin(Time.time * timer)) * 
				(stop - start) + start;

		emmisiveMaterial.SetFloat("_intensivity", intensivity);
	}
}
