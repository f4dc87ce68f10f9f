/*
 * Walks the menu screens by tapping named widgets and checks the model and saved prefs behind
 * them. It covers buying ships and upgrades in the garage, starting and switching career cups, the
 * payout when a cup ends, single-race and time-trial setup, and the settings and playlist panels.
 * Each test starts from GameRun.Reset with prefs that stand for an earlier run, so a career can be
 * opened mid-cup or at its end without a race being played. Starting a race shows the Preloader
 * scene before the track, so the start button is tapped with a single frame to catch that scene,
 * and then the track is awaited.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShipGarageTests
{
	/// <summary>
	/// No HowToPlayPush is set, so ToMenu answers the first-launch prompt before the garage opens.
	/// </summary>
	static void OpenGarage(int money) {
		GameRun.Reset();
		PlayerPrefs.SetInt("CAREERMONEY", money);
		GameRun.ToMenu();
		GameRun.Tap("SingleButton");
		GameRun.Tap("SingleGarageButton");
	}

	[Fact]
	public void BuyingAShipAndAnUpgradeTakesTheMoney() {
		OpenGarage(50000);
		// One right click moves from the starting ship to the Blitz.
		GameRun.Tap("RightButton");
		Assert.Equal("Blitz", MenuModel.Instance.ships.getCurrentShip().shipName);
		GameRun.Tap("Buy");
		Assert.Equal("ARE YOU SURE YOU WANT TO BUY THIS SHIP?", GameRun.Text("Text"));
		GameRun.Tap("Yes");

		// The Blitz took $20,000 of the $50,000, became the player's ship and was saved as such.
		Assert.Equal("$30,000", GameRun.Text("MoneyLabel"));
		Assert.True(MenuModel.Instance.ships.getShipByName("Blitz").Bought);
		Assert.Equal("Blitz", PlayerPrefs.GetString("PLAYERSHIPNAME"));
		Assert.Equal("NEW SHIP ACQUIRED", GameRun.Text("Text"));
		GameRun.Tap("Yes");

		GameRun.Tap("Nitro");
		// The prompt names the upgrade and its price; $3,000 taken from $30,000 leaves $27,000,
		// and the saved key joins the ship and upgrade names.
		Assert.Equal("DO YOU WANT TO BUY THE Nitro FOR $3000", GameRun.Text("Text"));
		GameRun.Tap("Yes");
		Assert.Equal("$27,000", GameRun.Text("MoneyLabel"));
		Assert.Equal(1, PlayerPrefs.GetInt("BlitzNitroBOUGHT"));
		// The Nitro tile now shows its owned mark.
		Assert.True(GameRun.Find<GarageItem>("Nitro").owned.gameObject.activeInHierarchy);
		GameRun.NoErrors();
	}

	[Fact]
	public void WithoutEnoughMoneyNothingIsBought() {
		OpenGarage(1000);
		GameRun.Tap("RightButton");
		GameRun.Tap("Buy");
		// $1,000 does not cover the Blitz, so Yes leads to the no-funds message and nothing
		// changes.
		GameRun.Tap("Yes");
		Assert.Equal("YOU DON'T HAVE ENOUGH FUNDS.", GameRun.Text("Text"));
		Assert.Equal("$1,000", GameRun.Text("MoneyLabel"));
		Assert.False(MenuModel.Instance.ships.getShipByName("Blitz").Bought);

		// A locked ship offers no purchase.
		GameRun.Tap("Yes");
		// A second right click reaches a ship that is still locked.
		GameRun.Tap("RightButton");
		Assert.True(GameRun.Active("Locked"));
		Assert.False(GameRun.Active("Buy"));
	}
}

public class CareerMenuTests
{
	[Fact]
	public void PickingACupStartsTheCareerAndOpensItsPanel() {
		GameRun.Reset();
		GameRun.ToMenu();
		GameRun.Tap("CareerButton");
		// With fresh prefs only the IGNI cup is open, and tapping it starts the career.
		GameRun.Tap("CupIGNI");

		Assert.True(MenuModel.Instance.career.CareerStarted);
		Assert.Equal("IGNI", MenuModel.Instance.career.getCurrentCup().name);
		Assert.True(GameRun.Active("CareerPanel"));
		Assert.False(GameRun.Active("CareerCups"));
		Assert.Equal("IGNITION CUP", GameRun.Text("Title"));
		// The player heads the standings; the label carries an NGUI colour tag before the rank.
		Assert.Equal("[f8f069]1. Player", GameRun.Text("Name1"));
		// The winner's prize is the last of the cup's list.
		Assert.Equal("$5,000", GameRun.Text("First"));
		Assert.Equal("$1,000", GameRun.Text("Third"));
		// The cup's first track is drawn available in white, and a later track in gray.
		Assert.Equal(Color.white, GameRun.Find<UISprite>("RaceSilesia").color);
		Assert.Equal(Color.gray, GameRun.Find<UISprite>("RaceNewYork").color);

		// Back to the cups: their locks are as they were drawn.
		GameRun.Tap("Back");
		Assert.False(GameRun.Find<UICheckbox>("CupIGNI").transform.Find("Locked").gameObject.activeInHierarchy);
		Assert.True(GameRun.Find<UICheckbox>("CupSLOPE").transform.Find("Locked").gameObject.activeInHierarchy);
		GameRun.Tap("CupIGNI");

		// One frame after StartCareer the mode is set, the cup runs 2 laps and the Preloader scene
		// is up; Silesia loads after it.
		GameRun.Tap("StartCareer", 1);
		Assert.Equal(MenuModel.CAREER_MODE, MenuModel.Instance.MenuMode);
		Assert.Equal(2, MenuModel.Instance.career.laps);
		Assert.Equal("Preloader", Application.loadedLevelName);
		GameRun.Until(() => Application.loadedLevelName == "Silesia");
	}

	[Fact]
	public void SwitchingCupsAsksFirst() {
		GameRun.Reset();
		// An earlier run left a career under way and the SLOPE cup unlocked.
		PlayerPrefs.SetInt("CAREERSTARTED", 1);
		PlayerPrefs.SetInt("SLOPECUPUNLOCKED", 1);
		GameRun.ToMenu();
		GameRun.Tap("CareerButton");
		// The current cup, IGNI, is checked when the list opens.
		Assert.True(GameRun.Find<UICheckbox>("CupIGNI").isChecked);

		GameRun.Tap("CupSLOPE");
		Assert.StartsWith("YOU WILL LOSE YOUR PROGRESS", GameRun.Text("Text"));
		// No keeps the career and puts both checkboxes back as they were.
		GameRun.Tap("No");
		Assert.Equal("IGNI", MenuModel.Instance.career.getCurrentCup().name);
		Assert.True(GameRun.Find<UICheckbox>("CupIGNI").isChecked);
		Assert.False(GameRun.Find<UICheckbox>("CupSLOPE").isChecked);

		GameRun.Tap("CupSLOPE");
		// Yes drops the IGNI progress, moves to SLOPE and opens its panel.
		GameRun.Tap("Yes");
		Assert.Equal("SLOPE", MenuModel.Instance.career.getCurrentCup().name);
		Assert.True(GameRun.Active("CareerPanel"));
	}

	/// <summary>Opens the career after the last race of the first cup, the player on the given points.</summary>
	static void FinishedCup(int playerPoints) {
		GameRun.Reset();
		PlayerPrefs.SetInt("CAREERSTARTED", 1);
		// Race index 2 stands for the cup's last race having been run, so opening the cup ends it.
		PlayerPrefs.SetInt("CUPRACEINDEX", 2);
		PlayerPrefs.SetInt("PLAYERPOINTS", playerPoints);
		// A rival on 30 points sets the player's place: 40 points wins and 20 comes second.
		PlayerPrefs.SetInt("Rival1POINTS", 30);
		GameRun.ToMenu();
		GameRun.Tap("CareerButton");
		GameRun.Tap("CupIGNI");
	}

	[Fact]
	public void AFinishedCupPaysStarsAndUnlocks() {
		FinishedCup(40);

		CupModel cup = MenuModel.Instance.career.cups[0];
		// The win pays the $5,000 prize, sets 1 star, passes the cup, unlocks Edge and the next
		// cup, closes the career and resets the cup's race index to 0.
		Assert.Equal(5000, MenuModel.Instance.career.Money);
		Assert.Equal(1, cup.Stars);
		Assert.True(cup.Passed);
		Assert.True(MenuModel.Instance.ships.getShipByName("Edge").Unlocked);
		Assert.True(MenuModel.Instance.career.cups[1].Unlocked);
		Assert.False(MenuModel.Instance.career.CareerStarted);
		Assert.Equal(0, cup.RaceIndex);
		// The payout is followed by two popups in order: the ship unlock, then the offer to move
		// to the new cup.
		Assert.Equal("NEW SHIP UNLOCKED!", GameRun.Text("Text"));
		GameRun.Tap("Yes");
		Assert.Equal("NEW EVENT UNLOCKED. WOULD YOU LIKE TO MOVE TO THIS EVENT NOW?", GameRun.Text("Text"));

		// Yes moves to the new event and back to the cup list.
		GameRun.Tap("Yes");
		Assert.Equal("SLOPE", MenuModel.Instance.career.getCurrentCup().name);
		Assert.True(GameRun.Active("CareerCups"));
		// The list shows the won cup's star and the new cup open at once.
		Assert.True(GameRun.Find<UICheckbox>("CupIGNI").transform.Find("Star1").gameObject.activeInHierarchy);
		Assert.False(GameRun.Find<UICheckbox>("CupSLOPE").transform.Find("Locked").gameObject.activeInHierarchy);
		// The player's career points are back to 0 for the next cup.
		Assert.Equal(0, MenuModel.Instance.profiles.player.CareerPoints);
	}

	[Fact]
	public void SecondPlaceEarnsTwoStarsAndTheMiddlePrize() {
		FinishedCup(20);
		// Second place pays $3,000, the middle prize, and sets Stars to 2.
		Assert.Equal(3000, MenuModel.Instance.career.Money);
		Assert.Equal(2, MenuModel.Instance.career.cups[0].Stars);
	}
}

public class SingleAndTimeMenuTests
{
	[Fact]
	public void SingleRaceSetupAndStart() {
		GameRun.Reset();
		GameRun.ToMenu();
		GameRun.Tap("SingleButton");
		// The enemies panel stays hidden when the single panel opens, both the first time and
		// after Back.
		Assert.False(GameRun.Active("EnemiesPanel"));
		GameRun.Tap("Back");
		GameRun.Tap("SingleButton");
		// Laps start at 3 and step through 4 and 5, then wrap to 1.
		Assert.Equal("3", GameRun.Text("Laps"));
		// On fresh prefs New York is locked and Silesia is open.
		Assert.True(GameRun.Find<UICheckbox>("SingleNewYork").transform.Find("Locked").gameObject.activeInHierarchy);
		Assert.False(GameRun.Find<UICheckbox>("SingleSilesia").transform.Find("Locked").gameObject.activeInHierarchy);
		foreach (string laps in new[] { "4", "5", "1" }) {
			GameRun.Tap("LapsButton");
			Assert.Equal(laps, GameRun.Text("Laps"));
		}
		// One difficulty shows at a time; a click moves to the next.
		Assert.False(GameRun.Active("Easy"));
		GameRun.Tap("VeryEasy");
		// Each click moves on one level: VeryEasy gives index 1, and Easy then Medium leave the
		// single race on diffIndex 3 with Hard showing.
		Assert.Equal(1, MenuModel.Instance.difficultModel.DifficultLevelIndex);
		Assert.False(GameRun.Active("VeryEasy"));
		GameRun.Tap("Easy");
		GameRun.Tap("Medium");
		Assert.Equal(3, MenuModel.Instance.single.diffIndex);
		Assert.True(GameRun.Active("Hard"));

		GameRun.Tap("EnemiesButton");
		ShipModel blitz = MenuModel.Instance.ships.getShipByName("Blitz");
		// The Blitz is a rival by default; tapping its button drops it and turns the button gray.
		Assert.True(blitz.IsUsed);
		GameRun.Tap("EnemyBlitz");
		Assert.False(blitz.IsUsed);
		Assert.Equal(Color.gray, GameRun.Find<UIButton>("EnemyBlitz").defaultColor);
		GameRun.Tap("EnemyCyclone");
		// The Cyclone can also be dropped from the rivals.
		Assert.False(MenuModel.Instance.ships.getShipByName("Cyclone").IsUsed);

		GameRun.Tap("SingleSilesia");
		// One frame after the start, the single-race mode is set and the Preloader is up before
		// Silesia.
		GameRun.Tap("StartSingle", 1);
		Assert.Equal("Preloader", Application.loadedLevelName);
		Assert.Equal(MenuModel.SINGLE_MODE, MenuModel.Instance.MenuMode);
		Assert.Equal("Preloader", Application.loadedLevelName);
		GameRun.Until(() => Application.loadedLevelName == "Silesia");
	}

	[Fact]
	public void TimeTrialShowsRecordsAndStarts() {
		GameRun.Reset();
		// A saved Silesia record of 83.456 s is 1 min, 23 s and 45 hundredths, shown as 01:23:45
		// with the hundredths cut, not rounded to 46.
		PlayerPrefs.SetFloat("SilesiaTIME", 83.456f);
		GameRun.ToMenu();
		GameRun.Tap("TimeButton");
		GameRun.Tap("TimeSilesia");
		Assert.Equal("01:23:45", GameRun.Text("BestTime"));
		// With no lap record saved the lap shows zeros, and the laps default to 3.
		Assert.Equal("00:00:00", GameRun.Text("BestLap"));
		Assert.Equal("3", GameRun.Text("TimeLaps"));

		GameRun.Tap("StartTime", 1);
		Assert.Equal(MenuModel.TIME_MODE, MenuModel.Instance.MenuMode);
		Assert.Equal(3, MenuModel.Instance.time.laps);
		Assert.Equal("Preloader", Application.loadedLevelName);
		GameRun.Until(() => Application.loadedLevelName == "Silesia");
	}
}

public class SettingsAndPlaylistTests
{
	[Fact]
	public void SettingsAreSavedAndReachTheSound() {
		GameRun.Reset();
		GameRun.ToMenu();
		GameRun.Tap("SettingsButton");
		// Settings open on the options, not on the credits.
		Assert.False(GameRun.Active("CreditsScreen"));
		// The defaults are music on at 0.7.
		Assert.True(GameRun.Find<UICheckbox>("MusicOn").isChecked);
		Assert.Equal(0.7f, GameRun.Find<UISlider>("MusicVolume").sliderValue, 3);
		AudioSource musicSource = MusicManager.Instance.getMusicSource();

		// Setting the slider saves MUSIC and changes the playing source's volume at once, without
		// a frame.
		GameRun.Find<UISlider>("MusicVolume").sliderValue = 0.5f;
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("MUSIC"));
		Assert.Equal(0.5f, musicSource.volume);
		// Turning music off saves 0 and mutes the source; turning it on again restores the 0.5
		// from the slider.
		GameRun.Tap("MusicOn");
		Assert.Equal(0, PlayerPrefs.GetInt("isMusicOn"));
		Assert.Equal(0f, musicSource.volume);
		GameRun.Tap("MusicOn");
		Assert.Equal(0.5f, musicSource.volume);

		GameRun.Find<UISlider>("SoundVolume").sliderValue = 0.25f;
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("SOUND"));
		// Sound off saves 0 in isSoundOn and sets the manager's sound volume to 0.
		GameRun.Tap("SoundOn");
		Assert.Equal(0, PlayerPrefs.GetInt("isSoundOn"));
		Assert.Equal(0f, MusicManager.Instance.SoundVolume);

		// Vibrations and the equalizer start on, so a tap saves 0; auto-correct starts off, so a
		// tap saves 1.
		GameRun.Tap("Vibrations");
		Assert.Equal(0, PlayerPrefs.GetInt("VIBRATIONS"));
		GameRun.Tap("Equalizer");
		Assert.Equal(0, PlayerPrefs.GetInt("EQUALIZER"));
		GameRun.Tap("AutoCorrect");
		Assert.Equal(1, PlayerPrefs.GetInt("AUTO_CORRECT_POSITION"));
		// The keyboard hint shows, not the gamepad one.
		Assert.True(GameRun.Active("KeyboardHint"));
		Assert.False(GameRun.Active("GamepadHint"));
		GameRun.NoErrors();
	}

	[Fact]
	public void PickingASongPlaysItAndIsMarkedOnReopening() {
		GameRun.Reset();
		GameRun.ToMenu();
		GameRun.Tap("PlaylistButton");
		// The song playing is marked the first time the list opens.
		Assert.True(GameRun.Find<UICheckbox>(MenuModel.Instance.playlist.PlaylistIndex == 1 ? "Song2" : "Song" + (MenuModel.Instance.playlist.PlaylistIndex + 1)).isChecked);
		GameRun.Tap("Song2");
		// Song2 is index 1; it is saved as PLAYLISTINDEX and its clip starts playing.
		Assert.Equal(1, PlayerPrefs.GetInt("PLAYLISTINDEX"));
		AudioSource music = MusicManager.Instance.getMusicSource();
		Assert.Equal("song2", music.clip.name);
		Assert.True(music.isPlaying);

		GameRun.Tap("Back");
		GameRun.Tap("PlaylistButton");
		Assert.True(GameRun.Find<UICheckbox>("Song2").isChecked);
		// On reopening, Song2 is checked and is also the checkbox NGUI holds as current.
		Assert.Same(GameRun.Find<UICheckbox>("Song2"), UICheckbox.current);

		GameRun.Tap("Random");
		// Random plays one of the known songs and clears the Song2 mark.
		Assert.Contains(music.clip.name, Scenes.Songs);
		Assert.False(GameRun.Find<UICheckbox>("Song2").isChecked);
	}
}
