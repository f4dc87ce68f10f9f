/*
 * Forwards a mouse entering this object to its section, which focuses the given subsection and
 * button; the references are set by GamepadNavigation.InitializeHoverableData, and until then
 * hovering does nothing.
 */
using UnityEngine;

public class NavigationButtonHoverable : MonoBehaviour 
{
	private GamepadNavigationSubsection subsectionReference;
	public GamepadNavigationSubsection SubsectionReference
	{
		get { return subsectionReference; }
		set { subsectionReference = value; }
	}
	
	private GamepadNavigation sectionReference;
	public GamepadNavigation SectionReference
	{
		get { return sectionReference; }
		set { sectionReference = value; }
	}
	
	private GameObject buttonReference;
	public GameObject ButtonReference 
	{
		get { return buttonReference; }
		set { buttonReference = value; }
	}

	
	void OnMouseEnter()
	{
		if (sectionReference != null)
		{
			sectionReference.SetMouseHoveredActiveSubsection(subsectionReference, buttonReference);
		}
	}
	
	
}
