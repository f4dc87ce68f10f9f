using UnityEngine;

/// <summary>
/// Touch-button steering; it expects a HUD object with LEFT_BUTTON and RIGHT_BUTTON children.
/// </summary>
public class ButtonMovementAttribute : MovementAttribute
{
    protected Button bl;
    protected Button br;
    
    void Start()
    {
        GameObject.Find("HUD").transform.Find("LEFT_BUTTON").guiTexture.enabled = true;
        GameObject.Find("HUD").transform.Find("RIGHT_BUTTON").guiTexture.enabled = true;

        bl = GameObject.Find("HUD").transform.Find("LEFT_BUTTON").GetComponent<Button>();
        br = GameObject.Find("HUD").transform.Find("RIGHT_BUTTON").GetComponent<Button>();
    }

    

   
    /// <summary>
    /// The throttle is applied every physics step while the attribute is enabled.
    /// </summary>
    void FixedUpdate()
    {
        if (isEnabled())
        {
            // Sterowanie przyciskami
            ship.moveForward(vertical);
        }
        
    }
    
}
