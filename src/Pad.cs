using UnityEngine;

/// <summary>
/// Gamepad steering. It matches Keyboard but checks pad triggers first.
/// </summary>
public class Pad : IControl
{
	float sensitivity;

    private float boostedTurningMultiplier = 1.3f;

    public float turning()
    {
        float koef = 1;
        float temp = Input.GetAxis("HorizontalPad") + Input.GetAxis("Horizontal");


        // An airbrake in the same direction as the steer allows up to 1.3 turn.
        if ((temp < 0 && Input.GetAxis("AirbrakeHorizontal") == -1) || (temp > 0 && Input.GetAxis("AirbrakeHorizontal") == 1))
            koef = boostedTurningMultiplier;

        return Mathf.Clamp(temp * sensitivity * koef, -koef, koef);
    }

    public float Sensitivity
    {
        get
        {
            return sensitivity;
        }
        set
        {
            // Setting 0..1 becomes 0.5..1. For example, 1 gives 1.0.
            sensitivity = value / 2 + 0.5f;
        }
    }

    public bool breaking()
    {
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
