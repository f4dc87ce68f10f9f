// Keyboard and gamepad navigation of the menu scene: a section per panel with its subsections
// and buttons, the buttons that move navigation to another section (and wake it), and mouse hover
// relays. The popups' sections are not the manager's: they live and die with their popup.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Section = GamepadNavigation.Section;
using BackType = GamepadNavigationParams.GarageBackButton;

public static partial class Scenes
{
	/// <summary>
	/// Sections are added to the list in build order, which is the order the manager receives.
	/// </summary>
	static void Navigation(Transform ui, GamepadNavigationManager manager) {
		// Paths are relative to the UI root; a missing path fails with a null reference.
		GameObject At(string path) { return ui.Find(path).gameObject; }
		GameObject[] All(params string[] paths) { return paths.Select(At).ToArray(); }
		var sections = new List<GamepadNavigation>();

		var main = NavSection<GamepadNavigation_Main>(At("MainMenu"), null, sections,
			All("MainMenu/HowToPlayButton", "MainMenu/PlaylistButton", "MainMenu/AchievementsButton", "MainMenu/NewsButton", "MainMenu/QuitButton"),
			All("MainMenu/CareerButton", "MainMenu/SingleButton", "MainMenu/TimeButton"));

		// Only children with a UICheckbox count, which excludes Back. ToArray runs before
		// NavSection adds its "Nav" child under the same panel.
		var cups = Enumerable.Range(0, At("CareerCups").transform.childCount).Select(i => At("CareerCups").transform.GetChild(i).gameObject)
			.Where(g => g.GetComponent<UICheckbox>() != null).ToArray();
		// A single row holds every cup box.
		var careerRace = NavSection<GamepadNavigation_CareerRace>(At("CareerCups"), At("CareerCups/Back"), sections, cups);
		Set(careerRace, "careerGarage", At("CareerCups").GetComponent<CareerGarage>());
		// Row 0 is the only row, the cups.
		Set(careerRace, "cupsSubsection", careerRace.Subsections[0]);
		Tag(At("CareerCups/Back"), Section.MAIN, main);

		var careerSubmenu = NavSection<GamepadNavigation_CareerSubmenu>(At("CareerPanel"), At("CareerPanel/Back"), sections, All("CareerPanel/CareerGarageButton", "CareerPanel/StartCareer"));
		Tag(At("CareerPanel/Back"), Section.CAREER_RACE, careerRace);
		// Cup boxes are named "Cup" plus the cup name. For "CupX", Substring(3) gives "X", which
		// must name a BackType member or Enum.Parse throws.
		foreach (GameObject cup in cups) Tag(cup, Section.CAREER_SUBMENU, careerSubmenu, (BackType)System.Enum.Parse(typeof(BackType), cup.name.Substring(3)));

		// For example, prefix "SinglePanel/Single" and a track's scene give the radio box RadioBox
		// made for that track.
		GameObject[] tracks(string prefix) { return Tracks.Select(t => At(prefix + t.scene)).ToArray(); }
		var difficulty = All("SinglePanel/VeryEasy", "SinglePanel/Easy", "SinglePanel/Medium", "SinglePanel/Hard");
		// Four rows: tracks, laps, difficulty, and the bottom three buttons.
		var singleNav = NavSection<GamepadNavigation_SingleRace>(At("SinglePanel"), At("SinglePanel/Back"), sections,
			tracks("SinglePanel/Single"), All("SinglePanel/LapsButton"), difficulty,
			All("SinglePanel/EnemiesButton", "SinglePanel/SingleGarageButton", "SinglePanel/StartSingle"));
		// Row 2 is the difficulty row built above.
		Set(singleNav, "difficultySubsection", singleNav.Subsections[2]);
		Tag(At("SinglePanel/Back"), Section.MAIN, main);

		var timeNav = NavSection<GamepadNavigation_TimeTrial>(At("TimePanel"), At("TimePanel/Back"), sections,
			tracks("TimePanel/Time"), All("TimePanel/TimeGarageButton", "TimePanel/StartTime"));
		Tag(At("TimePanel/Back"), Section.MAIN, main);

		// Each garage back button leads to one of these sections; a section missing here would
		// throw in GarageNavigation.
		var garage = GarageNavigation(At("Garage"), sections, new Dictionary<Section, GamepadNavigation> {
			{ Section.SINGLE_RACE, singleNav }, { Section.TIME_TRIAL, timeNav }, { Section.CAREER_SUBMENU, careerSubmenu } });
		foreach (string button in new[] { "CareerPanel/CareerGarageButton", "SinglePanel/SingleGarageButton", "TimePanel/TimeGarageButton" })
			Tag(At(button), Section.GARAGE, garage);
		Tag(At("MainMenu/HowToPlayButton"), Section.HOW_TO_PLAY, HowToPlayNavigation(At("HowToPlayPanel"), sections, main));
		// Settings opens as a POPUP section, and the tag is kept so the settings Back can refer to
		// it.
		var settingsTag = Tag(At("SettingsButton"), Section.POPUP, SettingsNavigation(At("SettingsPanel"), sections));
		// Back from settings goes to the sections that were current when they opened.
		Set(Tag(At("SettingsPanel/Back"), Section.UNDEFINED), "opener", settingsTag);

		// The row holds only the Random entry; the songs go to "tracks" instead.
		var playlist = NavSection<GamepadNavigation_Playlist>(At("PlaylistPanel"), At("PlaylistPanel/Back"), sections, All("PlaylistPanel/Songs/Random"));
		// Song names count from 1, matching PlaylistPanel's naming.
		Set(playlist, "tracks", Songs.Select((s, i) => At("PlaylistPanel/Songs/Song" + (i + 1)).GetComponent<MediaItem>()).ToList());
		Tag(At("MainMenu/PlaylistButton"), Section.POPUP, playlist);
		Tag(At("PlaylistPanel/Back"), Section.MAIN, main);
		Tag(At("MainMenu/CareerButton"), Section.CAREER_RACE, careerRace);
		Tag(At("MainMenu/SingleButton"), Section.SINGLE_RACE, singleNav);
		Tag(At("MainMenu/TimeButton"), Section.TIME_TRIAL, timeNav);

		// A null list keeps these sections out of the manager; No acts as back.
		foreach (string popup in new[] { "Popup", "Popup2" }) {
			var p = NavSection<GamepadNavigation_Popup>(At(popup), At(popup + "/No"), null, All(popup + "/Yes", popup + "/No"));
			// Yes is the accept button.
			Set(p, "accept", At(popup + "/Yes"));
		}

		// The top bar comes last, so a section switch lands on the panel's own section.
		NavSection<GamepadNavigation_Top>(ui.gameObject, null, sections, All("SettingsButton"));
		// These manager fields are set after every section exists.
		Set(manager, "mainMenu", At("MainMenu"));
		Set(manager, "settingsButton", At("SettingsButton"));
		// The manager gets the same list object that every section above was added to.
		Set(manager, "sections", sections);
	}

