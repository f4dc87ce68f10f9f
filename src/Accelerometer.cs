/*
 * Turns device tilt into a steering value in -1..1 and reports braking when a touch lands in a
 * centre screen rectangle; it never reports accelerating and ignores activation.
 */
using UnityEngine;

public class Accelerometer : IControl
{
    private float sensitivity, turn;

    private Rect touchRect;

    public Accelerometer()
    {
        // The rectangle covers the middle half of the width and middle third of the height, fixed
        // at the screen size seen at construction.
        touchRect = new Rect(Screen.width / 4, Screen.height / 3, Screen.width / 2, Screen.height / 3);
    }

    public float turning()
    {
        // Tilt 0.3 times a stored sensitivity of 4 gives 1.2, which is clamped to 1; LandscapeLeft
        // then flips the sign.
        turn = Mathf.Clamp(Input.acceleration.y * sensitivity, -1f, 1f);
        if (Screen.orientation == ScreenOrientation.LandscapeLeft)
            turn *= -1;
        return turn;
    }

    public float Sensitivity
    {
        get
        {
            return sensitivity;
        }
        set
        {
            // Setting 2 stores 4, and the getter returns that doubled value.
            sensitivity = value * 2;
        }
    }

    public bool breaking()
    {
        if (Input.touches.Length > 0)
            foreach (Touch touch in Input.touches)
                if (touchRect.Contains(touch.position))
                    return true;
        return false;
    }

    public bool accelerating()
    {
        return false;
    }

    public void activate(bool activate)
    {

    }
}
