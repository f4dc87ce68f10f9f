/*
 * Singleton that decides which navigation sections take input. ReloadEnabledSections switches on
 * the sections whose type matches the current section type, plus TOP sections, switches the rest
 * off, collects those active in the hierarchy and moves activation among them. Current and
 * previous section and career types are set from outside. The popup and block flags are read by
 * each section's Update to suspend input, and the coroutines here clear them after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GamepadNavigationManager : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake, so it is null before this object wakes and the last one to wake wins.
	/// </summary>
	private static GamepadNavigationManager _instance;
	public static GamepadNavigationManager Instance
	{
		get { return _instance; }
	}
	
	[SerializeField]
	private GameObject mainMenu;
	
	[SerializeField]
	private GameObject settingsButton;
	public GameObject SettingsButton
	{
		get { return settingsButton; }
	}
	
	[SerializeField]
	private List<GamepadNavigation> sections;
	
	[SerializeField]
	private GamepadNavigation.Section currentActiveSectionType;
	public GamepadNavigation.Section CurrentActiveSectionType
	{
		get { return currentActiveSectionType; }
		set { currentActiveSectionType = value; }
	}
	
	[SerializeField]
	private GamepadNavigationParams.GarageBackButton currentActiveCareerSectionType;
	public GamepadNavigationParams.GarageBackButton CurrentActiveCareerSectionType
	{
		get { return currentActiveCareerSectionType; }
		set { currentActiveCareerSectionType = value; }
	}
			
	[SerializeField]
	private GamepadNavigation.Section previouslyActiveSectionType;
	public GamepadNavigation.Section PreviouslyActiveSectionType
	{
		get { return previouslyActiveSectionType; }
		set { previouslyActiveSectionType = value; }
	}
	
	[SerializeField]
	private GamepadNavigationParams.GarageBackButton previouslyActiveCareerSectionType;
	public GamepadNavigationParams.GarageBackButton PreviouslyActiveCareerSectionType
	{
		get { return previouslyActiveCareerSectionType; }
		set { previouslyActiveCareerSectionType = value; }
	}
	
	private List<GamepadNavigation> enabledSections = new List<GamepadNavigation>();
	private GamepadNavigation activeSection;

	[SerializeField]
	private bool isPopupActive;
	public bool IsPopupActive
	{
		get { return isPopupActive; }
		set { isPopupActive = value; }
	}
	
	[SerializeField]
	private bool buttonsBlocked;
	public bool ButtonsBlocked
	{
		get { return buttonsBlocked; }
		set { buttonsBlocked = value; }
	}

	[SerializeField]
	private bool settingsOpened;
	public bool SettingsOpened
	{
		get { return settingsOpened; }
		set { settingsOpened = value; }
	}
	
	private void Awake() 
	{
		_instance = this;
	}
	
	private void Start()
	{
		// Left UNDEFINED, the menu starts at MAIN and reloads; set to another type, the main menu
		// object is switched off after 0.501 s; MAIN itself reloads nothing here.
		if (currentActiveSectionType == GamepadNavigation.Section.UNDEFINED)
		{
			currentActiveSectionType = GamepadNavigation.Section.MAIN;
			ReloadEnabledSections();
		}
		else if (currentActiveSectionType != GamepadNavigation.Section.MAIN)
		{
			StartCoroutine(DisableGameObject(mainMenu, 0.501f));
		}
	}
	
	public void ReloadEnabledSections(bool disable = false)
	{
		// With disable true, matching sections are switched off too, so every section ends up off.
		ReenableSections(disable);
		
		enabledSections.Clear();
		
		// activeInHierarchy leaves out a section whose own object is on but whose parent is off.
		enabledSections = sections.FindAll(delegate(GamepadNavigation s) 
		{ 
			return s.gameObject.activeInHierarchy; }
			);
		
		// With no active section yet, this needs at least one enabled section.
		SetNextActiveSection(true);
	}
	
	private void ReenableSections(bool disable)
	{
		foreach (GamepadNavigation s in sections)
		{
			if (s.SectionType == currentActiveSectionType || s.SectionType == GamepadNavigation.Section.TOP)
			{
				s.gameObject.SetActive(!disable);
			}
			else
			{
				s.gameObject.SetActive(false);
			}
		}
	}
	
	private void SetNextActiveSection(bool forward)
	{
		if (activeSection != null)
		{
			// A lone enabled section that is not the active one takes over from it.
			if (enabledSections.Count > 1 || (enabledSections.Count == 1 && !enabledSections.Contains(activeSection)))
			{
				CycleThroughSections(forward);
			}
		}
		else
		{
			//Activation will be performed in SetNewActiveSection
			SetNewActiveSection(forward ? enabledSections[0] : enabledSections[enabledSections.Count - 1]);
		}
	}
	
	private void CycleThroughSections(bool forward)
	{
		int newSectionIndex = 0;

		// Forward from the last of three wraps to 0. If the active section is no longer enabled,
		// IndexOf gives -1: forward goes to index 0, backward to the last.
		int currentSectionIndex = enabledSections.IndexOf(activeSection);
		
		if (forward)
		{
			if (currentSectionIndex < enabledSections.Count - 1)
			{
				newSectionIndex = currentSectionIndex + 1;
			}
		}
		else 
		{
			if (currentSectionIndex > 0)
			{
				newSectionIndex = currentSectionIndex - 1;
			}
			else
			{
				newSectionIndex = enabledSections.Count - 1;
			}
		}
							
		SetNewActiveSection(enabledSections[newSectionIndex]);
	}
	
	private void SetNewActiveSection(GamepadNavigation section)
	{
		if (activeSection != null)
		{
			// The old section drops its focus and hover before the new one takes focus.
			activeSection.Deactivate();
		}
		
		activeSection = section;
		
		activeSection.Activate();		
	}
	
	public IEnumerator DisableGameObject(GameObject go, float timeInSeconds = 0.5f, bool disableRecursively = true)
	{
		yield return new WaitForSeconds(timeInSeconds);
		
		if (disableRecursively)
		{
			// NGUITools.SetActive sets the children's own active state as well; go.SetActive sets
			// only the object's.
			NGUITools.SetActive(go, false);
		}
		else
		{
			go.SetActive(false);
		}
	}
	
	public IEnumerator UnblockButtons(float timeInSeconds = 0.5f)
	{
		yield return new WaitForSeconds(timeInSeconds);
		
		buttonsBlocked = false;
	}
	
	public IEnumerator UnblockButtonsFromSettings(float timeInSeconds = 0.5f)
	{
		yield return new WaitForSeconds(timeInSeconds);
		
		buttonsBlocked = false;
		// Unlike UnblockButtons, this also clears the popup flag.
		isPopupActive = false;
	}
	
	
}
