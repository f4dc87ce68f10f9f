using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class NavigationTests
{
	static GameObject Focused<T>() where T : GamepadNavigation {
		T nav = Object.FindObjectOfType<T>();
		Assert.True(nav != null, typeof(T).Name + " is not active");
		return nav.FocusedSubsection == null ? null : nav.FocusedSubsection.FocusedButton;
	}

	static void Menu() {
		GameRun.Reset();
		PlayerPrefs.SetInt("HowToPlayPush", 1);
		GameRun.ToMenu();
	}

	[Fact]
	public void ArrowsMoveTheFocusAndReturnOpensTheSection() {
		Menu();
		Assert.Equal("CareerButton", Focused<GamepadNavigation_Main>().name);
		Assert.Equal(Color.green, GameRun.Find<UISprite>("CareerButton").color);
		GameRun.Key("LeftArrow");
		Assert.Equal("CareerButton", Focused<GamepadNavigation_Main>().name);
		GameRun.Key("RightArrow");
		GameRun.Key("RightArrow");
		GameRun.Key("RightArrow");
		Assert.Equal("TimeButton", Focused<GamepadNavigation_Main>().name);
		Assert.Equal(Color.white, GameRun.Find<UISprite>("CareerButton").color);
		GameRun.Key("DownArrow");
		Assert.Equal("HowToPlayButton", Focused<GamepadNavigation_Main>().name);
		GameRun.Key("UpArrow");
		GameRun.Key("UpArrow");
		Assert.Equal("HowToPlayButton", Focused<GamepadNavigation_Main>().name);

		GameRun.Key("DownArrow");
		GameRun.Key("RightArrow");
		GameRun.Key("Return");
		Assert.True(GameRun.Active("SinglePanel"));
		Assert.Equal(GamepadNavigation.Section.SINGLE_RACE, GamepadNavigationManager.Instance.CurrentActiveSectionType);
		Assert.Equal(GamepadNavigation.Section.MAIN, GamepadNavigationManager.Instance.PreviouslyActiveSectionType);
		Assert.Null(Object.FindObjectOfType<GamepadNavigation_Main>());
		Assert.Equal("EnemiesButton", Focused<GamepadNavigation_SingleRace>().name);

		GameRun.Key("Escape");
		Assert.False(GameRun.Active("SinglePanel"));
		Assert.Equal(GamepadNavigation.Section.MAIN, GamepadNavigationManager.Instance.CurrentActiveSectionType);
		Assert.Equal("CareerButton", Focused<GamepadNavigation_Main>().name);
		GameRun.NoErrors();
	}

	[Fact]
	public void APopupTakesTheKeysUntilItCloses() {
		Menu();
		MenuModel.Instance.achievementPopupShow();
		GameRun.Step(10);
		Assert.True(GameRun.Active("Popup"));
		GameRun.Key("RightArrow");
		Assert.Equal("CareerButton", Focused<GamepadNavigation_Main>().name);
		GameRun.Key("Return");
		Assert.False(GameRun.Active("Popup"));
		Assert.False(GameRun.Active("CareerCups"));
		GameRun.Key("RightArrow");
		Assert.Equal("SingleButton", Focused<GamepadNavigation_Main>().name);
	}

	[Fact]
	public void GarageArrowsSwitchShipsAndBackspaceReturns() {
		Menu();
		GameRun.Key("RightArrow");
		GameRun.Key("Return");
		GameRun.Key("RightArrow");
		GameRun.Key("Return");
		Assert.True(GameRun.Active("Garage"));
		Assert.Equal(GamepadNavigation.Section.GARAGE, GamepadNavigationManager.Instance.CurrentActiveSectionType);
		// A bought ship with upgrades left starts on the upgrades; up goes to the ship picker.
		Assert.Equal("Ammo", Focused<GamepadNavigation_Garage>().name);
		GameRun.Key("UpArrow");
		Assert.Equal(Color.green, GameRun.Find<UISprite>("RightButton").color);
		GameRun.Key("RightArrow");
		Assert.Equal("Blitz", MenuModel.Instance.ships.getCurrentShip().shipName);
		GameRun.Key("LeftArrow");
		GameRun.Key("LeftArrow");
		Assert.Equal("Comet", MenuModel.Instance.ships.getCurrentShip().shipName);

		GameRun.Key("Backspace");
		Assert.False(GameRun.Active("Garage"));
		Assert.Equal(GamepadNavigation.Section.SINGLE_RACE, GamepadNavigationManager.Instance.CurrentActiveSectionType);
	}

	[Fact]
	public void HowToPlayArrowsTurnPages() {
		Menu();
		GameRun.Key("DownArrow");
		GameRun.Key("Return");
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
	}

	[Fact]
	public void MouseHoverMovesTheFocus() {
		Menu();
		GameRun.Find<NavigationButtonHoverable>("QuitButton").SendMessage("OnMouseEnter");
		Assert.Equal("QuitButton", Focused<GamepadNavigation_Main>().name);
		Assert.Equal(Color.white, GameRun.Find<UISprite>("CareerButton").color);
		GameRun.Key("LeftArrow");
		Assert.Equal("NewsButton", Focused<GamepadNavigation_Main>().name);
	}

	[Fact]
	public void SettingsRowsSlidersAndBack() {
		Menu();
		GameRun.Key("O");
		Assert.True(GameRun.Active("SettingsPanel"));
		Assert.True(GameRun.Active("Selector0"));
		GameRun.Key("RightArrow");
		Assert.Equal(0.05f, PlayerPrefs.GetFloat("MUSIC"), 3);
		GameRun.Key("DownArrow");
		GameRun.Key("DownArrow");
		Assert.True(GameRun.Active("Selector2"));
		GameRun.Key("Return");
		Assert.Equal(1, PlayerPrefs.GetInt("VIBRATIONS"));
		GameRun.Key("Backspace");
		Assert.False(GameRun.Active("SettingsPanel"));
		Assert.Equal(GamepadNavigation.Section.MAIN, GamepadNavigationManager.Instance.CurrentActiveSectionType);
	}
}
