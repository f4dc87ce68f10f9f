/*
 * Settings counterpart of the hover forwarder: a mouse entering this object focuses its settings
 * subsection in the main settings section if one is set, or else in the in-game settings section;
 * with neither set nothing happens.
 */
using UnityEngine;

public class NavigationButtonHoverableSettings : MonoBehaviour 
{
	private GamepadNavigationSubsectionSettings settingsSubsectionReference;
	public GamepadNavigationSubsectionSettings SettingsSubsectionReference
	{
		get { return settingsSubsectionReference; }
		set { settingsSubsectionReference = value; }
	}
	
	private GamepadNavigation_Settings settingsSectionReference;
	public GamepadNavigation_Settings SettingsSectionReference
	{
		get { return settingsSectionReference; }
		set { settingsSectionReference = value; }
	}
	
	private GamepadNavigation_IngameSettings ingameSettingsSectionReference;
	public GamepadNavigation_IngameSettings IngameSettingsSectionReference
	{
		get { return ingameSettingsSectionReference; }
		set { ingameSettingsSectionReference = value; }
	}
	
	void OnMouseEnter()
	{
		// The main settings reference is checked first, so it wins when both are set.
		if (settingsSectionReference != null)
		{
			settingsSectionReference.SetMouseHoveredActiveSubsection(settingsSubsectionReference);
		}
		else if (ingameSettingsSectionReference != null)
		{
			ingameSettingsSectionReference.SetMouseHoveredActiveSubsection(settingsSubsectionReference);
		}
	}
}
