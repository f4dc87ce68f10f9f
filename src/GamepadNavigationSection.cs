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
}
