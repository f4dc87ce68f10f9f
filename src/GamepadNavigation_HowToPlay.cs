/*
 * How-to-play popup that shows one page at a time from an inspector list. Each enable hides every
 * page and shows the first one. Left and right click the focused page's own arrow buttons instead
 * of moving focus. Per-frame input is limited to those arrows and back, and back briefly blocks
 * all buttons.
 */
using System.Collections.Generic;
using UnityEngine;

public class GamepadNavigation_HowToPlay : GamepadNavigation_Popup 
{
    #region Inspector properties

    [SerializeField]
    private List<GamepadNavigationHowToPlayPage> pages;

    #endregion

    private GamepadNavigationHowToPlayPage focusedPage;

    private void Awake()
    {
        sectionType = Section.HOW_TO_PLAY;
    }

    /// <summary>
    /// Runs on every enable, so reopening the popup always starts again at the first page.
    /// </summary>
    private void OnEnable()
    {
        DisableAllPages();
        SetActivePage();
    }

    /// <summary>
    /// The pages list must not be empty. Any page whose x offset is non-zero is reset to the
    /// origin, which also clears its y and z.
    /// </summary>
    private void SetActivePage(int index = 0)
    {
        focusedPage = pages[index];
        focusedPage.gameObject.SetActiveRecursively(true);

        if (focusedPage.transform.localPosition.x != 0)
        {
            focusedPage.gameObject.transform.localPosition = new Vector3(0, 0, 0);
        }
    }

    private void DisableAllPages()
    {
        foreach (GamepadNavigationHowToPlayPage page in pages)
        {
            page.gameObject.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// The base per-frame handling is not called here, so only horizontal and back input are read
    /// while the buttons are not blocked.
    /// </summary>
    protected override void Update()
    {
        if (!GamepadNavigationManager.Instance.ButtonsBlocked)
        {
            UpdateDpadHorizontal();
            UpdateBackButtonClick();
        }
    }

    protected override void UpdateDpadHorizontal()
    {
        // Same latch as the garage: one press gives one page step, and each flag is released only
        // when its axis returns to exactly 0. A page that lacks the pressed arrow just latches.
        if (!dpadHorizontalBlocked && !leftStickHorizontalBlocked)
        {
            if (Input.GetAxis("DPAD_Horizontal") == -1 || Input.GetAxis("LeftStickMenu_Horizontal") <= -0.5f || Input.GetKeyUp(KeyCode.LeftArrow))
            {
                if (focusedPage.ArrowLeft != null)
                {
                    PerformClickOnSelectedButton(focusedPage.ArrowLeft);
                }

                dpadHorizontalBlocked = true;
                leftStickHorizontalBlocked = true;
            }
            else if (Input.GetAxis("DPAD_Horizontal") == 1 || Input.GetAxis("LeftStickMenu_Horizontal") >= 0.5f || Input.GetKeyUp(KeyCode.RightArrow))
            {
                if (focusedPage.ArrowRight != null)
                {
                    PerformClickOnSelectedButton(focusedPage.ArrowRight);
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

    /// <summary>
    /// Focus moves to the first active page other than the excluded one. If there is none, the
    /// focused page stays unchanged.
    /// </summary>
    public void ChangePage(GamepadNavigationHowToPlayPage pageExcluded)
    {
        foreach (GamepadNavigationHowToPlayPage page in pages)
        {
            if (page != pageExcluded && page.gameObject.activeInHierarchy)
            {
                focusedPage = page;
                break;
            }
        }
    }

    protected override void PerformClickOnSelectedButton(GameObject forcedButton = null)
    {
        // Only a forced button is acted on. With no button given, the focused button is ignored
        // and nothing happens.
        GameObject button = forcedButton;
        if (button != null)
        {
            PlaySounds(button, playAcceptPress: false);

            UIButtonTween[] buttonTweens = GetButtonTweens(button);
            // Only enabled tweens and messages fire. Tweens run before the checkbox and the button
            // messages.
            foreach (UIButtonTween tween in buttonTweens)
            {
                if (tween.enabled)
                {
                    tween.OnClickPublic();
                }
            }

            UICheckbox checkbox = GetUICheckbox(button);
            if (checkbox != null)
            {
                GamepadNavigationParams navParams = checkbox.GetComponent<GamepadNavigationParams>();
                // The checkbox is toggled when it has no navigation params. It is also toggled
                // when its child reference object exists but is inactive and its garage back type
                // is NONE.
                if (navParams == null || (navParams.ChildReferenceObject != null &&
                  !navParams.ChildReferenceObject.gameObject.activeInHierarchy && navParams.GarageBackType == GamepadNavigationParams.GarageBackButton.NONE))
                {
                    checkbox.OnClickPublic();
                }
            }

            UIButtonMessage[] uiButtonMessages = GetButtonMessages(button);
            foreach (UIButtonMessage uiButtonMessage in uiButtonMessages)
            {
                if (uiButtonMessage.enabled)
                {
                    uiButtonMessage.OnClickPublic();
                }
            }
        }
    }

    protected override void BackButtonClick()
    {
        // Input is blocked before the back action and released 0.3 seconds later by the manager's
        // coroutine, so Update ignores further presses in that time.
        GamepadNavigationManager.Instance.ButtonsBlocked = true;
        base.BackButtonClick();
        StartCoroutine(GamepadNavigationManager.Instance.UnblockButtons(0.3f));
    }
}
