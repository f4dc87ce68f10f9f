/*
 * Settings popup navigation with the same row-and-selector scheme as the in-game settings, driven
 * by GamepadNavigationManager instead of a pause event. Each enable hides all selectors and
 * focuses row 0. It also sets the manager's SettingsOpened flag, which Deactivate clears. Rows do
 * not wrap. Confirm targets the first UIButton or UIButtonTween in the row and fires no button
 * messages. Back blocks the manager's buttons, deactivates, and leaves OnDisable to unblock them.
 * While the credits or how-to-play screen is shown, row navigation pauses, and any key on credits
 * sends it an OnClick.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class GamepadNavigation_Settings : GamepadNavigation_Popup 
{
    /// <summary>
    /// Rows in order. Row i is highlighted by selectors[i].
    /// </summary>
    [SerializeField] protected List<GamepadNavigationSubsectionSettings> settingsSubsections;
    [SerializeField] protected List<GameObject> selectors;

    /// <summary>
    /// While this object or the how-to-play screen is active, normal navigation pauses.
    /// </summary>
    [SerializeField] private GameObject creditsScreen;
    [SerializeField] private GameObject howToPlayScreen;

    protected GamepadNavigationSubsectionSettings settingsFocusedSubsection;
    protected UISlider activeSlider;

    protected override void Update()
    {
        if (!GamepadNavigationManager.Instance.ButtonsBlocked)
        {
            // While the how-to-play screen is shown, no input is read here at all.
            if (creditsScreen.activeInHierarchy || howToPlayScreen.activeInHierarchy)
            {
                if (creditsScreen.activeInHierarchy)
                {
                    if (Input.anyKeyDown)
                    {
                        // RequireReceiver makes Unity log an error if nothing on the credits
                        // object handles OnClick.
                        creditsScreen.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
                    }
                }
            }
            else
            {
                UpdateDPAD();
                UpdateSelectedButtonClick();
                UpdateBackButtonClick();
            }
        }
    }

    /// <summary>
    /// Binds hoverable buttons to this settings screen and clears the in-game reference, the
    /// reverse of the in-game controller.
    /// </summary>
    protected override void InitializeHoverableData()
    {
        foreach (GamepadNavigationSubsectionSettings subsection in settingsSubsections)
        {
            foreach (GameObject button in subsection.Buttons)
            {
                NavigationButtonHoverableSettings hoverable = button.GetComponent<NavigationButtonHoverableSettings>();

                if (hoverable != null)
                {
                    hoverable.SettingsSectionReference = this;
                    hoverable.IngameSettingsSectionReference = null;
                    hoverable.SettingsSubsectionReference = subsection;
                }
            }
        }
    }

    protected override void UpdateBackButtonClick()
    {
        // Pressed gamepad start || Pressed gamepad B Button || Pressed backspace key || Pressed O Button
        if (Input.GetButtonUp("Pause") || Input.GetKeyUp(KeyCode.Joystick1Button1) || Input.GetKeyUp(KeyCode.Backspace) || Input.GetKeyUp(KeyCode.O))
        {
            BackButtonClick();
        }

    }

    protected override void UpdateSelectedButtonClick()
    {
        // A button on gamepad || Keyboard Return || Keyboard Space
        if (Input.GetKeyUp(KeyCode.Joystick1Button0) || Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.Space))
        {
            GameObject forcedButton = GetButton<UIButton, UIButtonTween>();

            PerformClickOnSelectedButton(forcedButton);
        }
    }

    /// <summary>
    /// Unlike the in-game version, it fires no UIButtonMessage components.
    /// </summary>
    protected override void PerformClickOnSelectedButton(GameObject forcedButton = null)
    {
        if (settingsFocusedSubsection != null)
        {
            GameObject focusedButton = forcedButton;
            if (focusedButton != null)
            {
                PlaySounds(focusedButton);

                UIButtonTween[] buttonTweens = GetButtonTweens(focusedButton);
                foreach (UIButtonTween buttonTween in buttonTweens)
                {
                    if (buttonTween.enabled)
                    {
                        buttonTween.OnClickPublic();
                    }
                }

                UICheckbox checkbox = GetUICheckbox(focusedButton);
                if (checkbox != null)
                {
                    GamepadNavigationParams param = checkbox.GetComponent<GamepadNavigationParams>();
                    if (param == null || (param.ChildReferenceObject != null
                                                && !param.ChildReferenceObject.activeInHierarchy 
                                                && param.GarageBackType == GamepadNavigationParams.GarageBackButton.NONE))
                    {
                        checkbox.OnClickPublic();
                    }
                }
            }
        }
    }

    #region DPAD

    /// <summary>
    /// There is no wrap. Up on row 0 gives -1 and is ignored. With no focus, up starts at the last
    /// row.
    /// </summary>
    protected override void SetPreviousActiveSubsection()
    {
        if (settingsFocusedSubsection != null)
        {
            int nextIndex = settingsSubsections.IndexOf(settingsFocusedSubsection) - 1;

            if (nextIndex >= 0)
            {
                SetActiveSubsection(nextIndex);
            }
        }
        else
        {
            SetActiveSubsection(settingsSubsections.Count - 1);
        }
    }

    /// <summary>
    /// Down on the last row is ignored. With no focus, down starts at row 0.
    /// </summary>
    protected override void SetNextActiveSubsection()
    {
        if (settingsFocusedSubsection != null)
        {
            int nextIndex = settingsSubsections.IndexOf(settingsFocusedSubsection) + 1;

            if (nextIndex <= settingsSubsections.Count - 1)
            {
                SetActiveSubsection(nextIndex);
            }
        }
        else
        {
            SetActiveSubsection(0);
        }
    }

    protected override void SetActiveSubsection(int index)
    {
        if (settingsSubsections.Count > 0)
        {
            // With one row, this applies only when nothing has focus yet, so repeat presses do
            // nothing.
            if (settingsSubsections.Count > 1 || (settingsSubsections.Count == 1 && settingsFocusedSubsection == null))
            {
                if (settingsFocusedSubsection != null)
                {
                    // The old selector is hidden before reassigning, since its index comes from
                    // the current focus.
                    OnFocusedButtonHoverLost();
                }

                settingsFocusedSubsection = settingsSubsections[index];

                activeSlider = GetSliderComponent();

                OnFocusedButtonHover(true, index);
            }
        }
        else
        {
            Debug.LogError("Settings subsections are not initialized for " + gameObject.name + " GameObject.");
        }
    }

    /// <summary>
    /// Called on mouse hover. A row missing from the list gets index -1, so focus changes without a
    /// highlight.
    /// </summary>
    public void SetMouseHoveredActiveSubsection(GamepadNavigationSubsectionSettings subsectionRef)
    {
        OnFocusedButtonHoverLost();

        settingsFocusedSubsection = subsectionRef;

        activeSlider = GetSliderComponent();

        int index = settingsSubsections.IndexOf(settingsFocusedSubsection);
        OnFocusedButtonHover(true, index);
    }

    /// <summary>
    /// Left steps the slider down by 0.05 while it is above 0. For example, 0.1 becomes 0.05.
    /// </summary>
    protected override void SetPreviousActiveButton()
    {
        if (activeSlider != null)
        {
            if (activeSlider.sliderValue > 0f)
            {
                activeSlider.sliderValue -= 0.05f;
            }
        }
    }

    /// <summary>
    /// Right steps the slider up by 0.05 while it is below 1.
    /// </summary>
    protected override void SetNextActiveButton()
    {
        if (activeSlider != null)
        {
            if (activeSlider.sliderValue < 1f)
            {
                activeSlider.sliderValue += 0.05f;
            }
        }
    }
    #endregion

    /// <summary>
    /// Scans the row from the end, so it returns the last slider in the row. It returns null if
    /// there is none.
    /// </summary>
    private UISlider GetSliderComponent()
    {
        UISlider uiSlider = null;
        if (settingsFocusedSubsection != null && settingsFocusedSubsection.Buttons != null && settingsFocusedSubsection.Buttons.Count > 0)
        {
            int index = settingsFocusedSubsection.Buttons.Count - 1;
            for (int i = index; i >= 0; i--)
            {
                uiSlider = settingsFocusedSubsection.Buttons[i].GetComponent<UISlider>();
                if (uiSlider != null)
                {
                    break;
                }
            }
        }
        return uiSlider;
    }

    /// <summary>
    /// Returns the first button in row order that has component T or K, or null.
    /// </summary>
    private GameObject GetButton<T, K>()
        where T : Component where K : Component
    {
        GameObject forcedButton = null;
        if (settingsFocusedSubsection != null && settingsFocusedSubsection.Buttons != null && settingsFocusedSubsection.Buttons.Count > 0)
        {
            forcedButton = settingsFocusedSubsection.Buttons.FirstOrDefault(b => b.GetComponent<T>() != null || b.GetComponent<K>() != null);
        }

        return forcedButton;
    }

    /// <summary>
    /// Runs on every enable. All selectors are hidden first, so only row 0's highlight is left
    /// after Activate.
    /// </summary>
    private void OnEnable()
    {
        DisableAllSelectors();

        Activate();
    }

    public override void Activate()
    {
        GamepadNavigationManager.Instance.SettingsOpened = true;
        SetActiveSubsection(0);
    }

    private void DisableAllSelectors()
    {
        foreach (GameObject selector in selectors)
        {
            selector.SetActive(false);
        }
    }

    /// <summary>
    /// Hides only the focused row's selector before clearing focus. Other selectors are left as
    /// they are.
    /// </summary>
    public override void Deactivate()
    {
        OnFocusedButtonHoverLost();
        settingsFocusedSubsection = null;
        GamepadNavigationManager.Instance.SettingsOpened = false;
    }

    public override void OnFocusedButtonHoverLost()
    {
        if (settingsFocusedSubsection != null)
        {
            int index = settingsSubsections.IndexOf(settingsFocusedSubsection);
            OnFocusedButtonHover(false, index);
        }
    }

    /// <summary>
    /// Unlike the in-game version, there is no blocked-flag check, so changes always apply within
    /// range.
    /// </summary>
    private void OnFocusedButtonHover(bool state, int index)
    {
        if (selectors != null && index >= 0 && index <= selectors.Count - 1)
        {
            selectors[index].SetActive(state);
        }
    }

    protected override void BackButtonClick()
    {
        // Buttons are blocked before the back action and stay blocked until OnDisable clears the
        // flag.
        GamepadNavigationManager.Instance.ButtonsBlocked = true;
        
        base.BackButtonClick();

        Deactivate();
    }

    private void OnDisable()
    {
        GamepadNavigationManager.Instance.ButtonsBlocked = false;
    }
}
