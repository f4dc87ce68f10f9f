/*
 * Shows the scene either through this camera alone or through a side-by-side stereo pair of
 * cameras cloned from cameraPrefab. switchMode destroys any previous eye cameras and stores the
 * mode in the static field. It then builds a new pair or re-enables the host camera, and finally
 * places the pair through updateCamera. setupCamera reruns switchMode with the stored mode, or
 * turns every camera off. The field of view is held in a static value that Update copies to each
 * existing camera every frame.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {
	/// <summary>
	/// switchMode stores its argument here, and updateCamera reads it to decide whether to place the
	/// eye cameras.
	/// </summary>
	public static CameraMode mode;
	public Camera cameraPrefab;
	
	private Camera leftCamera;
	private Camera rightCamera;
	public static Camera mainCamera;
	
	public static AudioSource subAudio1;
	public static AudioSource subAudio2;
	
	public float eyeDistance = 0.5f;
	public float focalDistance = 18.0f;
	
	protected static float fov = 60.0f;
	
	/// <summary>
	/// Only the first instance to wake fills the static main camera and the audio sources of its
	/// first two children, and later instances reuse them.
	/// </summary>
	void Awake() {
		if(!mainCamera){
			mainCamera = Camera.main;
			subAudio1 = mainCamera.transform.GetChild(0).audio;
			subAudio2 = mainCamera.transform.GetChild(1).audio;	
		}
	}
	
	public static float Fov{
		get{return fov;}
		set{fov = value;}
	}
	
	public void switchMode(CameraMode mode){
		CameraControl.mode = mode;
		
		if(leftCamera){
			Destroy(leftCamera.gameObject);
		}
		
		if(rightCamera){
			Destroy(rightCamera.gameObject);
		}
		
		switch (mode)
        {
            case CameraMode.SBS3D_VP:
				// The left eye draws the left half of the screen width (x from 0 to 0.5) and the
				// right eye starts at 0.5, while the host camera is switched off.
				leftCamera = createCamera("Left Camera", new Rect(0, 0, 0.5f, 1.5f));
				leftCamera.enabled = true;
				rightCamera = createCamera("Right Camera", new Rect(0.5f, 0, 0.5f, 1.5f));
				rightCamera.enabled = true;	
				camera.enabled = false;
			break;
			
		    case CameraMode.Default:
            default:
				camera.enabled = true;
                break;
        }

		updateCamera();
	}
	
	Camera createCamera(string cameraName, Rect cameraRect){
		// The clone copies the host camera's projection and clear settings, then is returned
		// disabled so the caller chooses when it draws.
		Camera tmpCamera = (Camera)UnityEngine.Object.Instantiate(cameraPrefab);
		tmpCamera.name = cameraName;
		tmpCamera.transform.parent = transform;
		tmpCamera.enabled = true;
		tmpCamera.rect = cameraRect;
		tmpCamera.fieldOfView = camera.fieldOfView;
		tmpCamera.farClipPlane = camera.farClipPlane;
		tmpCamera.nearClipPlane = camera.nearClipPlane;
		tmpCamera.clearFlags = camera.clearFlags;
		
		tmpCamera.enabled = false;
		
		return tmpCamera;
	}
	
	void Update() {
		
		if(camera){
			camera.fieldOfView = Fov;
		}
		
		if(leftCamera){
			leftCamera.fieldOfView = Fov;
		}
		
		if(rightCamera){
			rightCamera.fieldOfView = Fov;
		}
	}
	
	void updateCamera() {
		// Both eyes aim at one point focalDistance ahead, so with eyeDistance 0.5 and
		// focalDistance 18 they sit at local x -0.5 and +0.5 and converge 18 units forward.
		if(mode != CameraMode.Default){
			Vector3 position = Vector3.zero;
			Vector3 target = transform.position + transform.forward * focalDistance;
			
			position.x = - eyeDistance;
			leftCamera.transform.localPosition = position;
			leftCamera.transform.LookAt(target,transform.up);
			
			position.x = eyeDistance;
			rightCamera.transform.localPosition = position;
			rightCamera.transform.LookAt(target,transform.up);
		}
	}
	
	public void setupCamera(bool show){
		if(show){
			switchMode(mode);
		}
		else{
			camera.enabled = show;
			
			if(leftCamera){
				leftCamera.enabled = show;
			}
			
			if(rightCamera){
				rightCamera.enabled = show;
			}
		}
	}
}
