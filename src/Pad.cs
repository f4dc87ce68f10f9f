/*
 * Turns pad and keyboard input axes into steering, braking and acceleration; activation does
 * nothing.
 */
using UnityEngine;

public class Pad : IControl
{
	float sensitivity;

    private float boostedTurningMultiplier = 1.3f;

    public float turning()
    {
        float multiplier = 1;
        // The two axes add up, so both pushed fully reach 2 before clamping.
        float steer = Input.GetAxis("HorizontalPad") + Input.GetAxis("Horizontal");


        // A full airbrake in the same direction as the steering lifts the multiplier and limit to
        // 1.3; steer 1 with airbrake 1 and sensitivity 1 yields 1.3.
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
            // Stores value / 2 + 0.5, so a setting of 0.5 becomes 0.75.
            sensitivity = value / 2 + 0.5f;
        }
    }

    public bool breaking()
    {
        // A raw pad trigger past 0.75 or a full Break axis counts as braking.
        if (Input.GetAxisRaw("BreakPad") > 0.75f || Input.GetAxis("Break") == 1)
		    return true;
		return false;
    }


    public bool accelerating()
    {
        if (Input.GetAxisRaw("AcceleratePad") > 0.75f || Input.GetAxis("Accelerate") == 1)
			return true;
        return false;
    }

    public void activate(bool activate)
    {
              
    }
}
