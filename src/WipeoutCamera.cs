/*
 * A chase camera that moves the main camera each LateUpdate to an offset behind and above this
 * object and points it at a spot ahead of it. The offset direction and the camera's up vector are
 * each eased toward their targets by a rate times frame time. The up target is the ground normal
 * found by a downward ray cast every frame.
 */
using UnityEngine;
using System.Collections;

public class WipeoutCamera : MonoBehaviour
{
    [System.Serializable]
    public struct FOV{
        public Vector3 relativeLookAt;
        public Vector3 relativePosition;

        public static FOV Lerp(FOV from, FOV to, float time){
            return new FOV(){
                relativeLookAt = Vector3.Lerp(from.relativeLookAt, to.relativeLookAt, time),
                relativePosition = Vector3.Lerp(from.relativePosition, to.relativePosition, time)
            };
        }
    }

    public FOV normalCam;
    public float cameraRotationTime = 5;
    public float cameraRotationToGroundTime = 3;

    private Vector3 cameraUp = Vector3.zero;
    private Vector3 lookAtCam = Vector3.zero;
    private Vector3 direction;
    private Vector3 groundUp;
    private Transform cam;
    public IShip shipScript;

    void Awake(){
        useGUILayout = false;

        // These defaults overwrite any inspector values for normalCam.
        normalCam.relativeLookAt = new Vector3(0, 1, 4);
        normalCam.relativePosition = new Vector3(0, 1.6f, 3.5f);

        direction = (-transform.forward * normalCam.relativePosition.z + transform.up*normalCam.relativePosition.y);
		cameraUp = Vector3.up;
        cam = CameraControl.mainCamera.transform;
        groundUp = cam.up;
		StartCoroutine(followingGround());
    }

	private IEnumerator followingGround(){
		while (true) {
            int layerMask = 1 << 10;
            RaycastHit hit;
            // The ray starts at the look-at point, reaches 50 units and hits only layer 10; on a
            // miss, groundUp keeps its last normal.
            if (Physics.Raycast(transform.TransformPoint(normalCam.relativeLookAt), Vector3.down, out hit, 50.0f, layerMask)) {
                groundUp = hit.normal;
            }
			yield return null;
		}
	}

    private void LateUpdate()
    {
        // The fraction is rate times frame time: 5 * 0.02 is 0.1, so each frame closes a tenth of
        // the remaining gap. Vector3.Lerp clamps fractions above 1.
        direction = 
            Vector3.Lerp(
                direction, 
                -transform.forward * normalCam.relativePosition.z + transform.up * normalCam.relativePosition.y,
                cameraRotationTime * Time.deltaTime);

        cam.position = transform.position + direction;

        cameraUp =
            Vector3.Lerp(
                cameraUp, 
                groundUp, 
                cameraRotationToGroundTime * Time.deltaTime);

        lookAtCam =
            transform.TransformPoint(
                normalCam.relativeLookAt);

        cam.LookAt(
            lookAtCam,
            cameraUp);       
    }
}
