/*
 * Garage section navigation, built on the base navigation with ship-specific behaviour. While the
 * focused group is flagged for specialized buttons, left and right step through the ships by
 * clicking the previous and next arrows. Accept then goes to the select or buy button, depending
 * on which one is visible. The cached current ship decides whether the last subsection can be
 * reached: it is skipped for an unowned ship or a ship with every upgrade bought. Back picks the
 * back button that matches the section the garage was entered from.
 */
using System.Collections.Generic;
using UnityEngine;

public class GamepadNavigation_Garage : GamepadNavigation
{
    #region Inspector Properties

    [SerializeField]
    private GameObject previousShip;

    [SerializeField]
    private GameObject nextShip;

    /// <summary>
    /// One back button per possible origin section, told apart by each button's
    /// GamepadNavigationParams.GarageBackType.
    /// </summary>
    [SerializeField] private List<GameObject> backButtons;
    [SerializeField]
    private GameObject selectShip;

    [SerializeField]
    private GameObject buyShip;

    [SerializeField]
    private GameObject lockedShip;

    #endregion
    
    /// <summary>
    /// Re-read on Activate and after each ship switch, because the subsection skipping and the
    /// upgrade checks depend on it.
    /// </summary>
    private ShipModel currentShip;

    /// <summary>
    /// True while the arrows act as ship pickers. SpecializedButtonSetter sets it, and it sends
    /// accept to ShipClicked.
    /// </summary>
    private bool shipPicker;

    private void Awake()
    {
        sectionType = Section.GARAGE;
    }
    
    protected override void UpdateDpadHorizontal()
    {
        if (focusedSubsection == null || !focusedSubsection.ReplaceWithSpecializedButtons)
        {
            base.UpdateDpadHorizontal();
        }
        else
        {
            // Each direction latches both flags after one action. A flag is released only when its
            // axis reads exactly 0, so a held stick or D-pad moves only one ship. The arrow keys
            // use GetKeyUp, so they fire on release.
            if (!dpadHorizontalBlocked && !leftStickHorizontalBlocked)
            {
                if (Input.GetAxis("DPAD_Horizontal") == -1 || Input.GetAxis("LeftStickMenu_Horizontal") <= -0.5f || Input.GetKeyUp(KeyCode.LeftArrow))
                {
                    PlaySounds(previousShip, playAcceptPress:false);
                    UIButtonMessage buttonMessage = previousShip.GetComponent<UIButtonMessage>();
                    if (buttonMessage != null)
                    {
                        buttonMessage.OnClickPublic();
                        // The click may change the model's current ship, so the cache is refreshed
                        // here for later upgrade checks.
                        currentShip = MenuModel.Instance.ships.getCurrentShip();
                    }
                    dpadHorizontalBlocked = true;
                    leftStickHorizontalBlocked = true;
                }
                else if (Input.GetAxis("DPAD_Horizontal") == 1 || Input.GetAxis("LeftStickMenu_Horizontal") >= 0.5f || Input.GetKeyUp(KeyCode.RightArrow))
                {
                    PlaySounds(nextShip, playAcceptPress: false);
                    UIButtonMessage buttonMessage = nextShip.GetComponent<UIButtonMessage>();
                    if (buttonMessage != null)
                    {
                        buttonMessage.OnClickPublic();
                        currentShip = MenuModel.Instance.ships.getCurrentShip();
                    }

                    dpadHorizontalBlocked = true;
                    leftStickHorizontalBlocked = true;
                }
            }

            if (Input.GetAxis("DPAD_Horizontal") == 0)
            {
                dpadHorizontalBlocked = false;
            }

            if (Input.GetAxis("LeftStickMenu_Horizontal") == 0)
            {
                leftStickHorizontalBlocked = false;
            }
        }
    }

    /// <summary>
    /// Call it when focused button goes on hovering lost state.
    /// </summary>
    public override void OnFocusedButtonHoverLost()
    {
        // Applies only in the last subsection. A focused GarageItem whose upgrade on the current
        // ship is already bought is un-hovered in grey and skips the base behaviour.
        if (subsections.IndexOf(focusedSubsection) == subsections.Count - 1)
        {
            GameObject button = focusedSubsection.FocusedButton;

            GarageItem garageItem = button.GetComponent<GarageItem>();
            if (garageItem != null)
            {
                ShipModel.Upgrade upgrade = currentShip.getUpgradeByName(garageItem.name);
                if (upgrade.Bought)
                {
                    focusedSubsection.OnFocusedButtonHover(state: false, useGreyColor: true);
                    return;
                }
            }
        }

        base.OnFocusedButtonHoverLost();
    }

    protected override void PerformClickOnSelectedButton(GameObject forcedButton = null)
    {
        // In picker mode the focused button is not clicked. Accept is sent to whichever ship
        // action is visible.
        if (!shipPicker)
        {
            base.PerformClickOnSelectedButton();
        }
        else
        {
            ShipClicked();
        }
    }

    private void ShipClicked()
    {
        // A visible locked indicator blocks the action. Otherwise the select button wins over the
        // buy button when both are active.
        if (!lockedShip.gameObject.activeInHierarchy)
        {
            if (selectShip.gameObject.activeInHierarchy)
            {
                base.PerformClickOnSelectedButton(selectShip);
            }
            else if (buyShip.gameObject.activeInHierarchy)
            {
                base.PerformClickOnSelectedButton(buyShip);
            }
        }
    }

