/*
 * Base for ship attributes: Awake caches the IShip on the same object, and two separate flags,
 * enabled and running, are kept for subclasses to override or read.
 */
using UnityEngine;

public abstract class IAttribute : MonoBehaviour {

    protected bool isEnable = false;
    private bool isRun = false;
    protected IShip ship;

    private void Awake() {
        useGUILayout = false;
        ship = this.GetComponent<IShip>();
    }

	
	public virtual bool isEnabled() {
		return isEnable;
	}

	public virtual void setEnabled(bool enable) {
		isEnable = enable;
	}
	
	public virtual bool isRunning() {
		return isRun;
	}

    protected virtual void setRunning(bool run) {
        isRun = run;
    }

    public IShip ShipRef {
        get { return ship; }
        set { ship = value; }
    }
}
