/*
 * Marks itself as the main section on Awake and passes each frame to the base Update.
 */
using UnityEngine;

public class GamepadNavigation_Main : GamepadNavigation 
{
    private void Awake()
    {
        sectionType = GamepadNavigation.Section.MAIN;
    }

    private void Update()
    {
        base.Update();
    }
}
