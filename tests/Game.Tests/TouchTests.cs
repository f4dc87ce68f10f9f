/*
 * Checks that the HUD prefab chosen when a track loads follows the screen resolution, then
 * restores 1280 by 720 windowed in finally for later tests.
 */
using UnityEngine;
using Xunit;

public class TouchTests
{
	[Fact]
	public void HudResolutionPicksThePrefabOfTheScreen() {
		RaceTests.Menu();
		Screen.SetResolution(1024, 768, true);
		try {
			RaceTests.StartRace("TimeButton", "TimeSilesia", "StartTime");
			Assert.Equal("MainView_SD(Clone)", Object.FindObjectOfType<HudResolution>().getCurrentHUD().name);
			Screen.SetResolution(800, 600, true);
			Engine.LoadScene("Silesia");
			GameRun.Step();
			Assert.Equal("MainView_HD(Clone)", Object.FindObjectOfType<HudResolution>().getCurrentHUD().name);
		} finally {
			Screen.SetResolution(1280, 720, false);
		}
	}
}
