using System.Collections.Generic;
using UnityEngine;

public class GamepadNavigation_Playlist : GamepadNavigation_Popup
{
    [SerializeField] private List<MediaItem> tracks;

    private UIDraggablePanel mDrag;

    /// <summary>
    /// Scrolls the list so the playing track is centred when the list opens.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        // Assumes PlaylistIndex is a valid index into tracks.
        Recenter(tracks[MenuModel.Instance.playlist.PlaylistIndex].gameObject);
    }

    /// <summary>
    /// No horizontal input or confirm here: up and down pick the track straight away.
    /// </summary>
    protected override void Update()
    {
        if (!GamepadNavigationManager.Instance.ButtonsBlocked)
        {
            UpdateDpadVertical();

            UpdateBackButtonClick();
        }
    }

    /// <summary>
    /// Moves relative to the playing track and does not wrap; pressing up on the first track does
    /// nothing.
    /// </summary>
    protected override void SetPreviousActiveSubsection()
    {
        int needle = MenuModel.Instance.playlist.PlaylistIndex - 1;

        if (needle >= 0)
        {
            PerformClickOnSelectedButton(tracks[needle].gameObject);

            Recenter(tracks[needle].gameObject);
        }
    }

    protected override void SetNextActiveSubsection()
    {
        int needle = MenuModel.Instance.playlist.PlaylistIndex + 1;

        if (needle <= tracks.Count - 1)
        {
            PerformClickOnSelectedButton(tracks[needle].gameObject);

            Recenter(tracks[needle].gameObject);
        }
    }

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
            foreach (UIButtonMessage mess in buttonMessages)
            {
                if (mess.enabled)
                {
                    mess.OnClickPublic();
                }
            }
        }
    }

    #region recentering methods (from ScriptScrollSpecial.cs)
    public void Recenter(GameObject centeredObject)
    {
        if (mDrag == null)
        {
            // Searches from the playing track, not from centeredObject, for the draggable panel;
            // the result is cached.
            mDrag = NGUITools.FindInParents<UIDraggablePanel>(tracks[MenuModel.Instance.playlist.PlaylistIndex].gameObject);
        }

        if (mDrag.panel == null)
        {
            return;
        }

        // Calculate the panel's center in world coordinates
        Vector4 clip = mDrag.panel.clipRange;
        Transform panelTrans = mDrag.panel.cachedTransform;
        Vector3 cp = panelTrans.localPosition;
        cp.x += clip.x;
        cp.y += clip.y;
        cp = panelTrans.parent.TransformPoint(cp);

        // Offset this value by the momentum
        Vector3 co = cp - mDrag.currentMomentum * (mDrag.momentumAmount * 0.1f);
        mDrag.currentMomentum = Vector3.zero;

        // Calculate the offset based on the scroll center
        if (centeredObject != null)
        {
            Vector3 cw = panelTrans.InverseTransformPoint(centeredObject.transform.position);
            Vector3 pc = panelTrans.InverseTransformPoint(cp);
            Vector3 off = cw - pc;

            // Axes the panel cannot scroll along are not offset.
            if (mDrag.scale.x == 0f) off.x = 0f;
            if (mDrag.scale.y == 0f) off.y = 0f;
            if (mDrag.scale.z == 0f) off.z = 0f;

            // Springs the panel to put the track in the centre; 8 is the spring strength.
            SpringPanel.Begin(mDrag.gameObject, panelTrans.localPosition - off, 8f);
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

    /// <summary>
    /// Blocks all navigation input for 0.3 s, so the same key-up is not handled again by the screen
    /// below.
    /// </summary>
    protected override void BackButtonClick()
    {
        GamepadNavigationManager.Instance.ButtonsBlocked = true;

        base.BackButtonClick();

        StartCoroutine(GamepadNavigationManager.Instance.UnblockButtons(0.3f));
    }
}
