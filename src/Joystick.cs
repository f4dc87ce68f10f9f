using UnityEngine;
using System.Collections;

/// This float joystick could be used for mobile devices
[RequireComponent(typeof(GUITexture))]
public class Joystick : MonoBehaviour
{
    /// Whether the joystick reads touches
    protected bool canBeUsed;
    ///GUITexture object needs to be a reference to the GUITexture inherited from this GameObject.
    protected GUITexture joystickGraphic;
    ///Rect object allows us to do easy position tests on touches.
    protected Rect defaultRect = new Rect();
    /// The deadzone of joystick, zero means no deadzone
    protected float deadzone;
    /// The sensitivity of joystick
    public float sensitivity = 1.0f;
    /// The flag to check which axles should use joystick
    public bool useXAxis = true;
    public bool useYAxis = true;

    ///The touch zone
    protected Rect touchZone = new Rect();
    ///Position on the screen that has been touched.
    protected Vector2 fingerDown = new Vector2();
    ///Collect input vector
    protected Vector2 input = new Vector2();
    /// Whether the touch zone is on the left side
    protected bool left = true;
    protected int pow = 5;
    /// The id of the finger controlling the joystick, -1 when none
    protected int id = -1;

    void Awake()
    {
        // MenuModel.Instance must exist before this Awake. The joystick starts hidden with no
        // finger bound.
        useGUILayout = false;
        joystickGraphic = GetComponent<GUITexture>();
        defaultRect = joystickGraphic.pixelInset;
        adjustDefaultRect();
        // update value from menu config
        deadzone = MenuModel.Instance.properties.joyDeadzone;
        hideJoystick();
    }

    /// <summary>
    /// Reads the touches every frame while the joystick can be used.
    /// </summary>
    protected virtual IEnumerator inputLoop()
    {
        // The finger is bound once, so other touches are ignored until it lifts. A loop also runs
        // on the frame it is started, even if canBeUsed is already false, and then it hides the
        // joystick.
        while (canBeUsed)
        {
            if (id == -1)
            {
                foreach (Touch touch in Input.touches)
                {
                    // Only a touch that begins inside the touch zone can take the joystick. A
                    // finger that slides into the zone is not picked up.
                    if (touchZone.Contains(touch.position) && touch.phase == TouchPhase.Began)
                    {
                        // The id is set before moveJoystick, because moveJoystick ignores calls
                        // while id is -1.
                        id = touch.fingerId;
                        fingerDown = touch.position;
                        // fingerDown becomes the centre of the joystick. Later offsets are
                        // measured from this point.
                        moveJoystick(fingerDown);
                        showJoystick();
                        break;
                    }
                }
            }
            else
            {
                foreach (Touch touch in Input.touches)
                {
                    if (touch.fingerId == id)
                    {
                        moveJoystick(touch.position);

                        if (touch.phase == TouchPhase.Ended ||
                            touch.phase == TouchPhase.Canceled)
                        {
                            // hideJoystick resets id to -1, so the next touch that begins in the
                            // zone can bind again.
                            hideJoystick();
                        }
                        else
                        {
                            readInput(touch.position);
                        }
                        break;
                    }
                }
            }

            // Wait till next frame
            yield return null;
        }
        // Runs once the loop ends, so turning the joystick off clears any input left over.
        hideJoystick();
    }

    /// <summary>
    /// Takes the current pixel inset of the graphic as the default rect, shrunk by the
    /// sensitivity: at 2 half the drag gives a full turn.
    /// </summary>
    public void adjustDefaultRect() {
        defaultRect = joystickGraphic.pixelInset;
        defaultRect.width /= sensitivity;
        defaultRect.height /= sensitivity;
    }

    /// <summary>
    /// Hides the joystick.
    /// </summary>
    public virtual void hideJoystick()
    {
        joystickGraphic.enabled = false;
        // Resets the input, so the ship gets (0, 0) as soon as the finger lifts.
        input = Vector2.zero;
        fingerDown = Vector2.zero;
        id = -1;
    }

    /// <summary>
    /// Shows the joystick at current position.
    /// </summary>
    public virtual void showJoystick()
    {
        joystickGraphic.enabled = true;
    }

