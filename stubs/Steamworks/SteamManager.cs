// Stand-in for the Steam layer's manager: a platform service, not rebuilt. The game only holds a
// reference to it.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
}
