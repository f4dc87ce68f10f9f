/*
 * Base for popup navigation. Each frame, confirm keys activate the accept object and back keys
 * activate the inherited back object. Accept tries QuitGame first, then MyButtonNGUI, then fires
 * every UIButtonTween. Back tries MyButtonNGUI, then the tweens, and then opens the section for
 * back.
 */
using UnityEngine;

public class GamepadNavigation_Popup : GamepadNavigation 
{
    /// <summary>
    /// Object activated by the confirm keys. If it is null, confirm does nothing.
    /// </summary>
    [SerializeField] private GameObject accept;

    private void Awake()
    {
        sectionType = GamepadNavigation.Section.POPUP;
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        UpdateSelectedButtonClick();
        UpdateBackButtonClick();
    }

    protected override void UpdateSelectedButtonClick()
    {
        // A button on gamepad || Keyboard Return || Keyboard Space
        if (Input.GetKeyUp(KeyCode.Joystick1Button0) || Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.Space))
        {
            if (accept != null)
            {
                PlaySounds(accept);

                QuitGame quit = accept.GetComponent<QuitGame>();
                if (quit != null)
                {
                    quit.OnClick();
                }
                else
                {
                    MyButtonNGUI button = accept.GetComponent<MyButtonNGUI>();
                    if (button != null)
                    {
                        button.OnClick();
                    }
                    else
                    {
                        UIButtonTween[] tweens = GetButtonTweens(accept);
                        foreach (UIButtonTween tween in tweens)
                        {
                            tween.OnClickPublic();
                        }
                    }
                }
            }
        }
    }

    protected override void UpdateBackButtonClick()
    {
        // Pressed gamepad B Button || Pressed backspace key || Pressed Escape key
        if (Input.GetKeyUp(KeyCode.Joystick1Button1) || Input.GetKeyUp(KeyCode.Backspace) || Input.GetKeyUp(KeyCode.Escape))
        {
            BackButtonClick();
        }
    }

    /// <summary>
    /// Back always ends with OpenSection(back), whichever click handler ran. Subclasses call this
    /// after their own blocking.
    /// </summary>
    protected virtual void BackButtonClick()
    {
        if (back != null)
        {
            PlaySounds(back);

            MyButtonNGUI button = back.GetComponent<MyButtonNGUI>();
            if (button != null)
            {
                button.OnClick();
            }
            else
            {
                UIButtonTween[] tweens = GetButtonTweens(back);
                foreach (UIButtonTween tween in tweens)
                {
                    tween.OnClickPublic();
                }
            }

            OpenSection(back);
        }
    }
}
