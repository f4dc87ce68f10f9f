/*
 * Tags this component as the time trial section in Awake.
 */
using UnityEngine;

public class GamepadNavigation_TimeTrial : GamepadNavigation
{
    private void Awake()
    {
        sectionType = GamepadNavigation.Section.TIME_TRIAL;
    }
}
