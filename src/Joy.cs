/*
 * Adapts an on-screen joystick to the control interface. Steering is the stick's horizontal input,
 * braking is any touch in a centre screen rectangle, activation toggles whether the stick can be
 * used, and accelerating is always false.
 */
using UnityEngine;

public class Joy : IControl
{
    private Joystick joystick;

    private Rect touchRect;

    private float boostedTurningMultiplier = 1.3f;

    public Joy(Joystick joystick)
    {
        this.joystick = joystick;

        // The middle half of the width and middle third of the height, taken from the screen size
        // at construction.
        touchRect = new Rect(Screen.width / 4, Screen.height / 3, Screen.width / 2, Screen.height / 3);
    }

    public float turning()
    {
        return joystick.getInput().x;
    }

    public float Sensitivity
    {
        get
        {
            return joystick.sensitivity;
        }
        set
        {
            joystick.sensitivity = value;
            joystick.adjustDefaultRect();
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
        joystick.CanBeUsed = activate;
    }
}
