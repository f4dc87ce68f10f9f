/*
 * Keeps this object shown only when the device model reports iPhone or the platform is Android,
 * deciding one frame after each enable.
 */
using UnityEngine;
using System.Collections;

public class VibraHelper : MonoBehaviour
{

    private void OnEnable()
    {
        StartCoroutine(check());
    }

    private IEnumerator check()
    {
        yield return null;

        if (SystemInfo.deviceModel == "iPhone"
            || Application.platform == RuntimePlatform.Android)
        {
            gameObject.SetActiveRecursively(true);
        }
        else
        {
            gameObject.SetActiveRecursively(false);
        }
    }

}
