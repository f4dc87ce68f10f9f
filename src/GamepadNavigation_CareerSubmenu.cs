/*
 * Sets the career submenu section type on wake-up and leaves per-frame navigation to the base
 * class.
 */
using UnityEngine;

public class GamepadNavigation_CareerSubmenu : GamepadNavigation
{
    #region Inspector Properties

    #endregion

    

    private void Awake()
    {
        sectionType = Section.CAREER_SUBMENU;
    }

    // Update is called once per frame
    private void Update()
    {
        base.Update();
    }       
}
