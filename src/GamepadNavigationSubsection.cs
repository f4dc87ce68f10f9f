/*
 * Holds the inspector-assigned buttons of one navigable group and tracks which of them has gamepad
 * focus. When focus moves, the old button is un-highlighted and then the new one is highlighted.
 * The highlight uses the first mechanism the focused object supports: a sprite tint, a hoverable
 * component, or the button and tween hover calls. FocusedButton can also be set from outside, and
 * setting it that way changes no highlight.
 */
using System.Collections.Generic;
using UnityEngine;

public class GamepadNavigationSubsection : MonoBehaviour
{
    #region Properties

    [SerializeField]
    private List<GameObject> buttons;

    [SerializeField]
    private bool replaceWithSpecializedButtons;

    private GameObject focusedButton;
    private bool dpadHorizontalBlocked;

    /// <summary>
    /// Gets the buttons.
    /// </summary>
    /// <value>The buttons.</value>
    public List<GameObject> Buttons { get { return buttons; } }

    public bool ReplaceWithSpecializedButtons { get { return replaceWithSpecializedButtons; } }

    public GameObject FocusedButton { get { return focusedButton; } set { focusedButton = value; } }
    #endregion

    /// <summary>
    /// The index must be a valid position in buttons. With exactly one button that already has
    /// focus, nothing is redone, so the highlight is not re-applied.
    /// </summary>
    private void SetActiveButton(int index)
    {
        if (buttons.Count > 0)
        {
            if (buttons.Count > 1 || (buttons.Count == 1 && focusedButton == null))
            {
                // The previous button is un-hovered before focus moves, so only one button stays
                // highlighted.
                if (focusedButton != null)
                {
					OnFocusedButtonHover(false);
                }

                focusedButton = buttons[index];
                
					OnFocusedButtonHover(true);

                Debug.Log("Button focused, index: " + index + ", button focused: " + focusedButton.name);
            }
        }
        else
        {
            Debug.LogError("Buttons are not initialized for " + gameObject.name + " GameObject.");
        }
    }

    /// <summary>
    /// The checks go in order and stop at the first match: UISprite, then
    /// GamepadNavigationHoverable, then both UIButton and UIButtonTween. useGreyColor only changes
    /// the unhovered colour. For example, state false with useGreyColor true tints a sprite grey
    /// instead of white.
    /// </summary>
    public void OnFocusedButtonHover(bool state, bool useGreyColor = false)
    {
        if (focusedButton != null)
        {
            Color normalColor = useGreyColor ? Color.grey : Color.white;

            UISprite sprite = focusedButton.GetComponent<UISprite>();
            if (sprite != null)
            {
                OnHoverUISprite(sprite, state, normalColor);
            }
            else
            {
                GamepadNavigationHoverable hoverable = focusedButton.GetComponent<GamepadNavigationHoverable>();
                if (hoverable != null)
                {
                    hoverable.OnHoverHoverable(state, normalColor);
                }
                else
                {
                    UIButton button = focusedButton.GetComponent<UIButton>();
                    if (button != null)
                    {
                        button.OnHoverPublic(state);
                    }

                    UIButtonTween buttonTween = focusedButton.GetComponent<UIButtonTween>();
                    if (buttonTween != null)
                    {
                        buttonTween.OnHoverPublic(state);
                    }
                }
            }
        }
    }

    private void OnHoverUISprite(UISprite sprite, bool state, Color color)
    {
        if (sprite != null)
        {
            // Hovered sprites are always green, whatever colour is passed.
            sprite.color = state ? Color.green : color;
        }
    }

    private UIButtonTween[] GetButtonTweens(GameObject go)
    {
        return go.GetComponents<UIButtonTween>();
    }
}
