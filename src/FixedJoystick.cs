/*
 * A touch joystick whose zone is pinned at joystickFixedPosition: it binds the first finger that
 * touches down inside the zone, feeds that finger's position to readInput each frame, and lets it
 * go when the touch ends.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(GUITexture))]
public class FixedJoystick : Joystick {

    public Vector2 joystickFixedPosition = Vector2.zero;

    void Awake() {
        useGUILayout = false;

        joystickGraphic = GetComponent<GUITexture>();
        defaultRect = joystickGraphic.pixelInset;
        hideJoystick();
        touchZone = joystickGraphic.pixelInset;
        resetPosition();
    }

    protected virtual IEnumerator inputLoop() {

        // An id of -1 means no finger is bound; only a touch beginning inside the zone binds, at
        // most one per frame.
        while(canBeUsed) {

            if(id == -1) {
                foreach(Touch touch in Input.touches) {
                    if(touchZone.Contains(touch.position) && touch.phase == TouchPhase.Began) {
                        id = touch.fingerId;
                        fingerDown = touch.position;
                        moveJoystick(fingerDown);
                        showJoystick();
                        break;
                    }
                }
            }
            
            else {
                foreach(Touch touch in Input.touches) {
                    if(touch.fingerId == id) {
                        // The graphic stays at the zone centre instead of following the finger.
                        moveJoystick(touchZone.center);
                        if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
                            resetPosition();
                            // Frees the finger and clears the input, so the next touch can bind.
                            hideJoystick();
                        } else {
                            readInput(touch.position);
                        }
                        break;
                    }
                }
            }
            yield return null;
        }
        // Reached once canBeUsed turns false, pinning the zone again.
        resetPosition();
    }

    protected virtual void side(bool left) {
        this.left = left;
    }

    public virtual void resetPosition() {
        touchZone.center = joystickFixedPosition;
    }
}
