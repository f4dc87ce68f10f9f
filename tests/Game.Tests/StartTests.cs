/*
 * Checks that a first launch goes through the start scenes to the menu with default settings. It
 * also checks that saved career money is shown on the menu label with thousands separators and
 * follows later changes to Money.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstLaunchReachesTheMenuWithDefaults() {
		GameRun.Reset();
		GameRun.Start();
		GameRun.Until(() => Application.loadedLevelName == "Preloader");
		GameRun.ToMenu();

		Assert.True(MenuModel.Instance);
		Assert.Equal(5, MenuModel.Instance.ships.ships.Count);
		Assert.Equal("$0", GameRun.Find<UILabel>("MoneyLabel").text);
		Assert.Equal(0.7f, PlayerPrefs.GetFloat("MUSIC"));
		Assert.Equal(1f, PlayerPrefs.GetFloat("SOUND"));
		Assert.Equal(1, PlayerPrefs.GetInt("VIBRATIONS"));
		Assert.True(GogGalaxyManager.IsInitialized());
		GameRun.NoErrors();
	}

	[Fact]
	public void SavedMoneyIsShownOnALaterLaunch() {
		GameRun.Reset();
		PlayerPrefs.SetInt("HowToPlayPush", 1);
		PlayerPrefs.SetInt("CAREERMONEY", 1234567);
		GameRun.ToMenu();

		Assert.Equal("$1,234,567", GameRun.Find<UILabel>("MoneyLabel").text);
		// The label must update right after Money changes, with no frame step in between.
		MenuModel.Instance.career.Money += 1000;
		Assert.Equal("$1,235,567", GameRun.Find<UILabel>("MoneyLabel").text);
	}
}
