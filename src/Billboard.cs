/*
 * Turns this object to face the main camera. With useUpdateLookAtMethod set, it turns every frame
 * about its vertical axis only. Otherwise it turns fully, using the camera's up vector, from a
 * coroutine that repeats every timeOffset seconds.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// This script turns the gameObject this is attached to so that it always faces the
/// camera even as the camera moves around.
/// </summary>
public class Billboard : MonoBehaviour
{
    private Camera cameraToLookAt;
    [SerializeField]
    private bool useUpdateLookAtMethod = false;
    public float timeOffset = 0.01f;

    void Awake()
    {
        // The camera is captured once; if it is unset at Awake, LookAtCamera does nothing for the
        // object's lifetime.
        cameraToLookAt = CameraControl.mainCamera;
    }
    
    void Start()
    {
        if (!useUpdateLookAtMethod) StartCoroutine(billboarding());
    }

    void Update()
    {
        if (useUpdateLookAtMethod)
        {
            LookAtCamera(true);
        }
    }

    private IEnumerator billboarding()
    {
        while (true)
        {
            LookAtCamera(false);
            yield return new WaitForSeconds(timeOffset);
        }
    }

    private void LookAtCamera(bool onlyY)
    {
        if (cameraToLookAt != null)
        {
            if (onlyY)
            {
                // The target keeps this object's own height, so the object turns only about its
                // vertical axis and stays upright.
                Vector3 target = new Vector3(cameraToLookAt.transform.position.x, transform.position.y, cameraToLookAt.transform.position.z);
                transform.LookAt(target);
            }
            else
            {
                transform.LookAt(cameraToLookAt.transform.position, cameraToLookAt.transform.up);
            }
        }
    }
}
