/*
 * Unity component whose OnEnable and Update methods have empty bodies.
 */
using UnityEngine;

public class HowToPlay : MonoBehaviour
{
    private void OnEnable()
    {
    }

    private void Update()
    {
    }
}
