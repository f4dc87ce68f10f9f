using UnityEngine;

public class WaypointTrigger : MonoBehaviour {
}