	/// <summary>A section on its own object under the panel it navigates, with a subsection per row;
	/// one of the manager's when a list is given.</summary>
	static T NavSection<T>(GameObject panel, GameObject back, List<GamepadNavigation> sections, params GameObject[][] rows) where T : GamepadNavigation {
		// Each section lives on a "Nav" object under its panel, and its rows become subsections
		// Row0, Row1 and so on.
		var nav = Go("Nav", panel.transform);
		T section = Add<T>(nav);
		Set(section, "back", back);
		// Each row is made into a subsection under the "Nav" object, named by its position.
		Set(section, "subsections", rows.Select((row, i) => Subsection(nav.transform, "Row" + i, row)).ToList());
		// Without a list, the section is built and wired but not registered with the manager.
		if (sections != null) sections.Add(section);
		return section;
	}

	/// <summary>
	/// Builds one subsection from its buttons; the specialized flag is set only for the garage's
	/// ship row.
	/// </summary>
	static GamepadNavigationSubsection Subsection(Transform nav, string name, GameObject[] buttons, bool specialized = false) {
		var sub = Add<GamepadNavigationSubsection>(Go(name, nav));
		Set(sub, "buttons", buttons.ToList());
		Set(sub, "replaceWithSpecializedButtons", specialized);
		// A button listed in more than one subsection gets only one hover relay.
		foreach (GameObject b in buttons)
			if (b.GetComponent<NavigationButtonHoverable>() == null) Add<NavigationButtonHoverable>(b);
		return sub;
	}

