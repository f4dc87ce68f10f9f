/*
 * Turns named components on the main camera on or off, but only for groups whose minimum detail
 * level the current details value meets. A component named in a passing group is added to the
 * camera the first time it is requested. Awake publishes the instance through the static Instance
 * property, and ExecuteInEditMode makes that happen in the editor too.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class CameraManager : MonoBehaviour {
    
    [System.Serializable]
    public class ProcessGroup
    {
        public string processName;
        public QualityManager.Details minimumDetailValue;
    }

    private static CameraManager _instance;

    public ProcessGroup[] ProcessGroups;
    public QualityManager.Details details = QualityManager.Details.High;

    public void enableProcess(string processName, bool enable)
    {

        foreach (ProcessGroup group in ProcessGroups)
        {
            // The order of QualityManager.Details decides which levels pass.
            if (
                (group.processName == processName) &&
                (details >= group.minimumDetailValue)
            )
            {
                // When details is below the group's minimum, this branch is skipped, so the call
                // neither adds nor disables the component.
                MonoBehaviour component = (MonoBehaviour)Camera.mainCamera.GetComponent(processName);
                if (component == null){
                    component = (MonoBehaviour)Camera.mainCamera.gameObject.AddComponent(processName);
                }
                component.enabled = enable;
            }
        }
    }

    public static CameraManager Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        useGUILayout = false;
        _instance = this;
    }
}
