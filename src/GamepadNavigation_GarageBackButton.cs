using UnityEngine;

/// <summary>
/// Declares only a Section enum and no behaviour of its own.
/// </summary>
public class GamepadNavigation_GarageBackButton : MonoBehaviour 
{
    public enum Section
    {
        NONE,
        TOP,
        MAIN,
        SETTINGS,
        CAREER_RACE,
        SINGLE_RACE,
        TIME_TRIAL,
        GARAGE,
        HOW_TO_PLAY,
        CAREER_SUBMENU,
        POPUP
    }

    #region Inspector Properties

    #endregion

    


    // Use this for initialization
    void Start () 
    {
    }

    // Update is called once per frame
    void Update () 
    {
    }
}
