/*
 * Popup navigation for a track playlist. Up and down click the neighbouring track directly, then
 * spring the scroll panel so that track sits at the panel centre. The current position always
 * comes from MenuModel's PlaylistIndex, so each step relies on the clicked track updating that
 * index. Input is read only while the navigation manager's buttons are unblocked. Back blocks them
 * and unblocks them again after 0.3 seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class GamepadNavigation_Playlist : GamepadNavigation_Popup
{
    /// <summary>
    /// Ordered like the playlist, so tracks[PlaylistIndex] is the current track.
    /// </summary>
    [SerializeField] private List<MediaItem> tracks;

    /// <summary>
    /// Draggable panel found lazily on the first Recenter, by searching the current track's
    /// parents. It is cached after that.
    /// </summary>
    private UIDraggablePanel mDrag;

    protected override void Start()
    {
        base.Start();

        // Scrolls to the current track on start. PlaylistIndex must be a valid index into tracks.
        Recenter(tracks[MenuModel.Instance.playlist.PlaylistIndex].gameObject);
    }

    protected override void Update()
    {
        if (!GamepadNavigationManager.Instance.ButtonsBlocked)
        {
            UpdateDpadVertical();

            UpdateBackButtonClick();
        }
    }

    /// <summary>
    /// There is no wrap. On track 0, nextIndex is -1 and nothing happens.
    /// </summary>
    protected override void SetPreviousActiveSubsection()
    {
        int nextIndex = MenuModel.Instance.playlist.PlaylistIndex - 1;

        if (nextIndex >= 0)
        {
            PerformClickOnSelectedButton(tracks[nextIndex].gameObject);

            Recenter(tracks[nextIndex].gameObject);
        }
    }

    /// <summary>
    /// On the last track, nextIndex equals tracks.Count, so down is ignored.
    /// </summary>
    protected override void SetNextActiveSubsection()
    {
        int nextIndex = MenuModel.Instance.playlist.PlaylistIndex + 1;

        if (nextIndex <= tracks.Count - 1)
        {
            PerformClickOnSelectedButton(tracks[nextIndex].gameObject);

            Recenter(tracks[nextIndex].gameObject);
        }
    }

    /// <summary>
    /// Same click sequence as the settings screens (sounds, enabled tweens, checkbox, messages),
    /// but with no focused-row check.
    /// </summary>
    protected override void PerformClickOnSelectedButton(GameObject forcedButton = null)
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

    #region recentering methods (from ScriptScrollSpecial.cs)
    public void Recenter(GameObject centeredObject)
    {
        if (mDrag == null)
        {
            // Found once, starting from the current track, and then reused for any track passed
            // in.
            mDrag = NGUITools.FindInParents<UIDraggablePanel>(tracks[MenuModel.Instance.playlist.PlaylistIndex].gameObject);
        }

        if (mDrag.panel == null)
        {
            return;
        }

        // Calculate the panel's center in world coordinates
        Vector4 clip = mDrag.panel.clipRange;
        // The panel centre is its local position shifted by the clip range's x and y, then
        // converted to world space through the panel's parent.
        Transform panelTrans = mDrag.panel.cachedTransform;
        Vector3 panelCenter = panelTrans.localPosition;
        panelCenter.x += clip.x;
        panelCenter.y += clip.y;
        panelCenter = panelTrans.parent.TransformPoint(panelCenter);

        // Offset this value by the momentum
        Vector3 offsetCenter = panelCenter - mDrag.currentMomentum * (mDrag.momentumAmount * 0.1f);
        mDrag.currentMomentum = Vector3.zero;

        // Calculate the offset based on the scroll center
        if (centeredObject != null)
        {
            Vector3 objectPosition = panelTrans.InverseTransformPoint(centeredObject.transform.position);
            Vector3 localPanelCenter = panelTrans.InverseTransformPoint(panelCenter);
            // Both points are in panel-local space, so the offset is the distance the panel must
            // move to put the object at the centre.
            Vector3 offset = objectPosition - localPanelCenter;

            // Axes with a drag scale of 0 are not scrollable, so they get no offset.
            if (mDrag.scale.x == 0f) offset.x = 0f;
            if (mDrag.scale.y == 0f) offset.y = 0f;
            if (mDrag.scale.z == 0f) offset.z = 0f;

            // Springs the panel to its current position minus the offset, at strength 8.
            SpringPanel.Begin(mDrag.gameObject, panelTrans.localPosition - offset, 8f);
        }
    }
    #endregion

    protected override void UpdateBackButtonClick()
    {
        // Pressed gamepad B Button || Pressed backspace key || Pressed Escape key || Pressed gamepad start
        if (Input.GetKeyUp(KeyCode.Joystick1Button1) || Input.GetKeyUp(KeyCode.Backspace) || Input.GetKeyUp(KeyCode.Escape) || Input.GetButtonUp("Submit"))
        {
            BackButtonClick();
        }

    }

    protected override void BackButtonClick()
    {
        // Buttons are blocked before the back action, so input during the transition is ignored.
        // The coroutine unblocks them after 0.3 seconds.
        GamepadNavigationManager.Instance.ButtonsBlocked = true;

        base.BackButtonClick();

        StartCoroutine(GamepadNavigationManager.Instance.UnblockButtons(0.3f));
    }
}
