/*
 * Drives single races with upgrades bought in advance and checks the item systems through the race
 * objects: nitro, autopilot, gun, rockets, armour and the respawn shield. RaceWith marks each
 * upgrade as bought in PlayerPrefs before ToMenu, so the garage reads as an earlier run left it.
 * It then starts a three-lap race on Silesia and hands back the player's ship. AimedRival reads
 * the weapon's private target by reflection, because the rivals aim too. Every test builds its own
 * world through GameRun.Reset, so no test depends on another having run first.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ItemTests
{
	/// <summary>A single race with the player's Cyclone carrying the named upgrades.</summary>
	static IShip RaceWith(params string[] upgrades) {
		GameRun.Reset();
		// Marks the how-to-play prompt as seen, so the menu opens without it.
		PlayerPrefs.SetInt("HowToPlayPush", 1);
		// Each upgrade becomes a key such as CycloneNitroBOUGHT, for the Cyclone the player starts
		// with.
		foreach (string u in upgrades) PlayerPrefs.SetInt("Cyclone" + u + "BOUGHT", 1);
		GameRun.ToMenu();
		RaceTests.StartRace("SingleButton", "SingleSilesia", "StartSingle", 3);
		GameRun.Step();
		return Race.Instance.Player;
	}

	[Fact]
	public void NitroBoostsForItsTimeOnce() {
		IShip player = RaceWith("Nitro");
		HUDeX hud = Race.Instance.HUD;
		// The HUD button is fully visible while nitro is available and drops to 0 once it has been
		// used.
		Assert.Equal(1f, hud.nitroButton.alpha);
		float top = player.maxSpeed;
		GameRun.Key("Nitro", 2);
		Assert.True(player.NitroAttr.isRunning());
		// The target top speed is the normal top speed times the multiplier, compared to three
		// decimals.
		Assert.Equal(top * player.NitroAttr.speedMultiplayer, player.destinationMaxSpeed, 3);
		Assert.Equal(player.NitroAttr.FOV, player.destinationFOV);
		Assert.Equal(0f, hud.nitroButton.alpha);
		// Seconds rounds up to whole frames: the nitro's time plus half a second of margin.
		GameRun.Seconds(player.NitroAttr.nitroLengthTime + 0.5f);
		Assert.False(player.NitroAttr.isRunning());
		Assert.Equal(top, player.destinationMaxSpeed);
		// A second press does nothing, because the nitro is spent for this race.
		GameRun.Key("Nitro", 2);
		Assert.False(player.NitroAttr.isRunning());
	}

	[Fact]
	public void AutopilotSteersUntilPressedAgain() {
		IShip player = RaceWith("Autopilot");
		// Pressing Autopilot hands steering over and switches off the player's movement component;
		// a second press gives it back.
		GameRun.Key("Autopilot", 2);
		Assert.True(player.AutoAttr.isRunning());
		Assert.False(player.MoveAttr.enabled);
		// 6 s is 360 frames at Dt; reaching waypoint 3 shows the ship was driven with no steering
		// input.
		GameRun.Seconds(6);
		Assert.True(player.LapAttr.CurrentWaypoint >= 3, "the autopilot drove through the waypoints");
		GameRun.Key("Autopilot", 2);
		Assert.False(player.AutoAttr.isRunning());
		Assert.True(player.MoveAttr.enabled);
	}

	/// <summary>The player's own target: the rivals aim too, and their aiming clears the marks.</summary>
	static EnergyAttribute AimedRival(IShip player) {
		// Reads WeaponAttribute's non-public instance field lastAimed by reflection; the as cast
		// yields null when the field holds no EnergyAttribute.
		return typeof(WeaponAttribute).GetField("lastAimed", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(player.WeaponAttr) as EnergyAttribute;
	}

	[Fact]
	public void TheGunAimsTakesAmmoAndKills() {
		IShip player = RaceWith("Gun");
		Weapon laser = player.WeaponAttr.currentWeapon;
		// The weapon is instantiated from the Laser object, hence the (Clone) suffix, and it
		// starts with 20 rounds.
		Assert.Equal("Laser(Clone)", laser.name);
		Assert.Equal("20", GameRun.Text("AmmoLabel"));
		Assert.Equal(1f, Race.Instance.HUD.gunButton.alpha);
		// Allows up to 2 game seconds (120 frames) for the aim to lock onto a rival.
		GameRun.Until(() => player.WeaponAttr.isAimed(), 2);
		EnergyAttribute rival = AimedRival(player);
		Assert.NotNull(rival);

		// Fire is held rather than pressed, so the laser keeps shooting until it is released at
		// the end.
		Input.Hold("Fire", true);
		GameRun.Step(2);
		// Two frames later one shot has landed: the rival is down to 75 and one round is gone.
		Assert.Equal(75, rival.getCurrentEnergy());
		Assert.Equal("19", GameRun.Text("AmmoLabel"));
		// A rival worn down to one hit is killed by the next.
		rival.setCurrentEnergy(20);
		GameRun.Until(() => player.PointsAttr.getBonusPoints() > 0, 1);
		Assert.True(rival.Destroyed);
		Assert.Equal(100, player.PointsAttr.getBonusPoints());
		// The 100 bonus points show zero-padded to five digits.
		Assert.Equal("00100", GameRun.Text("PointsLabel"));
		Assert.Equal("take_kill", Race.Instance.HUD.takeIcon.spriteName);

		// The laser reference compares equal to null once its object is destroyed, so either an
		// empty weapon or a destroyed one ends the wait.
		GameRun.Until(() => laser == null || laser.getCurrentAmmoAmount() == 0, 10);
		GameRun.Step(30);
		// With the ammo spent, the weapon is off and its HUD button is hidden.
		Assert.False(player.WeaponAttr.isEnabled());
		Assert.Equal(0f, Race.Instance.HUD.gunButton.alpha);
		Input.Hold("Fire", false);
	}

	[Fact]
	public void ARocketHomesOnTheAimedRival() {
		IShip player = RaceWith("Rockets");
		// With Rockets bought, the current weapon is a ProjectileWeapon.
		Assert.IsType<ProjectileWeapon>(player.WeaponAttr.currentWeapon);
		Assert.Equal(1f, Race.Instance.HUD.rocketsButton.alpha);
		GameRun.Until(() => player.WeaponAttr.isAimed(), 2);
		Assert.NotNull(AimedRival(player));
		// Sums the energy of every other ship, since the rocket may hit whichever rival it meets
		// first.
		var rivals = Race.Instance.ShipsList.Where(s => s != player).Select(s => s.EnergyAttr).ToList();
		int before = rivals.Sum(e => e.getCurrentEnergy());
		// A one-frame press fires one rocket, which exists as an AutoAimBullet straight away.
		GameRun.Key("Fire", 1);
		Assert.NotNull(Object.FindObjectOfType<AutoAimBullet>());
		// The rocket homes in and damages the first rival it meets.
		GameRun.Until(() => rivals.Sum(e => e.getCurrentEnergy()) <= before - 50, 3);
		// The rocket is gone once it has hit, and 3 rockets are left.
		Assert.Null(Object.FindObjectOfType<AutoAimBullet>());
		Assert.Equal(3, player.WeaponAttr.currentWeapon.getCurrentAmmoAmount());
	}

	[Fact]
	public void RocketsWinOverTheGunAndRivalsKeepTheirGuns() {
		// With both Gun and Rockets bought, the Rockets become the weapon; the Rockets upgrade is
		// priced 5000, and every rival still carries a weapon.
		IShip player = RaceWith("Gun", "Rockets");
		Assert.IsType<ProjectileWeapon>(player.WeaponAttr.currentWeapon);
		Assert.Equal(5000, MenuModel.Instance.ships.getCurrentShip().getUpgradeByName("Rockets").price);
		Assert.All(Race.Instance.ShipsList.Where(s => s != player), s => Assert.True(s.WeaponAttr.currentWeapon != null));
	}

	[Fact]
	public void EnergyScalesDestroysRespawnsAndShields() {
		IShip player = RaceWith("Armor");
		EnergyAttribute energy = player.EnergyAttr;
		// Easy difficulty (0.5) and armour (0.9): 20 damage takes 9.
		energy.changeEnergy(-20, 0);
		Assert.Equal(91, energy.getCurrentEnergy());

		RaceTests.DriveUntil(() => player.LapAttr.CurrentWaypoint == 2);
		// The respawn point is read once the player has reached waypoint 2.
		Vector3 checkpoint = player.getRespawnPoint();
		IShip rival = Race.Instance.ShipsList[0];
		// A kinematic rival stays where it is put, so parking it on the checkpoint blocks the
		// respawn.
		rival.rigidbody.isKinematic = true;
		rival.transform.position = checkpoint;
		// 300 damage empties the energy, which stops at 0, and the player's body goes kinematic
		// while it is destroyed.
		energy.changeEnergy(-300, 0);
		Assert.Equal(0, energy.getCurrentEnergy());
		Assert.True(player.rigidbody.isKinematic);
		GameRun.Seconds(3);
		Assert.True(player.rigidbody.isKinematic, "no respawn while the point is taken");
		// Moving the rival 40 units along z frees the point, and the respawn follows within 5 s.
		rival.transform.position = checkpoint + new Vector3(0, 0, 40);
		GameRun.Until(() => !player.rigidbody.isKinematic, 5);
		Assert.True(Vector3.Distance(checkpoint, player.transform.position) < 1);
		Assert.False(energy.Destroyed);
		Assert.True(energy.isRunning(), "shielded after respawn");
		// While the respawn shield runs, 50 damage takes nothing off.
		energy.changeEnergy(-50, 0);
		Assert.Equal(100, energy.getCurrentEnergy());
		GameRun.Seconds(energy.shieldRespawnTime + 0.5f);
		Assert.False(energy.isRunning());
		// Once the shield has ended, 20 damage takes 9 again, the same as the first hit.
		energy.changeEnergy(-20, 0);
		Assert.Equal(91, energy.getCurrentEnergy());
	}
}
