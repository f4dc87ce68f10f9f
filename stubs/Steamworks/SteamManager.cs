// Stand-in for the Steam layer's manager: a platform service, not rebuilt. The game only holds a
// reference to it; it keeps whether it was initialized.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
	public static bool Initialized { get; private set; }
	void Awake() { Initialized = true; }
}