	/// <summary>Marks a button as opening a section; it comes after the button's other scripts.</summary>
	static GamepadNavigationSection Tag(GameObject button, Section section, GamepadNavigation opens = null, BackType career = BackType.NONE) {
		// Each tag records the section type, the career back type (NONE unless given) and the
		// navigation it opens, which may be null.
		var tag = Add<GamepadNavigationSection>(button);
		Set(tag, "sectionType", section);
		Set(tag, "careerSectionType", career);
		Set(tag, "section", opens);
		return tag;
	}

	/// <summary>
	/// Builds the garage's back buttons and its navigation section; ShipGarage must have run, since
	/// the buttons and items are read from the panel.
	/// </summary>
	static GamepadNavigation GarageNavigation(GameObject garage, List<GamepadNavigation> sections, Dictionary<Section, GamepadNavigation> backTo) {
		Transform root = garage.transform;
		var backs = new List<GameObject>();
		// Each back button fades the garage out in reverse and disables it. It records its back
		// type and is tagged with the section to return to.
		void Back(string name, BackType type, Section section, BackType career) {
			var b = Button(root, name);
			Add<UIButtonTween>(b, t => { t.tweenTarget = garage; t.playDirection = Direction.Reverse; t.disableWhenFinished = UIButtonTween.DisableCondition.DisableAfterReverse; });
			Set(Add<GamepadNavigationParams>(b), "garageBackType", type);
			Tag(b, section, backTo[section], career);
			backs.Add(b);
		}
		Back("BackToSingle", BackType.SINGLE_RACE, Section.SINGLE_RACE, BackType.NONE);
		Back("BackToTime", BackType.TIME_TRIAL, Section.TIME_TRIAL, BackType.NONE);
		foreach (CupModel cup in Cups()) {
			// Here the cup's name is parsed directly, without the "Cup" prefix the cup boxes
			// carry.
			BackType type = (BackType)System.Enum.Parse(typeof(BackType), cup.name);
			Back("BackTo" + cup.name, type, Section.CAREER_SUBMENU, type);
		}
		// The section is added by hand rather than through NavSection, because it needs the ship
		// buttons and the back buttons.
		var nav = Go("Nav", root);
		var section = Add<GamepadNavigation_Garage>(nav);
		Set(section, "previousShip", root.Find("LeftButton").gameObject);
		Set(section, "nextShip", root.Find("RightButton").gameObject);
		Set(section, "selectShip", root.Find("Select").gameObject);
		Set(section, "buyShip", root.Find("Buy").gameObject);
		Set(section, "lockedShip", root.Find("Locked").gameObject);
		Set(section, "backButtons", backs);
		// The upgrade items come from PlayerShipGarage's list, in the order ShipGarage built them.
		GameObject[] items = root.GetComponent<PlayerShipGarage>().items.Select(i => i.gameObject).ToArray();
		// The ship row has no buttons and is marked specialized; the second row holds the
		// upgrades.
		Set(section, "subsections", new List<GamepadNavigationSubsection> {
			Subsection(nav.transform, "Ships", new GameObject[0], true),
			Subsection(nav.transform, "Upgrades", items),
		});
		sections.Add(section);
		return section;
	}

