// Stand-in for the MobileBloom camera image effect: a renderer effect, not rebuilt. It holds its
// settings and whether it is on.
using UnityEngine;

public class MobileBloom : MonoBehaviour
{
	public float intensity = 0.5f;
	public Color colorMix = Color.white;
	public float colorMixBlend = 0.25f;
	public float agonyTint;
}
