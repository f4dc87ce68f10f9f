/*
 * A debug overlay toggled by a Console button in the lower left; while it is open the time scale
 * is zero, which pauses time-scaled play. A side menu picks one of three panels: ship tuning,
 * camera tuning or difficulty multipliers. Each panel shows a value through createBox and writes
 * the clamped result straight back to the live object on every GUI pass. The player and its camera
 * script are looked up from the race in Update.
 */
using UnityEngine;

public class Console : MonoBehaviour
{
    private bool showConsole = false;

    /// <summary>
    /// 0 shows the player panel, 1 the camera panel and 2 the difficulty panel; any other value
    /// shows none.
    /// </summary>
    private int showMenuConsole = 0;

    public WipeoutCamera camScript;
    public IShip player;

    private void Awake()
    {
        useGUILayout = false;
        Debug.Log("CYCLONE");
    }

    private void Update()
    {
        // The lookup runs only while both references are missing, and it stops once either one is
        // set.
        if (!player && !camScript)
        {
            player = Race.Instance.Player;
            camScript = Race.Instance.Player.transform.GetComponentInChildren<WipeoutCamera>();
        }
    }

    private void OnGUI()
    {
        // Resets this GUI's font to the default before anything is drawn.
        GUI.skin.font = null;
        if (GUI.Button(new Rect(0, Screen.height - 20, 80, 20), "Console"))
        {
            showConsole = !showConsole;
            if (!showConsole) 
                Time.timeScale = 1.0f;
            else
            {
                Time.timeScale = 0.0f;
                // Opening sets the selection to -1, so no panel shows until a menu button is
                // pressed.
                showMenuConsole = -1;
            }
        }

        showMenu();
        showPlayerMenu();
        showCameraMenu();
        showDiffLevelMenu();
    }

    private void showMenu()
    {
        if(showConsole)
        {
            GUILayout.BeginArea(new Rect(100, Screen.height - 100, 100, 100));
            {
                GUILayout.BeginVertical();
                if(GUILayout.Button("Player"))
                    showMenuConsole = 0;
                if (GUILayout.Button("Camera"))
                    showMenuConsole = 1;
                if (GUILayout.Button("Difficult"))
                    showMenuConsole = 2;
                GUILayout.EndVertical();
            }
            GUILayout.EndArea();
        }
    }

    private void showPlayerMenu()
    {
        // This panel needs only a player; the camera and difficulty panels also need camScript.
        if (showConsole && showMenuConsole == 0 && player)
        {
            GUILayout.BeginArea(new Rect(220, Screen.height - 450, 200, 450));
            {
                GUILayout.BeginVertical();

                    // The hover setting in this panel casts the player to Ship, so the player must
                    // be a Ship.
                    player.maxSpeed = createBox("Ship Speed: ", player.maxSpeed, 0, 100, 1);
                    player.acceleration = createBox("Ship Acceleration: ", player.acceleration, 0.05f, 1, 0.05f);
                    player.jumpForceMultiplier = createBox("Jump Force Multiplier: ", player.jumpForceMultiplier, 0, 5, 0.1f);
                    ((Ship)player).heightForceMultiplier = createBox("Hover Force Multiplier: ", ((Ship)player).heightForceMultiplier, 0, 100, 1);
                    player.rotation = createBox("Rotation Speed: ", player.rotation, 0, 200, 1);

                GUILayout.EndVertical();
			}
            GUILayout.EndArea();
        }
    }

    private void showCameraMenu()
    {
        if (showConsole && showMenuConsole == 1 && camScript && player)
        {
            GUILayout.BeginArea(new Rect(220, Screen.height - 400, 200, 400));
            {
                GUILayout.BeginVertical();

                camScript.cameraRotationToGroundTime = createBox("Rotate To Track Speed: ", camScript.cameraRotationToGroundTime, 0, 10, 0.1f);
                camScript.cameraRotationTime = createBox("Rotate To Ship Speed: ", camScript.cameraRotationTime, 0, 10, 0.1f);
                // z is the distance behind the ship and y the height above it, following the
                // offset built in WipeoutCamera.LateUpdate.
                camScript.normalCam.relativePosition.z = createBox("Camera Distance: ", camScript.normalCam.relativePosition.z, 0, 25, 1);
                camScript.normalCam.relativePosition.y = createBox("Camera Height: ", camScript.normalCam.relativePosition.y, 0, 25, 1);

                // Field of view values are bounded to 1..179 degrees.
                player.NitroAttr.FOV = createBox("Nitro FOV: ", player.NitroAttr.FOV, 1, 179, 1);
                ((Ship)player).FovTime = createBox("FOV Speed: ", ((Ship)player).FovTime, 0, 10, 0.25f);
                AccelerationTrigger.FOV = createBox("SpeedUp FOV: ", AccelerationTrigger.FOV, 1, 179, 1);

                GUILayout.EndVertical();
            }
            GUILayout.EndArea();
        }
    }

    private void showDiffLevelMenu()
    {
        if (showConsole && showMenuConsole == 2 && camScript && player)
        {
            GUILayout.BeginArea(new Rect(220, Screen.height - 400, 200, 400));
            {
                GUILayout.BeginVertical();

                DifficultLevel level = MenuModel.Instance.difficultModel.getCurrentDifficultLevel();
                    level.damageMultiplier = createBox("Player Damage Multiplier: ", level.damageMultiplier, 0.1f, 2, 0.1f);
                    level.decreaseSpeedMultipier = createBox("AI Decrease Speed Multiplier: ", level.decreaseSpeedMultipier, 0.005f, 0.1f, 0.005f);
                    level.increaseSpeedMultipier = createBox("AI Increase Speed Multiplier: ", level.increaseSpeedMultipier, 0.005f, 0.1f, 0.005f);

                // Edits change the shared current difficulty object, which is then pushed to every
                // registered target every GUI pass while this menu is open; each target sets it.
                foreach (IDiffSwitchable diff in Race.Instance.diffs)
                {
                    diff.setDifficultLevel(level);
                }

                GUILayout.EndVertical();
            }
            GUILayout.EndArea();
        }
    }

    /// <summary>
    /// Draws a label showing the value on entry, then a minus button, slider and plus button in one
    /// row, and returns the clamped result. With min 0, max 10, step 1 and value 10, pressing plus
    /// gives 11, which the clamp turns back to 10. The plus button is read after the slider, so a
    /// press adds on top of the slider's value.
    /// </summary>
    private float createBox(string text, float initValue, float min = 0, float max = 100, float step = 1)
    {
        GUILayout.Box(text + initValue.ToString());
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("-"))
            initValue -= step;
        initValue = GUILayout.HorizontalSlider(initValue, min, max);
        if (GUILayout.Button("+"))
            initValue += step;
        initValue = Mathf.Clamp(initValue, min, max);
        GUILayout.EndHorizontal();
        return initValue;
    }
}
