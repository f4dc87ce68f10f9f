/*
 * Tags itself as the top section and defines an empty Update.
 */
using UnityEngine;

public class GamepadNavigation_Top : GamepadNavigation 
{
    private void Awake()
    {
        sectionType = GamepadNavigation.Section.TOP;
    }

    private void Update()
    {
    }
}
