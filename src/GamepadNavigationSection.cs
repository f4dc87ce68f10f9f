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
	/// The section the tag opens: it is switched on first, so that it wakes and learns its type
	/// even when a reload switched it off before it ever woke.
	/// </summary>
	[SerializeField]
	private GamepadNavigation section;

	/// <summary>
	/// A back button tagged with the opener of a section goes back to the sections that were
	/// current when that opener was clicked.
	/// </summary>
	[SerializeField]
	private GamepadNavigationSection opener;

	private GamepadNavigation.Section openedFromSectionType;
	private GamepadNavigationParams.GarageBackButton openedFromCareerSectionType;
	private GamepadNavigation.Section openedFromPreviousSectionType;
	private GamepadNavigationParams.GarageBackButton openedFromPreviousCareerSectionType;

	/// <summary>
	/// Opening the tagged object moves navigation to its section: the current section and career
	/// type become the previous ones, and the enabled sections are reloaded.
	/// </summary>
	public void OnClick()
	{
		GamepadNavigationManager manager = GamepadNavigationManager.Instance;
		if (opener == null && sectionType == manager.CurrentActiveSectionType && careerSectionType == manager.CurrentActiveCareerSectionType)
		{
			// Already there: nothing moves.
			return;
		}
		if (section != null)
		{
			section.gameObject.SetActive(true);
		}
		if (opener != null)
		{
			manager.CurrentActiveSectionType = opener.openedFromSectionType;
			manager.CurrentActiveCareerSectionType = opener.openedFromCareerSectionType;
			manager.PreviouslyActiveSectionType = opener.openedFromPreviousSectionType;
			manager.PreviouslyActiveCareerSectionType = opener.openedFromPreviousCareerSectionType;
		}
		else
		{
			openedFromSectionType = manager.CurrentActiveSectionType;
			openedFromCareerSectionType = manager.CurrentActiveCareerSectionType;
			openedFromPreviousSectionType = manager.PreviouslyActiveSectionType;
			openedFromPreviousCareerSectionType = manager.PreviouslyActiveCareerSectionType;
			manager.PreviouslyActiveSectionType = manager.CurrentActiveSectionType;
			manager.PreviouslyActiveCareerSectionType = manager.CurrentActiveCareerSectionType;
			manager.CurrentActiveSectionType = sectionType;
			manager.CurrentActiveCareerSectionType = careerSectionType;
		}
		manager.ReloadEnabledSections();
	}
}
