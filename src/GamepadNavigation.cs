/*
 * Drives menu focus from a gamepad or keyboard for one section: while the manager reports no popup
 * and no block, each frame reads the D-pad, left stick and arrow keys to move focus between
 * subsections (vertically, wrapping) and between buttons of the focused subsection (horizontally,
 * stopping at the ends), and turns accept, back and settings keys into calls on the NGUI
 * components of the focused or back button. The manager calls Activate and Deactivate as sections
 * change, Start wires mouse hover components to the same focus methods, and virtual hooks let
 * subclasses choose buttons or handle subsections without buttons.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamepadNavigation : MonoBehaviour 
{	
	/// <summary>
	/// Start logs an error for a section left at UNDEFINED, the default.
	/// </summary>
	public enum Section { UNDEFINED, TOP, MAIN, SETTINGS, CAREER_RACE, SINGLE_RACE, TIME_TRIAL, GARAGE, HOW_TO_PLAY, CAREER_SUBMENU, POPUP }
	
	[SerializeField]
	protected GameObject back;
	public GameObject Back
	{
		get { return back; }		
	}
	
	[SerializeField]
	protected List<GamepadNavigationSubsection> subsections;
	public List<GamepadNavigationSubsection> Subsections
	{
		get { return subsections; }		
	}

	/// <summary>
	/// Null until the first move or activation, and again after Deactivate.
	/// </summary>
	protected GamepadNavigationSubsection focusedSubsection;
	public GamepadNavigationSubsection FocusedSubsection
	{
		get { return focusedSubsection; }		
	}
	
	protected Section sectionType;
	public Section SectionType
	{
		get { return sectionType; }
	}
	
	/// <summary>
	/// Each flag is set when its axis moves focus and cleared only when that axis reads exactly 0,
	/// so a held stick or pad moves focus one step.
	/// </summary>
	protected bool dpadVerticalBlocked;
	protected bool dpadHorizontalBlocked;
	protected bool leftStickVerticalBlocked;
	protected bool leftStickHorizontalBlocked;
		
	protected virtual void Start()
	{
		if (sectionType == Section.UNDEFINED)
		{
			Debug.LogError("Section type shouldn't be undefined. Set it properly in the inspector.");
		}
		
		// Runs once, so only buttons already listed at Start get hover references.
		InitializeHoverableData();
	}	
	
	protected virtual void InitializeHoverableData() 
	{
		foreach (GamepadNavigationSubsection subsection in subsections)
		{
			foreach (GameObject button in subsection.Buttons)
			{
				NavigationButtonHoverable hoverable = button.GetComponent<NavigationButtonHoverable>();
				if (hoverable != null)
				{
					hoverable.SectionReference = this;
					hoverable.SubsectionReference = subsection;
					hoverable.ButtonReference = button;
				}
			}
		}
	}
	
	protected virtual void Update()
	{
		// While a popup is open or buttons are blocked, no navigation key is read at all, back
		// included.
		if (!GamepadNavigationManager.Instance.IsPopupActive && !GamepadNavigationManager.Instance.ButtonsBlocked)
		{
			//Atnaujina kryziuko nuskaityma
			UpdateDPAD();
			
			//Atnaujina settings mygtuka
			UpdateSettingsButtonClick();
			
			//Atnaujina pagrindini mygtuka, pvz. Del ENTER ar A btn
			UpdateSelectedButtonClick();
			
			//Atnaujina back mygtuka, pvz. Del ESC ar B btn
			UpdateBackButtonClick();
		}
	}
	
	protected virtual void UpdateSettingsButtonClick()
	{
		// Works from any focus: it clicks the manager's settings button, not a focused one.
		if (Input.GetKeyUp(KeyCode.O) || Input.GetKeyUp(KeyCode.JoystickButton7))
		{
			GamepadNavigationManager.Instance.SettingsButton.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	protected virtual void UpdateSelectedButtonClick()
	{
		// Keys act on release, so holding accept clicks once.
		if (Input.GetKeyUp(KeyCode.JoystickButton0) || Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.Space))
		{
			PerformClickOnSelectedButton();
		}		
	}
	
	protected virtual void PerformClickOnSelectedButton(GameObject forcedButton = null)
	{
		if (focusedSubsection != null)
		{
			// A forced button is clicked in place of the focused one, but only while some
			// subsection has focus.
			GameObject clickedButton = forcedButton == null ? focusedSubsection.FocusedButton : forcedButton;
				
			if (clickedButton != null)
			{
				//Groja garso efektus
				PlaySounds(clickedButton);
			
				//Mygtuko animacijos is UIButtonTween.cs
				UIButtonTween[] buttonTweens = GetButtonTweens(clickedButton);
				// Only enabled tweens run here; the back path runs them all.
				foreach(UIButtonTween buttonTween in buttonTweens)
				{
					if (buttonTween.enabled)
					{
						buttonTween.OnClickPublic();
					}
				}
				
				UICheckbox uiCheckBox = GetUICheckbox(clickedButton);
				if (uiCheckBox != null)
				{
					GamepadNavigationParams navigationParams = uiCheckBox.GetComponent<GamepadNavigationParams>();
					// Toggles when the checkbox has no params, or when its child object is set,
					// currently inactive, and its back type is NONE; an active child or any other
					// back type leaves it as it is.
					if (navigationParams == null || (navigationParams.ChildReferenceObject != null && !navigationParams.ChildReferenceObject.activeInHierarchy && navigationParams.GarageBackType == GamepadNavigationParams.GarageBackButton.NONE)) 
						uiCheckBox.OnClickPublic();
				}
				
				UIButtonMessage[] buttonMessages = GetButtonMessages(clickedButton);			
				foreach(UIButtonMessage buttonMessage in buttonMessages)
				{
					if (buttonMessage.enabled)
					{
						buttonMessage.OnClickPublic();
					}
				}

				// The section switch runs last, after the button's own handlers.
				OpenSection(clickedButton);
			}
		}
	}
	
	protected virtual void UpdateBackButtonClick()
	{
		if (Input.GetKeyUp(KeyCode.JoystickButton1) || Input.GetKeyUp(KeyCode.Backspace) || Input.GetKeyUp(KeyCode.Escape))
		{
			if (back != null)
			{
				// Press and release sounds only; the loop below then calls OnClickPublic on each
				// enabled sound.
				PlaySounds(back, true);

				foreach(UIButtonSound buttonSound in GetButtonSounds(back))
				{
					if (buttonSound.enabled)
					{
						buttonSound.OnClickPublic();
					}
				}
				
				// Unlike the accept path, tweens here run whether enabled or not.
				foreach(UIButtonTween buttonTween in GetButtonTweens(back))
				{
					buttonTween.OnClickPublic();
				}

				OpenSection(back);
				
			}
		}
	}
	
	/// <summary>
	/// A button tagged with a section moves navigation there once it has been clicked.
	/// </summary>
	protected void OpenSection(GameObject button)
	{
		GamepadNavigationSection section = button.GetComponent<GamepadNavigationSection>();
		if (section != null)
		{
			section.OnClick();
			// The switch may turn this section off, and its coroutines with it, so a block it
			// set is lifted by the manager.
			GamepadNavigationManager manager = GamepadNavigationManager.Instance;
			if (manager.ButtonsBlocked)
			{
				manager.StartCoroutine(manager.UnblockButtons(0.3f));
			}
		}
	}
	
	protected void PlaySounds(GameObject focusedButton, bool withoutOnClick = false, bool playAcceptPress = true)
	{
		UIButtonSound[] sounds = GetButtonSounds(focusedButton);
		foreach(UIButtonSound sound in sounds)
		{
			if (sound.enabled)
			{
				// OnPress sounds play unless playAcceptPress is false, OnRelease sounds always
				// play, and OnClick sounds play unless withoutOnClick is true.
				switch (sound.trigger)
				{
					case UIButtonSound.Trigger.OnPress:
					{
						if (playAcceptPress)
							sound.OnPressPublic(true);
						break;
					}
					case UIButtonSound.Trigger.OnRelease:
					{
						sound.OnPressPublic(false);
						break;
					}
					case UIButtonSound.Trigger.OnClick:
					{
						if (!withoutOnClick)
							sound.OnClickPublic();
						break;
					}
				}
			}
		}
	}
	
	protected void UpdateDPAD()
	{
		UpdateDpadVertical();		
		UpdateDpadHorizontal();
	}
	
	protected void UpdateDpadVertical()
	{
		if (!dpadVerticalBlocked && !leftStickVerticalBlocked)
		{
			// Up means the D-pad at exactly 1, the stick at 0.5 or more, or a released up arrow; a
			// stick at 0.3 does nothing.
			if (Input.GetAxis("DPAD_Vertical") == 1 || Input.GetAxis("LeftStickMenu_Vertical") >= 0.5f || Input.GetKeyUp(KeyCode.UpArrow))
			{
				SetPreviousActiveSubsection();
				
				dpadVerticalBlocked = true;
				leftStickVerticalBlocked = true;
			}
			else if (Input.GetAxis("DPAD_Vertical") == -1 || Input.GetAxis("LeftStickMenu_Vertical") <= -0.5f || Input.GetKeyUp(KeyCode.DownArrow))
			{
				SetNextActiveSubsection();
								
				dpadVerticalBlocked = true;
				leftStickVerticalBlocked = true;
			}
		}
		
		// Both flags were set together, so the next move waits until each axis has read 0.
		if (Input.GetAxis("DPAD_Vertical") == 0)
		{
			dpadVerticalBlocked = false;
		}
		
		if (Input.GetAxis("LeftStickMenu_Vertical") == 0)
		{
			leftStickVerticalBlocked = false;
		}		
	}
	
	protected virtual void SetPreviousActiveSubsection()
	{
		if (focusedSubsection != null)
		{
			// With three subsections and focus on index 0, up gives -1 and wraps to index 2.
			int nextIndex = subsections.IndexOf(focusedSubsection) - 1;
			
			if (nextIndex >= 0)
			{
				SetActiveSubsection(nextIndex);
			}
			else
			{
				SetActiveSubsection(subsections.Count - 1);
			}
		}
		else
		{
			// With nothing focused, up starts at the last subsection and down at the first.
			SetActiveSubsection(subsections.Count - 1);
		}
		
	}
	
	protected virtual void SetNextActiveSubsection()
	{
		if (focusedSubsection != null)
		{
			// From the last of three, down gives 3 and wraps to index 0.
			int nextIndex = subsections.IndexOf(focusedSubsection) + 1;
			
			if (nextIndex <= subsections.Count - 1)
			{
				SetActiveSubsection(nextIndex);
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
	
	public void SetMouseHoveredActiveSubsection(GamepadNavigationSubsection subsectionRef, GameObject buttonRef)
	{
		OnFocusedButtonHoverLost();
		
		focusedSubsection = subsectionRef;
		
		// Hover lost is sent to the old subsection first; a subsection with no buttons marked
		// ReplaceWithSpecializedButtons is handed to the subclass hook instead of focusing a
		// button.
		if (focusedSubsection.Buttons.Count == 0 && focusedSubsection.ReplaceWithSpecializedButtons)
		{
			SpecializedButtonSetter(true);
		}
		else
		{
			int buttonIndex = focusedSubsection.Buttons.IndexOf(buttonRef);
			focusedSubsection.FocusedButton = GetMouseHoveredAvailableButton(buttonIndex);
			focusedSubsection.OnFocusedButtonHover(true);
		}
	}
		
	protected virtual GameObject GetMouseHoveredAvailableButton(int buttonIndex)
	{
		return focusedSubsection.Buttons[buttonIndex];
	}
	
	protected virtual void SetActiveSubsection(int index)
	{
		if (subsections.Count > 0)
		{
			// With a single subsection, focus moves only when none is focused yet, so repeated up
			// or down keeps its current button.
			if (subsections.Count > 1 || (subsections.Count == 1 && focusedSubsection == null))
			{
				if (focusedSubsection != null)
				{
					OnFocusedButtonHoverLost();
				
					// The subclass hook is told the old subsection lost focus before the new one
					// is set.
					SpecializedButtonSetter(false);
				}
				
				focusedSubsection = subsections[index];
				
				if (focusedSubsection.Buttons.Count == 0 && focusedSubsection.ReplaceWithSpecializedButtons)
				{
					SpecializedButtonSetter(true);
				}
				else
				{
					// A subsection with buttons starts at the button GetFirstAvailableButton
					// gives, not the one last used.
					focusedSubsection.FocusedButton = GetFirstAvailableButton();
					focusedSubsection.OnFocusedButtonHover(true);
				}
				
			}
		}
		else
		{
			Debug.LogError("Subsections are not initialized for " + gameObject.name + " GameObject.");			
		}
	}
	
	protected virtual void UpdateDpadHorizontal()
	{	
		if (!dpadHorizontalBlocked && !leftStickHorizontalBlocked)
		{
			// Left and right move within the focused subsection's buttons; at either end nothing
			// moves.
			if (Input.GetAxis("DPAD_Horizontal") == -1 || Input.GetAxis("LeftStickMenu_Horizontal") <= -0.5f || Input.GetKeyUp(KeyCode.LeftArrow))
			{
				SetPreviousActiveButton();
				
				dpadHorizontalBlocked = true;
				leftStickHorizontalBlocked = true;
			}
			else if (Input.GetAxis("DPAD_Horizontal") == 1 || Input.GetAxis("LeftStickMenu_Horizontal") >= 0.5f || Input.GetKeyUp(KeyCode.RightArrow))
			{
				SetNextActiveButton();
	
				dpadHorizontalBlocked = true;
				leftStickHorizontalBlocked = true;
			}
		}
		
		if (Input.GetAxis("DPAD_Horizontal") == 0)
		{
			dpadHorizontalBlocked = false;
		}
		
		if(Input.GetAxis("LeftStickMenu_Horizontal") == 0)
		{
			leftStickHorizontalBlocked = false;
		}
	}
	
	protected virtual void SetPreviousActiveButton()
	{
		// With no subsection focused yet, the first one takes the focus.
		if (focusedSubsection == null)
		{
			SetActiveSubsection(0);
		}
		else if (focusedSubsection.FocusedButton != null)
		{
			// On the first button this gives -1 and focus stays put.
			int nextIndex = focusedSubsection.Buttons.IndexOf(focusedSubsection.FocusedButton) - 1;
			
			if (nextIndex >= 0)
			{
				SetActiveButton(nextIndex);
			}
		}
		else
		{
			// A focused subsection with no focused button starts at its first button.
			SetActiveButton(0);
		}
	}

	protected virtual void SetNextActiveButton()
	{
		if (focusedSubsection == null)
		{
			SetActiveSubsection(0);
		}
		else if (focusedSubsection.FocusedButton != null)
		{
			int nextIndex = focusedSubsection.Buttons.IndexOf(focusedSubsection.FocusedButton) + 1;
			
			if (nextIndex <= focusedSubsection.Buttons.Count - 1)
			{
				SetActiveButton(nextIndex);
			}
		}
		else
		{
			SetActiveButton(0);
		}
	}
		
	protected void SetActiveButton(int index)
	{
		if (focusedSubsection.Buttons.Count > 0)
		{
			// With one button, a press changes nothing once it is focused.
			if (focusedSubsection.Buttons.Count > 1 || (focusedSubsection.Buttons.Count == 1 && focusedSubsection.FocusedButton == null))
			{
				if (focusedSubsection.FocusedButton != null)
				{
					OnFocusedButtonHoverLost();
				}
				
				focusedSubsection.FocusedButton = focusedSubsection.Buttons[index];
				focusedSubsection.OnFocusedButtonHover(true);
			}
		}
		else
		{
			if (!focusedSubsection.ReplaceWithSpecializedButtons)
			{
				// An empty button list is an error only when the subsection isn't marked
				// ReplaceWithSpecializedButtons.
				Debug.LogError("Buttons are not ignored and initialized for " + focusedSubsection.gameObject.name + " GameObject. Either initialize buttons or set IgnoreButtons value to TRUE.");
			}
		}	
	}
	
	public virtual void OnFocusedButtonHoverLost()
	{
		if (focusedSubsection != null)
		{
			focusedSubsection.OnFocusedButtonHover(false);
		}
	}
	
	protected UIButtonSound[] GetButtonSounds(GameObject go) { return go.GetComponents<UIButtonSound>(); }
	
	protected UIButtonTween[] GetButtonTweens(GameObject go){ return go.GetComponents<UIButtonTween>(); }

	protected UIButtonMessage[] GetButtonMessages(GameObject go){ return go.GetComponents<UIButtonMessage>(); }
	
	protected UICheckbox GetUICheckbox(GameObject go) { return go.GetComponent<UICheckbox>(); }
	
	/// <summary>
	/// The manager calls this when the section becomes active; focus starts on the last subsection.
	/// </summary>
	public virtual void Activate()
	{
		SetActiveSubsection(subsections.Count - 1);
	}
	
	/// <summary>
	/// Clears the hover and the remembered button, so the next Activate starts afresh.
	/// </summary>
	public virtual void Deactivate()
	{
		ResetActiveSubsection();
	}

	protected virtual GameObject GetFirstAvailableButton(int startingIndex = 0)
	{
		return focusedSubsection.Buttons[0];
	}
	
	/// <summary>
	/// Empty here; called with true when focus enters a subsection with no buttons marked
	/// ReplaceWithSpecializedButtons, and with false when SetActiveSubsection leaves a focused
	/// subsection.
	/// </summary>
	protected virtual void SpecializedButtonSetter(bool state){}
	
	private void ResetActiveSubsection()
	{
		if (focusedSubsection != null)
		{
			OnFocusedButtonHoverLost();
			focusedSubsection.FocusedButton = null;
		}
		
		focusedSubsection = null;
	}
}
