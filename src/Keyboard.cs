/*
 * Reads the keyboard and pad input axes for steering, braking and acceleration; activation does
 * nothing.
 */
using UnityEngine;

public class Keyboard : IControl
{
	float sensitivity;

    private float boostedTurningMultiplier = 1.3f;

    public float turning()
    {
        float multiplier = 1;
        // Both axes are summed, so full keyboard and pad input together give 2 before the clamp.
        float steer = Input.GetAxis("HorizontalPad") + Input.GetAxis("Horizontal");

		// Holding the airbrake axis fully in the steering direction raises both the multiplier and
		// the clamp limit to 1.3. For example, steer -1 with airbrake -1 and sensitivity 1 gives
		// -1.3.
		if ((steer < 0 && Input.GetAxis("AirbrakeHorizontal") == -1) || (steer > 0 && Input.GetAxis("AirbrakeHorizontal") == 1))
            multiplier = boostedTurningMultiplier;
		return Mathf.Clamp(steer * sensitivity * multiplier, -multiplier, multiplier);
    }

    public float Sensitivity
    {
        get
        {
            return sensitivity;
        }
        set
        {
            // Maps 0 to 0.5 and 1 to 1; the getter returns the mapped value.
            sensitivity = value / 2 + 0.5f;
        }
    }

    public bool breaking()
    {
        if (Input.GetAxis("Break") == 1 || Input.GetAxisRaw("BreakPad") > 0.75f)
		    return true;
		return false;
    }

    public bool accelerating()
    {
        if (Input.GetAxis("Accelerate") == 1 || Input.GetAxisRaw("AcceleratePad") > 0.75f)
            return true;
        return false;
    }

    public void activate(bool activate)
    {
               
    }
}