    protected override void UpdateBackButtonClick()
    {
        // Scans the back buttons on release of JoystickButton1 or Backspace. The first one whose
        // type matches the previously active section is clicked, and the method returns. With no
        // match, or an origin not listed in the switch, nothing happens.
        if (Input.GetKeyUp(KeyCode.JoystickButton1) || Input.GetKeyUp(KeyCode.Backspace))
        {
            if (backButtons != null && backButtons.Count > 0)
            {
                foreach (GameObject backButton in backButtons)
                {
                    GamepadNavigationParams navParams = backButton.GetComponent<GamepadNavigationParams>();

                    if (navParams != null)
                    {
                        switch (GamepadNavigationManager.Instance.PreviouslyActiveSectionType)
                        {
                            case Section.CAREER_RACE:
                                if (navParams.GarageBackType == GamepadNavigationParams.GarageBackButton.CAREER_RACE)
                                {
                                    PerformBackButtonClick(backButton);
                                    return;
                                }
								break;
							case Section.SINGLE_RACE:
								if (navParams.GarageBackType == GamepadNavigationParams.GarageBackButton.SINGLE_RACE)
								{
									PerformBackButtonClick(backButton);
									return;
								}
								break;
							case Section.TIME_TRIAL:
								if (navParams.GarageBackType == GamepadNavigationParams.GarageBackButton.TIME_TRIAL)
								{
									PerformBackButtonClick(backButton);
									return;
								}
								break;
							case Section.CAREER_SUBMENU:
                                // The career submenu case compares against the manager's
                                // remembered career section type instead of a fixed value.
                                if (navParams.GarageBackType == GamepadNavigationManager.Instance.PreviouslyActiveCareerSectionType)
                                {
                                    PerformBackButtonClick(backButton);
                                    return;
                                }
                                break;
                        }
                    }
                }
            }
        }
    }

    private void PerformBackButtonClick(GameObject button)
    {
        base.PerformClickOnSelectedButton(button);

        // Leaving through back also ends picker mode, so the arrow tint resets to white.
        if (shipPicker)
        {
            SpecializedButtonSetter(false);
        }
    }

    public override void Activate()
    {
        // The ship is refreshed first, because GetSubsectionIndex reads it.
        currentShip = MenuModel.Instance.ships.getCurrentShip();

        int subsectionIndex = GetSubsectionIndex();

        SetActiveSubsection(subsectionIndex);
    }

    /// <summary>
    /// Defaults to the last subsection, for an owned ship with upgrades still to buy. An unowned
    /// ship, or one with every upgrade bought, starts on the second-to-last. TrueForAll on an empty
    /// upgrade list counts as all bought. Example: with 4 subsections an unowned ship starts at
    /// index 2, and an owned ship with an unbought upgrade starts at 3.
    /// </summary>
    private int GetSubsectionIndex()
    {
        int subsectionIndex = subsections.Count - 1;
        if (currentShip.Bought)
        {
            bool allUpgradesBought = currentShip.upgrades.TrueForAll(u => u.Bought);
            if (allUpgradesBought)
            {
                subsectionIndex = subsections.Count - 2;
            }
        }
        else
        {
            subsectionIndex = subsections.Count - 2;
        }

        return subsectionIndex;
    }

    protected override void SetPreviousActiveSubsection()
    {
        bool skipLastSubsection = false;
        int lastSubsectionIndex = subsections.Count - 1;
        // Same skip rule as GetSubsectionIndex. When the last subsection is skipped, the wrap
        // target moves back by one.
        if (!currentShip.Bought || currentShip.upgrades.TrueForAll(u => u.Bought))
        {
            skipLastSubsection = true;
            lastSubsectionIndex--;
        }

        if (focusedSubsection != null)
        {
            int index = subsections.IndexOf(focusedSubsection) - 1;
            if (index >= 0)
            {
                if (index == subsections.Count - 1 && skipLastSubsection)
                {
                    index = lastSubsectionIndex;
                }

                SetActiveSubsection(index);
            }
            else
            {
                SetActiveSubsection(lastSubsectionIndex);
            }
        }
        else
        {
            SetActiveSubsection(lastSubsectionIndex);
        }
    }

    protected override void SetNextActiveSubsection()
    {
        bool skipLastSubsection = false;
        if (!currentShip.Bought || currentShip.upgrades.TrueForAll(u => u.Bought))
        {
            skipLastSubsection = true;
        }

        if (focusedSubsection != null)
        {
            int index = subsections.IndexOf(focusedSubsection) + 1;
            if (index <= subsections.Count - 1)
            {
                // Example: 4 subsections with skipping. Moving forward from index 2 gives 3, which
                // is the skipped last one, so it wraps to 0.
                if (index == subsections.Count - 1 && skipLastSubsection)
                {
                    index = 0;
                }

                SetActiveSubsection(index);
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

    /// <summary>
    /// Turns picker mode on or off and tints both arrows green while it is on and white when it is
    /// off.
    /// </summary>
    protected override void SpecializedButtonSetter(bool state)
    {
        shipPicker = state;

        UISprite prevSprite = previousShip.GetComponent<UISprite>();
        if (prevSprite != null)
        {
            prevSprite.color = state ? Color.green : Color.white;
        }

        UISprite nextSprite = nextShip.GetComponent<UISprite>();
        if (nextSprite != null)
        {
            nextSprite.color = state ? Color.green : Color.white;
        }
    }
}
