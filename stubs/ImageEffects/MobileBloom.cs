// Stand-in for the MobileBloom camera image effect: a renderer effect, not rebuilt. Only whether it
// is on matters.
using UnityEngine;

public class MobileBloom : MonoBehaviour
{
}
