using UnityEngine;

/// <summary>
/// Inspector tag giving the section and career back type for an object.
/// </summary>
public class GamepadNavigationSection : MonoBehaviour 
{
	[SerializeField]
	private GamepadNavigation.Section sectionType;
	public GamepadNavigation.Section SectionType
	{
		get { return sectionType; }
	}
	
	[SerializeField]
	private GamepadNavigationParams.GarageBackButton careerSectionType;
	public GamepadNavigationParams.GarageBackButton CareerSectionType
	{
		get { return careerSectionType; }
	}

	/// <summary>
	/// Opening the tagged object moves navigation to its section: the current section and career
	/// type become the previous ones, and the enabled sections are reloaded.
	/// </summary>
	public void OnClick()
	{
		GamepadNavigationManager manager = GamepadNavigationManager.Instance;
		manager.PreviouslyActiveSectionType = manager.CurrentActiveSectionType;
		manager.PreviouslyActiveCareerSectionType = manager.CurrentActiveCareerSectionType;
		manager.CurrentActiveSectionType = sectionType;
		manager.CurrentActiveCareerSectionType = careerSectionType;
		manager.ReloadEnabledSections();
	}
}