	/// <summary>Pages with arrows: an arrow brings the next page in, takes its own page out and
	/// tells the navigation.</summary>
	static GamepadNavigation HowToPlayNavigation(GameObject panel, List<GamepadNavigation> sections, GamepadNavigation main) {
		// Back is both the section's back button and its only row.
		var nav = NavSection<GamepadNavigation_HowToPlay>(panel, panel.transform.Find("Back").gameObject, sections, new[] { panel.transform.Find("Back").gameObject });
		Tag(panel.transform.Find("Back").gameObject, Section.MAIN, main);
		// Three pages, each with a "HOW TO PLAY i/3" label, a 0.2 s fade-in and a reference to
		// this section.
		var pages = Enumerable.Range(1, 3).Select(i => {
			var page = Add<GamepadNavigationHowToPlayPage>(Go("Page" + i, panel.transform));
			Label(page.transform, "PageText", "HOW TO PLAY " + i + "/3");
			Add<TweenAlpha>(page.gameObject, t => { t.enabled = false; t.from = 0; t.to = 1; t.duration = 0.2f; });
			Set(page, "gamepadNavigationReference", nav);
			return page;
		}).ToList();
		// An arrow brings the target page in, fades its own page out and disables it, then sends
		// ChangePage to its own page.
		void Arrow(GamepadNavigationHowToPlayPage page, GamepadNavigationHowToPlayPage to, string field, string name) {
			GameObject arrow = Button(page.transform, name);
			Add<UIButtonTween>(arrow, t => { t.tweenTarget = to.gameObject; t.ifDisabledOnPlay = UIButtonTween.EnableCondition.EnableThenPlay; });
			Add<UIButtonTween>(arrow, t => { t.tweenTarget = page.gameObject; t.playDirection = Direction.Reverse; t.disableWhenFinished = UIButtonTween.DisableCondition.DisableAfterReverse; });
			Add<UIButtonMessage>(arrow, m => { m.target = page.gameObject; m.functionName = "ChangePage"; });
			Set(page, field, arrow);
		}
		// Page 1 gets only a right arrow, page 3 only a left one, and page 2 both.
		for (int i = 0; i < pages.Count; i++) {
			if (i > 0) Arrow(pages[i], pages[i - 1], "arrowLeft", "ArrowLeft");
			if (i < pages.Count - 1) Arrow(pages[i], pages[i + 1], "arrowRight", "ArrowRight");
		}
		Set(nav, "pages", pages);
		return nav;
	}

	static GamepadNavigation SettingsNavigation(GameObject panel, List<GamepadNavigation> sections) {
		Transform root = panel.transform;
		// The credits screen fades in from 0 to 1. Its own UIButtonTween plays that fade in
		// reverse and disables the screen; it starts hidden.
		var credits = Go("CreditsScreen", root);
		Add<TweenAlpha>(credits, t => { t.enabled = false; t.from = 0; t.to = 1; });
		Add<UIButtonTween>(credits, t => { t.tweenTarget = credits; t.playDirection = Direction.Reverse; t.disableWhenFinished = UIButtonTween.DisableCondition.DisableAfterReverse; });
		credits.SetActive(false);
		Add<UIButtonTween>(Button(root, "SettingsCredits"), t => { t.tweenTarget = credits; t.ifDisabledOnPlay = UIButtonTween.EnableCondition.EnableThenPlay; });
		// Seven rows, each matched by a "Selector" sprite numbered from 0 and a settings
		// subsection named Row0 to Row6.
		string[][] rows = {
			new[] { "MusicOn", "MusicVolume" }, new[] { "SoundOn", "SoundVolume" }, new[] { "Vibrations" }, new[] { "Equalizer" },
			new[] { "AutoCorrect" }, new[] { "Keyboard", "Gamepad", "Sensitivity" }, new[] { "SettingsCredits" },
		};
		var nav = Go("Nav", root);
		var section = Add<GamepadNavigation_Settings>(nav);
		Set(section, "back", root.Find("Back").gameObject);
		// The plain subsection list is left empty; the rows go to settingsSubsections instead.
		Set(section, "subsections", new List<GamepadNavigationSubsection>());
		Set(section, "creditsScreen", credits);
		// The how-to-play panel is a sibling under the UI root and exists because MainMenuExtras
		// ran before Navigation.
		Set(section, "howToPlayScreen", panel.transform.parent.Find("HowToPlayPanel").gameObject);
		Set(section, "selectors", rows.Select((r, i) => Sprite(root, "Selector" + i).gameObject).ToList());
		Set(section, "settingsSubsections", SettingRows(root, nav.transform, "Row", rows));
		sections.Add(section);
		return section;
	}
}
