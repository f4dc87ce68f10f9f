/*
 * Turns the selected input device into ship movement each frame. Start registers the attribute as
 * the ship's MoveAttr, adds keyboard and gamepad controls and picks the one stored in the menu
 * properties. Update then reads brake, throttle and turning from it while the attribute is
 * enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class MovementAttribute : IAttribute {

    protected float vertical = 1.0f;
    protected float horizontal = 0.0f;
    protected Dictionary<string, IControl> controls = new Dictionary<string, IControl>();
    protected IControl current;
    public Joystick joystick;

    /// <summary>
    /// The new control is left inactive until setEnabled activates it. A name missing from the
    /// dictionary leaves current null, since TryGetValue writes the default to its out argument.
    /// </summary>
    public void setControlType(string name, float sensitivity) {
        if(current != null) {
            current.activate(false);
        }
        if(controls.TryGetValue(name, out current)) {
            current.Sensitivity = sensitivity;
            current.activate(false);
        }
    }

    public override void setEnabled(bool enable) {
        isEnable = enable;
        if(current != null) {
            current.activate(enable);
        }
    }

    private void Start() {
        ship.MoveAttr = this;
        joystick = Instantiate(Resources.Load("Joystick", typeof(Joystick))) as Joystick;

        // Only the player's ship is given this attribute, so it takes the player multiplier; a
        // ship without a weapon attribute has no aiming to widen.
        if (ship.WeaponAttr != null)
            ship.WeaponAttr.aimingPrecision *= ship.WeaponAttr.aimingPlayerMultiplier;

        controls.Add("keyboard", new Keyboard());
        controls.Add("gamepad", new Pad()); 
        ControllType controlType = MenuModel.Instance.properties.controls[MenuModel.Instance.properties.ControlsIndex];
        // Sensitivity is the stored value plus the minimum, scaled by the controller factor.
        setControlType(controlType.name, (controlType.Sensitivity + MenuModel.Instance.properties.minSensitivityValue) * MenuModel.Instance.properties.controllerSensitivity());
    }

    void Update() {

        if(isEnabled()) {

            IShip.STATE currentState = ship.getState();
            bool speedUpPressed = ship.getEngineParticles().SpeedUpTrailsOn();
            // Nitro counts as active while it runs, because NitroAttribute disables itself during
            // a boost.
            bool nitroPressed = ship.NitroAttr.isRunning() && !ship.NitroAttr.isEnabled();

            // Braking reverses only when nothing forces speed: no jump, no speed-up state, no
            // speed-up trails and no nitro.
            if(current.breaking() && !currentState.Equals(IShip.STATE.Jump) && !currentState.Equals(IShip.STATE.SpeedUp) && !speedUpPressed && !nitroPressed) {
                ship.moveForward(-1.0f);
            }
            else {
                float throttle = 0.0f;
                // Any boost applies full throttle from vertical, 1.0 by default, even without the
                // accelerate input.
                if(current.accelerating() || currentState.Equals(IShip.STATE.SpeedUp) || speedUpPressed || nitroPressed) {
                    throttle = vertical;
                }
                ship.moveForward(throttle);
            }

            horizontal = current.turning();
            ship.turn(horizontal);

            ship.autoCorrectPosition();
        }
    }

    public virtual float getHorizontal() {
        return horizontal;
    }

    public virtual float getVertical() {
        return vertical;
    }

    public IControl Current {
        get { return current; }
        set { current = value; }
    }

    void OnDestroy() {
        if (joystick)
            Destroy(joystick.gameObject);
        joystick = null;
    }
}
