using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds only a serialized button list and has no focus handling.
/// </summary>
public class GamepadNavigationSubsectionSettings : MonoBehaviour 
{
    #region Properties

    [SerializeField]
    private List<GameObject> buttons;

    /// <summary>
    /// Gets the buttons.
    /// </summary>
    /// <value>The buttons.</value>
    public List<GameObject> Buttons { get { return buttons; } }

    #endregion
}
