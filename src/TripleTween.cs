/*
 * Slides this object's local position between fixed left, center and right points: each tween
 * method snaps to its start point, sets the target and lets Update ease toward it.
 */
using UnityEngine;

public class TripleTween : MonoBehaviour
{

    public Vector3 left;
    public Vector3 center;
    public Vector3 right;
    public float deltaTime = 1f;

    public float epsilon = 1f;

    private Vector3 to;

    private bool isTweening;

    void Update()
    {
        if (!isTweening) return;

        // Each frame covers deltaTime times the frame time of the remaining gap, 1/60 at 60 fps
        // with deltaTime 1, and stops within epsilon without snapping; it halts while time scale
        // is 0.
        transform.localPosition = Vector3.Lerp(transform.localPosition, to, deltaTime * Time.deltaTime);
        // Measures the local position against the local target.
        if ((transform.localPosition - to).magnitude <= epsilon)
        {
            isTweening = false;
        }
    }

    public void tweenLeftToCenter()
    {
        transform.localPosition = left;
        to = center;
        isTweening = true;
    }

    public void tweenCenterToLeft()
    {
        transform.localPosition = center;
        to = left;
        isTweening = true;
    }

    public void tweenRightToCenter()
    {
        transform.localPosition = right;
        to = center;
        isTweening = true;
    }

    public void tweenCenterToRight()
    {
        transform.localPosition = center;
        to = right;
        isTweening = true;
    }
}
