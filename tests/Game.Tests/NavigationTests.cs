/*
 * Drives the menu with keyboard and gamepad keys and checks which button has focus, read from each
 * section's active GamepadNavigation component. It also checks which section
 * GamepadNavigationManager reports as current and as previous. The tests cover moving between
 * buttons and the edges of each row, and opening and closing sections with Return, Escape,
 * Backspace or the joystick buttons. They also cover popups that take the keys while open and the
 * return to the right panel after a race. Each key press lasts one frame and is followed by 20
 * more, so each step has settled before the next check.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class NavigationTests
{
	static GameObject Focused<T>() where T : GamepadNavigation {
		T nav = Object.FindObjectOfType<T>();
		Assert.True(nav != null, typeof(T).Name + " is not active");
		// Null when no subsection has focus; the Assert fails first if no component of that type
		// is active.
		return nav.FocusedSubsection == null ? null : nav.FocusedSubsection.FocusedButton;
	}

	static void Menu() {
		GameRun.Reset();
		// Skips the first-launch prompt, so the main focus is ready.
		PlayerPrefs.SetInt("HowToPlayPush", 1);
		GameRun.ToMenu();
	}

	[Fact]
	public void ArrowsMoveTheFocusAndReturnOpensTheSection() {
		Menu();
		Assert.Equal("CareerButton", Focused<GamepadNavigation_Main>().name);
		// Focus colours a button green; losing focus gives it white back.
		Assert.Equal(Color.green, GameRun.Find<UISprite>("CareerButton").color);
		// Left on the first button leaves the focus there.
		GameRun.Key("LeftArrow");
		Assert.Equal("CareerButton", Focused<GamepadNavigation_Main>().name);
		GameRun.Key("RightArrow");
		GameRun.Key("RightArrow");
		GameRun.Key("RightArrow");
		// Three right presses reach TimeButton, and down moves to the second row.
		Assert.Equal("TimeButton", Focused<GamepadNavigation_Main>().name);
		Assert.Equal(Color.white, GameRun.Find<UISprite>("CareerButton").color);
		GameRun.Key("DownArrow");
		Assert.Equal("HowToPlayButton", Focused<GamepadNavigation_Main>().name);
		GameRun.Key("UpArrow");
		GameRun.Key("UpArrow");
		// After two up presses the focus is still on HowToPlayButton.
		Assert.Equal("HowToPlayButton", Focused<GamepadNavigation_Main>().name);

		GameRun.Key("DownArrow");
		GameRun.Key("RightArrow");
		// Return opens the focused section; the main navigation switches off and the single-race
		// navigation focuses EnemiesButton.
		GameRun.Key("Return");
		Assert.True(GameRun.Active("SinglePanel"));
		Assert.Equal(GamepadNavigation.Section.SINGLE_RACE, GamepadNavigationManager.Instance.CurrentActiveSectionType);
		Assert.Equal(GamepadNavigation.Section.MAIN, GamepadNavigationManager.Instance.PreviouslyActiveSectionType);
		Assert.Null(Object.FindObjectOfType<GamepadNavigation_Main>());
		Assert.Equal("EnemiesButton", Focused<GamepadNavigation_SingleRace>().name);

		// Escape closes the section, and the main focus goes back to CareerButton.
		GameRun.Key("Escape");
		Assert.False(GameRun.Active("SinglePanel"));
		Assert.Equal(GamepadNavigation.Section.MAIN, GamepadNavigationManager.Instance.CurrentActiveSectionType);
		Assert.Equal("CareerButton", Focused<GamepadNavigation_Main>().name);
		GameRun.NoErrors();
	}

	[Fact]
	public void APopupTakesTheKeysUntilItCloses() {
		Menu();
		// A popup opened from code needs a few frames to show.
		MenuModel.Instance.achievementPopupShow();
		GameRun.Step(10);
		Assert.True(GameRun.Active("Popup"));
		// While the popup is open, the arrows leave the main focus alone.
		GameRun.Key("RightArrow");
		Assert.Equal("CareerButton", Focused<GamepadNavigation_Main>().name);
		// Return only answers the popup: it closes, and the focused CareerButton is not clicked,
		// so the cups stay closed.
		GameRun.Key("Return");
		Assert.False(GameRun.Active("Popup"));
		Assert.False(GameRun.Active("CareerCups"));
		// Afterwards the arrows move the main focus again.
		GameRun.Key("RightArrow");
		Assert.Equal("SingleButton", Focused<GamepadNavigation_Main>().name);
	}

	[Fact]
	public void GarageArrowsSwitchShipsAndBackspaceReturns() {
		Menu();
		// Right and Return open the single race; right and Return again open the garage.
		GameRun.Key("RightArrow");
		GameRun.Key("Return");
		GameRun.Key("RightArrow");
		GameRun.Key("Return");
		Assert.True(GameRun.Active("Garage"));
		Assert.Equal(GamepadNavigation.Section.GARAGE, GamepadNavigationManager.Instance.CurrentActiveSectionType);
		// A bought ship with upgrades left starts on the upgrades; up goes to the ship picker.
		Assert.Equal("Ammo", Focused<GamepadNavigation_Garage>().name);
		GameRun.Key("UpArrow");
		// The picker's right button lights green.
		Assert.Equal(Color.green, GameRun.Find<UISprite>("RightButton").color);
		GameRun.Key("RightArrow");
		Assert.Equal("Blitz", MenuModel.Instance.ships.getCurrentShip().shipName);
		// From the Blitz, two left presses reach the Comet.
		GameRun.Key("LeftArrow");
		GameRun.Key("LeftArrow");
		Assert.Equal("Comet", MenuModel.Instance.ships.getCurrentShip().shipName);

		// One Return is one step in a popup opened before: it asks, then answers.
		GameRun.Key("RightArrow");
		GameRun.Key("RightArrow");
		// Two right presses go past the Cyclone back to the Blitz; the first Return opens the buy
		// prompt, the second answers yes, and with no money the no-funds message follows.
		GameRun.Key("Return");
		GameRun.Key("Return");
		Assert.Equal("YOU DON'T HAVE ENOUGH FUNDS.", GameRun.Text("Text"));
		// One Return closes that message, and the next opens the buy prompt again.
		GameRun.Key("Return");
		GameRun.Key("Return");
		Assert.Equal("ARE YOU SURE YOU WANT TO BUY THIS SHIP?", GameRun.Text("Text"));
		// Escape closes it unanswered, and Backspace then leaves the garage for the single-race
		// section.
		GameRun.Key("Escape");

		GameRun.Key("Backspace");
		Assert.False(GameRun.Active("Garage"));
		Assert.Equal(GamepadNavigation.Section.SINGLE_RACE, GamepadNavigationManager.Instance.CurrentActiveSectionType);
	}

	[Fact]
	public void HowToPlayArrowsTurnPages() {
		Menu();
		GameRun.Key("DownArrow");
		GameRun.Key("Return");
		// Left on page 1 stays there; two right presses reach page 3 of 3.
		Assert.Equal("HOW TO PLAY 1/3", GameRun.Text("PageText"));
		GameRun.Key("LeftArrow");
		Assert.Equal("HOW TO PLAY 1/3", GameRun.Text("PageText"));
		GameRun.Key("RightArrow");
		GameRun.Key("RightArrow");
		Assert.Equal("HOW TO PLAY 3/3", GameRun.Text("PageText"));
		GameRun.Key("LeftArrow");
		Assert.Equal("HOW TO PLAY 2/3", GameRun.Text("PageText"));
		GameRun.Key("Escape");
		Assert.False(GameRun.Active("HowToPlayPanel"));
		// The block on the keys is lifted: navigation goes on.
		GameRun.Key("RightArrow");
		Assert.Equal("SingleButton", Focused<GamepadNavigation_Main>().name);
	}

	[Fact]
	public void PlaylistTimeTrialAndCareerTakeTheKeys() {
		Menu();
		GameRun.Key("DownArrow");
		GameRun.Key("RightArrow");
		GameRun.Key("Return");
		Assert.True(GameRun.Active("PlaylistPanel"));
		int song = MenuModel.Instance.playlist.PlaylistIndex;
		// The direction is chosen from the current index, so the move changes it.
		GameRun.Key(song < 2 ? "DownArrow" : "UpArrow");
		Assert.NotEqual(song, MenuModel.Instance.playlist.PlaylistIndex);
		GameRun.Key("Escape");
		Assert.False(GameRun.Active("PlaylistPanel"));
		// Two right presses and Return open the time trial, where up reaches TimeSilesia and
		// Return checks it.
		GameRun.Key("RightArrow");
		GameRun.Key("RightArrow");
		GameRun.Key("Return");
		GameRun.Key("UpArrow");
		Assert.Equal("TimeSilesia", Focused<GamepadNavigation_TimeTrial>().name);
		GameRun.Key("Return");
		Assert.True(GameRun.Find<UICheckbox>("TimeSilesia").isChecked);
		GameRun.Key("Escape");

		// One Return is one step: the second visit to the cups does not also start a career.
		GameRun.Key("LeftArrow");
		GameRun.Key("LeftArrow");
		GameRun.Key("Return");
		GameRun.Key("Escape");
		// The first Return opens the cups, Escape closes them, and the second Return reopens them
		// without starting a career; only a further Return on a cup starts it and moves the focus
		// to the career submenu.
		GameRun.Key("Return");
		Assert.Equal(GamepadNavigation.Section.CAREER_RACE, GamepadNavigationManager.Instance.CurrentActiveSectionType);
		Assert.False(MenuModel.Instance.career.CareerStarted);
		GameRun.Key("Return");
		Assert.True(MenuModel.Instance.career.CareerStarted);
		Assert.Equal("CareerGarageButton", Focused<GamepadNavigation_CareerSubmenu>().name);
		GameRun.NoErrors();
	}

	[Fact]
	public void ACupEndPopupTakesTheKeys() {
		GameRun.Reset();
		// A career at its cup's last race with 40 points and no rival points, so picking the cup
		// ends it with a win.
		PlayerPrefs.SetInt("HowToPlayPush", 1);
		PlayerPrefs.SetInt("CAREERSTARTED", 1);
		PlayerPrefs.SetInt("CUPRACEINDEX", 2);
		PlayerPrefs.SetInt("PLAYERPOINTS", 40);
		GameRun.ToMenu();
		// The first Return opens the cups, and the second picks IGNI, which brings up the
		// end-of-cup popups.
		GameRun.Key("Return");
		GameRun.Key("Return");
		Assert.Equal("NEW SHIP UNLOCKED!", GameRun.Text("Text"));
		// JoystickButton0 answers the popup as Return does.
		GameRun.Key("JoystickButton0");
		Assert.Equal("NEW EVENT UNLOCKED. WOULD YOU LIKE TO MOVE TO THIS EVENT NOW?", GameRun.Text("Text"));
		GameRun.Key("Return");
		Assert.Equal("SLOPE", MenuModel.Instance.career.getCurrentCup().name);
		// Focus lands on the new cup.
		Assert.Equal("CupSLOPE", Focused<GamepadNavigation_CareerRace>().name);
	}

	[Fact]
	public void APromptOverHowToPlayAnswersEscape() {
		GameRun.Reset();
		// With no HowToPlayPush, ToMenu answers the first-launch prompt; the like timer preset to
		// 50 brings its popup up while How to play is open, within 15 s.
		PlayerPrefs.SetFloat("FacebookPushT", 50);
		GameRun.ToMenu();
		GameRun.Key("DownArrow");
		GameRun.Key("Return");
		GameRun.Until(() => GameRun.Active("Popup"), 15);
		// Escape answers the popup, and right then moves the main focus, so the keys are no longer
		// blocked.
		GameRun.Key("Escape");
		Assert.False(GameRun.Active("Popup"));
		GameRun.Key("RightArrow");
		Assert.Equal("SingleButton", Focused<GamepadNavigation_Main>().name);
	}

	[Fact]
	public void ReturnOnQuitQuits() {
		Menu();
		GameRun.Key("DownArrow");
		// Down and four right presses reach QuitButton, where Return asks the engine to quit.
		for (int i = 0; i < 4; i++) GameRun.Key("RightArrow");
		Assert.Equal("QuitButton", Focused<GamepadNavigation_Main>().name);
		GameRun.Key("Return");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void MouseHoverMovesTheFocus() {
		Menu();
		// A hover command moves the focus as a mouse pointer would, and the highlight leaves
		// CareerButton.
		Program.Apply("hover QuitButton");
		Assert.Equal("QuitButton", Focused<GamepadNavigation_Main>().name);
		Assert.Equal(Color.white, GameRun.Find<UISprite>("CareerButton").color);
		// Left from QuitButton goes to NewsButton.
		GameRun.Key("LeftArrow");
		Assert.Equal("NewsButton", Focused<GamepadNavigation_Main>().name);
	}

	[Fact]
	public void SettingsRowsSlidersAndBack() {
		GameRun.Reset();
		PlayerPrefs.SetInt("HowToPlayPush", 1);
		// Auto-correct is saved as off, to check that opening settings with O leaves it that way.
		PlayerPrefs.SetInt("AUTO_CORRECT_POSITION", 0);
		GameRun.ToMenu();
		GameRun.Key("O");
		Assert.Equal(0, PlayerPrefs.GetInt("AUTO_CORRECT_POSITION"));
		Assert.True(GameRun.Active("SettingsPanel"));
		Assert.True(GameRun.Active("Selector0"));
		GameRun.Key("RightArrow");
		// Right on the first row writes 0.05 to MUSIC.
		Assert.Equal(0.05f, PlayerPrefs.GetFloat("MUSIC"), 3);
		GameRun.Key("DownArrow");
		GameRun.Key("DownArrow");
		// Two down presses reach the third row, where Return sets VIBRATIONS to 1.
		Assert.True(GameRun.Active("Selector2"));
		GameRun.Key("Return");
		Assert.Equal(1, PlayerPrefs.GetInt("VIBRATIONS"));
		// Backspace closes settings and returns to the main section.
		GameRun.Key("Backspace");
		Assert.False(GameRun.Active("SettingsPanel"));
		Assert.Equal(GamepadNavigation.Section.MAIN, GamepadNavigationManager.Instance.CurrentActiveSectionType);
	}

	[Fact]
	public void BackFromSettingsReturnsWhereTheyOpened() {
		Menu();
		GameRun.Key("RightArrow");
		GameRun.Key("Return");
		GameRun.Key("O");
		// JoystickButton1 closes settings back to the single race; the previous section stays
		// MAIN, so the later Escape still leads to the main menu.
		GameRun.Key("JoystickButton1");
		Assert.False(GameRun.Active("SettingsPanel"));
		Assert.Equal(GamepadNavigation.Section.SINGLE_RACE, GamepadNavigationManager.Instance.CurrentActiveSectionType);
		Assert.Equal(GamepadNavigation.Section.MAIN, GamepadNavigationManager.Instance.PreviouslyActiveSectionType);
		Assert.Equal("EnemiesButton", Focused<GamepadNavigation_SingleRace>().name);

		GameRun.Key("RightArrow");
		GameRun.Key("Return");
		Assert.True(GameRun.Active("Garage"));
		// The first O opens settings over the garage and the second closes them; Backspace then
		// leaves the garage, and Escape leaves the single race.
		GameRun.Key("O");
		GameRun.Key("O");
		GameRun.Key("Backspace");
		Assert.False(GameRun.Active("Garage"));
		GameRun.Key("Escape");
		Assert.False(GameRun.Active("SinglePanel"));
		Assert.Equal(GamepadNavigation.Section.MAIN, GamepadNavigationManager.Instance.CurrentActiveSectionType);
	}

	[Fact]
	public void AfterARaceTheReopenedPanelTakesTheKeys() {
		Menu();
		GameRun.Tap("CareerButton");
		// With a null track, the career race starts without one being picked.
		RaceTests.StartRace("CupIGNI", null, "StartCareer");
		// Pause, back to menu and the confirmation each get 2 frames.
		GameRun.Key("Pause", 2);
		GameRun.Tap("BackToMenuButton", 2);
		GameRun.Tap("QuitYes", 2);
		GameRun.Until(() => Application.loadedLevelName == Scenes.Menu);
		// One second after the menu loads, the career panel is open again, with its submenu
		// focused for IGNI.
		GameRun.Seconds(1);
		Assert.True(GameRun.Active("CareerPanel"));
		Assert.Equal(GamepadNavigation.Section.CAREER_SUBMENU, GamepadNavigationManager.Instance.CurrentActiveSectionType);
		Assert.Equal(GamepadNavigationParams.GarageBackButton.IGNI, GamepadNavigationManager.Instance.CurrentActiveCareerSectionType);
		Assert.Equal("CareerGarageButton", Focused<GamepadNavigation_CareerSubmenu>().name);
		GameRun.Key("Escape");
		Assert.True(GameRun.Active("CareerCups"));
		Assert.Equal("CupIGNI", Focused<GamepadNavigation_CareerRace>().name);
		// 70 frames give the main menu time to move back to its zero local position before that
		// position is checked.
		GameRun.Key("Escape", 70);
		Assert.Equal("CareerButton", Focused<GamepadNavigation_Main>().name);
		Assert.Equal(Vector3.zero, GameRun.Find<Transform>("MainMenu").localPosition);
		GameRun.NoErrors();
	}
}
