/*
 * Drives gamepad and keyboard navigation of the settings rows shown while the quick menu is
 * paused. Each entry of settingsSubsections is a row, and selectors holds a highlight object at
 * the same index, of which only the focused row's is shown. QuickMenu pause changes call Activate,
 * which unblocks input and focuses row 0, or Deactivate, which clears focus, hides the selectors
 * and blocks input. While paused and unblocked, Update moves between rows with wrap-around, steps
 * the focused row's slider by 0.05, and clicks the row's first checkbox or tween button on
 * confirm. Hoverable buttons get a reference back to this object, so mouse hover can move focus
 * too.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class GamepadNavigation_IngameSettings : MonoBehaviour
{
    /// <summary>
    /// Found on the same GameObject in Awake. Its pause event switches navigation on and off, and
    /// its Paused flag gates every Update.
    /// </summary>
    private QuickMenu quickMenu;

    [SerializeField] private GameObject backToMenuButton;

    /// <summary>
    /// Rows for vertical navigation, in order. Row i is highlighted by selectors[i], so the two
    /// lists must line up by index.
    /// </summary>
    [SerializeField] private List<GamepadNavigationSubsectionSettings> settingsSubsections;
    /// <summary>
    /// One highlight object per row index. OnEnable and Deactivate hide them all, and focus changes
    /// show or hide one at a time.
    /// </summary>
    [SerializeField] private List<GameObject> selectors;

    /// <summary>
    /// The focused row, or null when nothing has focus. This is the case before the first
    /// activation and after Deactivate.
    /// </summary>
    private GamepadNavigationSubsectionSettings settingsFocusedSubsection;
    /// <summary>
    /// The last slider in the focused row, or null if the row has none. Horizontal input moves only
    /// this slider.
    /// </summary>
    private UISlider activeSlider;

    /// <summary>
    /// Per-axis latches. A move sets both latches for its axis, and a latch clears only when its
    /// axis reads exactly 0. Holding a direction therefore moves one step per push rather than one
    /// step per frame.
    /// </summary>
    private bool dpadVerticalBlocked;
    private bool dpadHorizontalBlocked;

    private bool leftStickVerticalBlocked;
    private bool leftStickHorizontalBlocked;

    /// <summary>
    /// Starts true, so input is ignored and selector changes are refused until the first pause
    /// calls Activate.
    /// </summary>
    public bool ingameSettingsButtonsBlocked = true;

    private void Awake()
    {
        quickMenu = GetComponent<QuickMenu>();

        // Subscribed in Awake and removed in OnDestroy, so the handler lives exactly as long as
        // this component.
        quickMenu.OnPauseChange += OnPauseChange;
    }

    // Use this for initialization
    private void Start()
    {
        InitializeHoverableData();
    }

    private void InitializeHoverableData()
    {
        // Runs once in Start. It binds each button that has a hoverable component to this in-game
        // controller and to its row. It also clears the settings-screen reference, so hover events
        // come here. Buttons without the component are skipped.
        foreach (GamepadNavigationSubsectionSettings subsection in settingsSubsections)
        {
            foreach (GameObject button in subsection.Buttons)
            {
                NavigationButtonHoverableSettings hoverable = button.GetComponent<NavigationButtonHoverableSettings>();

                if (hoverable != null)
                {
                    hoverable.SettingsSectionReference = null;
                    hoverable.IngameSettingsSectionReference = this;
                    hoverable.SettingsSubsectionReference = subsection;
                }
            }
        }
    }

    /// <summary>
    /// Called on mouse hover. It hides the old row's selector, focuses the given row, refreshes the
    /// slider and shows the new selector. A row missing from settingsSubsections gets index -1, so
    /// focus moves but no selector lights up.
    /// </summary>
    public void SetMouseHoveredActiveSubsection(GamepadNavigationSubsectionSettings subsectionRef)
    {
        OnFocusedButtonHoverLost();

        settingsFocusedSubsection = subsectionRef;

        activeSlider = GetSliderComponent();

        int index = settingsSubsections.IndexOf(settingsFocusedSubsection);
        OnFocusedButtonHover(true, index);
    }

    private void OnDestroy()
    {
        quickMenu.OnPauseChange -= OnPauseChange;
    }

    private void OnPauseChange(bool paused)
    {
        if (paused)
        {
            Activate();
        }
        else
        {
            Deactivate();
        }
    }

    private void Update()
    {
        // Input is read only while the menu is paused and Activate has lifted the block.
        if (quickMenu.Paused && !ingameSettingsButtonsBlocked)
        {
            UpdateDPAD();
            UpdateSelectedButtonClick();
        }
    }

    #region DPAD
    private void UpdateDPAD()
    {
        UpdateDpadVertical();
        UpdateDpadHorizontal();
    }

    private void UpdateDpadVertical()
    {
        // Up is checked first, so if up and down both read in the same frame, only up acts. The
        // D-pad must read exactly ±1 and the stick at least 0.5 in size. Arrow keys act on
        // release.
        if (!dpadVerticalBlocked && !leftStickVerticalBlocked)
        {
            // DPAD || Keyboard Up Arrow
            if (Input.GetAxis("DPAD_Vertical") == 1f ||
                Input.GetAxis("LeftStickMenu_Vertical") >= 0.5f || // Left Stick
                Input.GetKeyUp(KeyCode.UpArrow))
            {
                SetPreviousActiveSubsection();

                dpadVerticalBlocked = true;

                leftStickVerticalBlocked = true;
            }
            // DPAD || Keyboard Down Arrow
            else if (Input.GetAxis("DPAD_Vertical") == -1f ||
                    Input.GetAxis("LeftStickMenu_Vertical") <= -0.5f ||  // Left Stick
                    Input.GetKeyUp(KeyCode.DownArrow))
            {
                SetNextActiveSubsection();

                dpadVerticalBlocked = true;

                leftStickVerticalBlocked = true;
            }
        }

        // DPAD centered
        if (Input.GetAxis("DPAD_Vertical") == 0)
        {
            dpadVerticalBlocked = false;
        }

        if (Input.GetAxis("LeftStickMenu_Vertical") == 0)
        {
            leftStickVerticalBlocked = false;
        }
    }

    /// <summary>
    /// With no focused row, up starts at the last row. For example, with 4 rows it goes to row 3.
    /// </summary>
    private void SetPreviousActiveSubsection()
    {
        if (settingsFocusedSubsection != null)
        {
            int nextIndex = settingsSubsections.IndexOf(settingsFocusedSubsection) - 1;

            if (nextIndex >= 0)
            {
                SetActiveSubsection(nextIndex);
            }
            else
            {
                // With 4 rows, pressing up on row 0 gives nextIndex -1, which jumps to row 3.
                SetActiveSubsection(settingsSubsections.Count - 1);
            }
        }
        else
        {
            SetActiveSubsection(settingsSubsections.Count - 1);
        }
    }

    /// <summary>
    /// Down wraps the other way. With 4 rows, down on row 3 gives nextIndex 4, which is past 3, so
    /// focus goes to row 0. With no focus, down starts at row 0.
    /// </summary>
    private void SetNextActiveSubsection()
    {
        if (settingsFocusedSubsection != null)
        {
            int nextIndex = settingsSubsections.IndexOf(settingsFocusedSubsection) + 1;

            if (nextIndex <= settingsSubsections.Count - 1)
            {
                SetActiveSubsection(nextIndex);
            }
            else
            {
                SetActiveSubsection(0);
            }
        }
        else
        {
            SetActiveSubsection(0);
        }
    }

    private void SetActiveSubsection(int index)
    {
        // An empty list only logs an error. Callers pass indexes from 0 to Count-1. With 0 rows,
        // up passes -1, which this guard catches.
        if (settingsSubsections.Count > 0)
        {
            // With a single row, a row change applies only when nothing has focus yet. Pressing up
            // or down on the only row is then a no-op instead of hiding and re-showing its
            // selector.
            if (settingsSubsections.Count > 1 || (settingsSubsections.Count == 1 && settingsFocusedSubsection == null))
            {
                if (settingsFocusedSubsection != null)
                {
                    // The old selector is hidden before the field is reassigned, because
                    // OnFocusedButtonHoverLost looks up the index of the current focus.
                    OnFocusedButtonHoverLost();
                }

                settingsFocusedSubsection = settingsSubsections[index];

                // Must follow the assignment, because GetSliderComponent reads
                // settingsFocusedSubsection.
                activeSlider = GetSliderComponent();

                OnFocusedButtonHover(true, index);
            }
        }
        else
        {
            Debug.LogError("Settings subsections are not initialized for " + gameObject.name + " GameObject.");
        }
    }

    private void UpdateDpadHorizontal()
    {
        // Same latching as the vertical axis. Left is checked before right.
        if (!dpadHorizontalBlocked && !leftStickHorizontalBlocked)
        {
            // DPAD || Keyboard Left Arrow
            if (Input.GetAxis("DPAD_Horizontal") == -1f ||
                Input.GetAxis("LeftStickMenu_Horizontal") <= -0.5f || // Left Stick
                Input.GetKeyUp(KeyCode.LeftArrow))
            {
                SetPreviousActiveButton();

                dpadHorizontalBlocked = true;

                leftStickHorizontalBlocked = true;
            }
            // DPAD || Keyboard Right Arrow
            else if (Input.GetAxis("DPAD_Horizontal") == 1f ||
                Input.GetAxis("LeftStickMenu_Horizontal") >= 0.5f || // Left Stick
                Input.GetKeyUp(KeyCode.RightArrow))
            {
                SetNextActiveButton();

                dpadHorizontalBlocked = true;

                leftStickHorizontalBlocked = true;
            }
        }

        // DPAD centered
        if (Input.GetAxis("DPAD_Horizontal") == 0)
        {
            dpadHorizontalBlocked = false;
        }

        if (Input.GetAxis("LeftStickMenu_Horizontal") == 0)
        {
            leftStickHorizontalBlocked = false;
        }
    }

    /// <summary>
    /// Left lowers the focused slider by 0.05 only while its value is above 0. For example, 0.5
    /// becomes 0.45. With no slider in the row, nothing happens.
    /// </summary>
    private void SetPreviousActiveButton()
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
    /// Right raises the slider by 0.05 only while its value is below 1. For example, 0.95 becomes
    /// 1.0.
    /// </summary>
    private void SetNextActiveButton()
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

    private void UpdateSelectedButtonClick()
    {
        // A button on gamepad || Keyboard Return || Keyboard Space
        if (Input.GetKeyUp(KeyCode.Joystick1Button0) || Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.Space))
        {
            GameObject forcedButton = GetButton<UICheckbox, UIButtonTween>();

            PerformClickOnSelectedButton(forcedButton);
        }
    }

    /// <summary>
    /// Replays a click in this order: sounds, enabled tweens, the checkbox, then enabled button
    /// messages. It does nothing with no focused row or a null button.
    /// </summary>
    private void PerformClickOnSelectedButton(GameObject forcedButton = null)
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
                    // The checkbox toggles when it has no GamepadNavigationParams. If it has them,
                    // it toggles only when the child reference exists, is inactive, and
                    // GarageBackType is NONE.
                    if (param == null || (param.ChildReferenceObject != null
                                                && !param.ChildReferenceObject.activeInHierarchy
                                                && param.GarageBackType == GamepadNavigationParams.GarageBackButton.NONE))
                    {
                        checkbox.OnClickPublic();
                    }
                }

                UIButtonMessage[] buttonMessages = GetButtonMessages(focusedButton);
                foreach (UIButtonMessage buttonMessage in buttonMessages)
                {
                    if (buttonMessage.enabled)
                    {
                        buttonMessage.OnClickPublic();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fires each enabled sound according to its trigger. Press sounds get true, release sounds get
    /// false, and click sounds play unless withoutOnClick is set. Every call shown here uses the
    /// default of false.
    /// </summary>
    private void PlaySounds(GameObject focusedButton, bool withoutOnClick = false)
    {
        UIButtonSound[] buttonSounds = GetButtonSounds(focusedButton);
        foreach (UIButtonSound buttonSound in buttonSounds)
        {
            if (buttonSound.enabled)
            {
                switch (buttonSound.trigger)
                {
                    case UIButtonSound.Trigger.OnPress:
                        buttonSound.OnPressPublic(true);
                        break;
                    case UIButtonSound.Trigger.OnRelease:
                        buttonSound.OnPressPublic(false);
                        break;
                    case UIButtonSound.Trigger.OnClick:
                        if (!withoutOnClick)
                        {
                            buttonSound.OnClickPublic();
                        }
                        break;
                }
            }
        }
    }

    private UIButtonSound[] GetButtonSounds(GameObject go)
    {
        return go.GetComponents<UIButtonSound>();
    }

    private UIButtonTween[] GetButtonTweens(GameObject go)
    {
        return go.GetComponents<UIButtonTween>();
    }

    private UICheckbox GetUICheckbox(GameObject go)
    {
        return go.GetComponent<UICheckbox>();
    }

    private UIButtonMessage[] GetButtonMessages(GameObject go)
    {
        return go.GetComponents<UIButtonMessage>();
    }

    /// <summary>
    /// Walks the focused row from its last button backwards, so it returns the slider nearest the
    /// end of the row. It returns null for no focus, a null or empty button list, or no slider.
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
    /// Returns the first button, in list order, that has component T or K. It returns null if none
    /// does or nothing is focused.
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
    /// Runs each time the object is enabled. The selectors list must be assigned, or the foreach
    /// throws.
    /// </summary>
    private void OnEnable()
    {
        DisableAllSelectors();
    }

    private void Activate()
    {
        // The block is lifted before focusing row 0, because OnFocusedButtonHover ignores changes
        // while blocked. In the other order, row 0 would get focus but no highlight.
        ingameSettingsButtonsBlocked = false;
        SetActiveSubsection(0);
    }

    private void DisableAllSelectors()
    {
        foreach (GameObject selector in selectors)
        {
            selector.SetActive(false);
        }
    }

    private void Deactivate()
    {
        // Hover is dropped while input is still unblocked, so the focused selector is actually
        // hidden. Input is blocked only after all selectors are off.
        OnFocusedButtonHoverLost();
        settingsFocusedSubsection = null;
        DisableAllSelectors();
        ingameSettingsButtonsBlocked = true;
    }

    private void OnFocusedButtonHoverLost()
    {
        if (settingsFocusedSubsection != null)
        {
            int index = settingsSubsections.IndexOf(settingsFocusedSubsection);
            OnFocusedButtonHover(false, index);
        }
    }

    private void OnFocusedButtonHover(bool state, int index)
    {
        // Indexes out of range, such as -1 from IndexOf, are ignored. So is any call while input
        // is blocked.
        if (selectors != null && index >= 0 && index <= selectors.Count - 1 && !ingameSettingsButtonsBlocked)
        {
            selectors[index].SetActive(state);
        }
    }

    /// <summary>
    /// Stores the vibration choice in MenuModel. During a race that has a player, it also applies
    /// the choice to the player at once.
    /// </summary>
    public void OnVibrationsChange(bool isActive)
    {
        MenuModel.Instance.properties.Vibrations = isActive;

        if (Race.Instance != null && Race.Instance.Player != null)
        {
            Race.Instance.Player.UseVibra = isActive;
        }
    }
}