    /// <summary>
    /// The calculation of joystick's position.
    /// </summary>
    /// <param name="touch">Touch.</param>
    public virtual void moveJoystick(Vector2 touch)
    {
        if (id != -1) // joystick active
        {
            Rect inset = joystickGraphic.pixelInset;
            Vector2 position = touch;

            if (useXAxis)
            {
                // Keeps the knob within half the default width of the press point. With width 100
                // and a press at x 200, the knob stays between 150 and 250.
                position.x = Mathf.Clamp(position.x, fingerDown.x - defaultRect.width / 2, fingerDown.x + defaultRect.width / 2);
            }
            else
            {
                // A locked axis stays at the press point.
                position.x = fingerDown.x;
            }
            if (useYAxis)
            {
                position.y = Mathf.Clamp(position.y, fingerDown.y - defaultRect.height / 2, fingerDown.y + defaultRect.height / 2);
            }
            else
            {
                position.y = fingerDown.y;
            }

            // Only the centre moves. The size of the inset is kept.
            inset.center = position; //Save the center of the new pixelInset
            joystickGraphic.pixelInset = inset;
        }

    }

    /// <summary>
    /// Readinput by the specified touch.
    /// </summary>
    /// <param name="touch">Touch.</param>
    public virtual void readInput(Vector2 touch)
    {
        {
            // Input is read only while the graphic is shown. A hidden joystick keeps the input
            // that hideJoystick zeroed.
            if(joystickGraphic.enabled)
            {
                if (useXAxis)
                {
                    // The offset is scaled by half the width. With width 100 and the finger 25 px
                    // right of the press point, x is 0.5, and from 50 px on it stays at 1.
                    input.x = Mathf.Clamp((touch.x - fingerDown.x) / (defaultRect.width / 2), -1.0f, 1.0f);
                    // With deadzone 0.1, an x of 0.08 becomes 0. Values above the deadzone are
                    // kept as they are, not rescaled.
                    if (Mathf.Abs(input.x) < deadzone){
                        input.x = 0f;
                    }
                }

                if (useYAxis)
                {
                    input.y = Mathf.Clamp((touch.y - fingerDown.y) / (defaultRect.height / 2), -1.0f, 1.0f);
                    if (Mathf.Abs(input.y) < deadzone){
                        input.y = 0f;
                    }
                }


            }
        }
    }

    /// <summary>
    /// Gets the input.
    /// </summary>
    /// <returns>The input.</returns>
    public Vector2 getInput()
    {
        return input;
    }

    /// <summary>
    /// Gets or sets the default rect.
    /// </summary>
    /// <value>The default rect.</value>
    public Rect DefaultRect
    {
        get{ return defaultRect; }
        set{ defaultRect = value; }
    }

    /// <summary>
    /// Indicates whether this instance can be used.
    /// </summary>
    /// <value><c>true</c> if this instance can be used; otherwise, <c>false</c>.</value>
    public bool CanBeUsed
    {
        get{ return canBeUsed; }
        // Every assignment starts a new input loop, even when the value is false.
        set{
            canBeUsed = value;
            StartCoroutine(inputLoop());
        }
    }

    /// Puts the touch zone on the left or the right half of the screen
    protected virtual void side(bool left)
    {
        this.left = left;
        // The zone covers half of the screen's width and half of its height. Screen y starts at
        // the bottom, so with y set to 0 this is the lower half.
        touchZone.width = Screen.width / 2f;
        touchZone.height = Screen.height / 2f; //the bottom half

        touchZone.y = 0;
        if (left)
        {
            touchZone.x = 0.0f;
        }
        else
        {
            touchZone.x = Screen.width - touchZone.width;
        }

    }
}

/// <summary>
/// Mouse version of the joystick. Button 0 stands in for the finger, and the position is polled
/// every frame in Update instead of in the touch loop.
/// </summary>
public class JoystickPC : Joystick
{
    void Update()
    {
        moveJoystick(Input.mousePosition);

        if (touchZone.Contains(Input.mousePosition) && Input.GetMouseButtonDown(0))
        {
            // The press point is set only when the click starts inside the touch zone. While the
            // button is held, input is read against that point.
            fingerDown = Input.mousePosition;
            // The mouse stands in as finger 0, so moveJoystick follows it until the button is up.
            id = 0;
            showJoystick();
        }
        else if (Input.GetMouseButtonUp(0))
        {
            hideJoystick();
        }
        else
        {
            readInput(Input.mousePosition);
        }
    }
}
