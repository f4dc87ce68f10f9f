/*
 * Shows a yes/no popup. While it is enabled it sets the static isPopup flag and the gamepad popup
 * state. Each frame it calls confirm or deny on its executive for a clicked button, then disables
 * itself. Disabling clears those flags, which lets the next queued popup show.
 */
using UnityEngine;

public class PopupDialog : MonoBehaviour {
	
	public static bool isPopup = false;
	
	public MyButtonNGUI yes;
	public MyButtonNGUI no;
	
	public UILabel text;
	
	
	protected IExecution executive;
	
	public IExecution Executive
	{
		get{return executive;}
		set{executive = value;}
	}

	private void OnEnable ()
	{
		isPopup = true;
		GamepadNavigationManager.Instance.IsPopupActive = true;
		
		if (yes)
		{
			// Clicks left over from an earlier opening are cleared so they do not fire at once.
			yes.Clicked = false;
		}
		if (no)
		{
			no.Clicked = false;
		}
	}
	
	private void OnDisable ()
	{
		isPopup = false;
		GamepadNavigationManager.Instance.IsPopupActive = false;
		GamepadNavigationManager.Instance.ButtonsBlocked = false;
	}

	// Update is called once per frame
	void Update () 
	{
		if(yes && yes.Clicked)
		{
			yes.Clicked = false;
			if(executive != null)
			{
				executive.confirm();
			}
			gameObject.SetActiveRecursively(false);
		}
		
		if(no && no.Clicked)
		{
			no.Clicked = false;
			if(executive != null)
			{
				executive.deny();
			}
			gameObject.SetActiveRecursively(false);
		}
	}
}
