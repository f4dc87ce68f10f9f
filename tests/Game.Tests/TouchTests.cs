using UnityEngine;
using Xunit;

public class TouchTests
{
	[Fact]
	public void TheJoystickFollowsAFingerInItsZone() {
		RaceTests.Menu();
		RaceTests.StartRace("SingleButton", "SingleSilesia", "StartSingle", 3);
		Joystick joystick = Race.Instance.Player.MoveAttr.joystick;
		var joy = new Joy(joystick);
		joy.activate(true);

		Input.SetTouch(1, TouchPhase.Began, new Vector2(200, 150));
		GameRun.Step(2);
		Assert.Equal(Vector2.zero, joystick.getInput());
		Input.SetTouch(1, TouchPhase.Moved, new Vector2(202, 150));
		GameRun.Step(2);
		Assert.Equal(0f, joystick.getInput().x);
		Input.SetTouch(1, TouchPhase.Moved, new Vector2(232, 150));
		GameRun.Step(2);
		Assert.Equal(0.5f, joy.turning(), 3);
		Input.SetTouch(1, TouchPhase.Moved, new Vector2(400, 150));
		GameRun.Step(2);
		Assert.Equal(1f, joy.turning());
		Input.SetTouch(1, TouchPhase.Ended, new Vector2(400, 150));
		GameRun.Step(2);
		Assert.Equal(0f, joy.turning());

		// A finger outside the zone is not taken; one in the middle of the screen brakes.
		Input.SetTouch(2, TouchPhase.Began, new Vector2(640, 360));
		GameRun.Step();
		Assert.True(joy.breaking());
		Input.SetTouch(2, TouchPhase.Moved, new Vector2(700, 360));
		GameRun.Step(2);
		Assert.Equal(0f, joy.turning());
		Input.SetTouch(2, TouchPhase.Ended, new Vector2(700, 360));
		GameRun.Step(2);
		Assert.False(joy.breaking());
	}

	[Fact]
	public void TheTouchHudShowsTheRaceAndItsButtonsDriveTheItems() {
		RaceTests.Menu();
		PlayerPrefs.SetInt("CycloneGunBOUGHT", 1);
		RaceTests.StartRace("SingleButton", "SingleSilesia", "StartSingle", 3);
		MainView view = Object.FindObjectOfType<HudResolution>().getCurrentHUD();
		Assert.Equal("MainView_HD(Clone)", view.name);
		Assert.False(view.gameObject.activeSelf);
		view.show();
		view.setMaxLap(3);
		view.setCurrentLap(2);
		view.setRacersCount(5);
		view.setPlace(4);
		Assert.Equal("2/3", view.getHudElements()["LAP_ANIMATION"].Find("LAP_TEXT").guiText.text);
		Assert.Equal("4/5", view.getHudElements()["TIME_ANIMATION"].Find("PLACE_TEXT").guiText.text);

		Weapon gun = Race.Instance.Player.WeaponAttr.currentWeapon;
		view.enableMachinegun(true);
		int ammo = gun.getCurrentAmmoAmount();
		Input.SetAxis("Fire", 1);
		GameRun.Seconds(0.5f);
		int fired = ammo - gun.getCurrentAmmoAmount();
		Assert.InRange(fired, 2, 4);
		Input.SetAxis("Fire", 0);
		GameRun.Step(2);
		ammo = gun.getCurrentAmmoAmount();
		GameRun.Seconds(0.5f);
		Assert.Equal(ammo, gun.getCurrentAmmoAmount());

		// The same button under the mouse: pressed fires, released stops.
		Input.mousePosition = new Vector3(1160, 60, 0);
		Input.Hold("Mouse0", true);
		GameRun.Seconds(0.5f);
		Assert.True(gun.getCurrentAmmoAmount() < ammo);
		Input.Hold("Mouse0", false);
		GameRun.Step(2);
		ammo = gun.getCurrentAmmoAmount();
		GameRun.Seconds(0.5f);
		Assert.Equal(ammo, gun.getCurrentAmmoAmount());

		view.showTake(1);
		GameRun.Seconds(0.35f);
		Transform icon = view.getHudElements()["TAKE_ANIMATION"].Find("ICON");
		Assert.True(icon.guiTexture.enabled);
		Assert.Same(view.icons[1], icon.guiTexture.texture);

		// Steering by the HUD's side buttons shows them.
		Race.Instance.Player.gameObject.AddComponent<ButtonMovementAttribute>();
		GameRun.Step();
		Assert.True(GameObject.Find("HUD").transform.Find("LEFT_BUTTON").guiTexture.enabled);
		Assert.True(GameObject.Find("HUD").transform.Find("RIGHT_BUTTON").guiTexture.enabled);
	}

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
