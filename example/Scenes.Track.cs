// The track scenes and the race prefabs (a ship per ship name, the joystick, the weapons): a flat
// ground on layer 10, a closed loop of waypoints, a speed-up pad, the grid, the camera, the HUD and
// the three results screens, as the editor would hold them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// 16 waypoints on a circle of radius 100 lie 2π/16 ≈ 0.393 rad apart, about 39.3 units of arc.
	/// Layer 2 is Unity's built-in Ignore Raycast layer, so default raycasts pass through the
	/// triggers placed on it.
	/// </summary>
	public const int Waypoints = 16;
	public const float TrackRadius = 100;
	public const int GroundLayer = 10, ShipLayer = 4, IgnoreRaycastLayer = 2;
	static AudioClip[] soundPool;
	static Camera eyeCameraPrefab;
	static Transform explosion, respawn;
	static GameObject defaultGun, hitParticle;

	static GameObject Weapon<T>(string name, GameObject bullet, int ammo, float reload) where T : Weapon {
		var go = Go(name);
		Add<AudioSource>(go, a => { a.clip = soundPool[9]; a.playOnAwake = false; });
		// The weapon starts full, with current ammo equal to max.
		Add<T>(go, w => { w.bullet = bullet.GetComponent<Bullet>(); w.currentAmmoAmount = ammo; w.maxAmmoAmount = ammo; w.reloadTime = reload; w.bonusAmmo = 10; });
		return go;
	}

	/// <summary>A one-shot effect that removes itself once its particles have played.</summary>
	static GameObject Effect(string name) {
		var go = Go(name);
		// Plays once, for 1.5 seconds.
		Add<ParticleSystem>(go, p => { p.loop = false; p.duration = 1.5f; });
		Add<AnimationScript>(go);
		return go;
	}

	static void RegisterRace() {
		// Filled first because the weapon and hit-particle builders read it. It holds seventeen
		// one-second clips, sound0 to sound16; weapons, hits and nitro pick theirs by index, so it
		// must stay at least this long.
		soundPool = Enumerable.Range(0, 17).Select(i => new AudioClip { name = "sound" + i, length = 1 }).ToArray();
		eyeCameraPrefab = Engine.Prefab(() => Add<Camera>(Go("EyeCamera")).gameObject).GetComponent<Camera>();
		explosion = Engine.Prefab(() => Effect("Explosion")).transform;
		respawn = Engine.Prefab(() => Effect("RespawnEffect")).transform;
		GameObject bullet = Engine.Prefab(() => Add<Bullet>(Go("Bullet"), b => { b.energyDamage = 25; b.killPoints = 100; b.takeIndexIcon = 3; }).gameObject);
		GameObject rocket = Engine.Prefab(() => {
			var go = Go("Rocket");
			Add<Rigidbody>(go, r => { r.useGravity = false; r.drag = 1; });
			Add<SphereCollider>(go, c => c.radius = 0.3f);
			Add<AutoAimBullet>(go, b => { b.energyDamage = 50; b.killPoints = 200; b.takeIndexIcon = 3; b.speed = 90; b.aiSpeed = 70; b.lifeTime = 5; });
			return go;
		});
		Resources.Add("Laser", Engine.Prefab(() => Weapon<Weapon>("Laser", bullet, 20, 0.2f)));
		Resources.Add("RocketLauncher", Engine.Prefab(() => Weapon<ProjectileWeapon>("RocketLauncher", rocket, 4, 1f)));
		// Every ship's starting gun fires this bullet prefab.
		defaultGun = bullet;
		hitParticle = Engine.Prefab(() => { var go = Go("HitParticle"); Add<ParticleSystem>(go, p => p.loop = false); Add<AudioSource>(go, a => { a.clip = soundPool[13]; a.playOnAwake = false; }); return go; });
		Resources.Add("QuickMenu", Engine.Prefab(QuickMenuPrefab));
		foreach (string decorations in new[] { "HQ_Decorations", "LQ_Decorations" })
			Resources.Add(decorations, Engine.Prefab(() => Add<MeshRenderer>(Go(decorations)).gameObject));
		foreach (string q in new[] { "lq_", "mq_", "hq_" })
			Resources.Add("textures/" + q + "rock_MainTex", new Texture2D(256, 256) { name = q + "rock_MainTex" });
		Resources.Add("MainView_HD", Engine.Prefab(() => MainViewPrefab("MainView_HD")));
		Resources.Add("MainView_SD", Engine.Prefab(() => MainViewPrefab("MainView_SD")));
		Resources.Add("Joystick", Engine.Prefab(() => {
			var go = Go("Joystick");
			Add<GUITexture>(go, g => g.pixelInset = new Rect(0, 0, 128, 128));
			Add<Joystick>(go);
			return go;
		}));
		// Matched to ShipNames by index, so it needs at least as many entries; each ship's max
		// speed comes from here.
		int[] speeds = { 69, 72, 75, 70, 71 };
		for (int i = 0; i < ShipNames.Length; i++) {
			string name = ShipNames[i];
			// Locals, so each prefab builder keeps its own name and speed instead of reading the
			// shared counter.
			float speed = speeds[i];
			Resources.Add(name, Engine.Prefab(() => ShipPrefab(name, speed)));
		}
		// Each registered scene holds its own track.
		foreach (Track t in Tracks) { Track track = t; Engine.RegisterScene(t.scene, () => TrackScene(track)); }
	}

	/// <summary>Where the loop passes at an angle (0 is the start line); ships run towards +angle.</summary>
	public static Vector3 OnTrack(float angle, float offset = 0, float height = 1) {
		// For example, angle 0 with offset 6 gives (0, 1, 106), and angle π/2 gives (100, 1, 0). A
		// positive offset lies farther from the centre.
		float r = TrackRadius + offset;
		return new Vector3(r * Mathf.Sin(angle), height, r * Mathf.Cos(angle));
	}
	/// <summary>
	/// The derivative of OnTrack's (sin, cos) in angle, which is the forward direction at that
	/// angle; at 0 it is +x.
	/// </summary>
	public static Vector3 TrackDirection(float angle) { return new Vector3(Mathf.Cos(angle), 0, -Mathf.Sin(angle)); }

	/// <summary>The quality level the track scenes are built with, as a build's settings would hold it.</summary>
	public static QualityManager.Details Quality = QualityManager.Details.High;

	static void TrackScene(Track track) {
		Add<MusicManager>(Go("MusicManager"), m => m.soundPool = soundPool.ToList());
		Add<ShadersManager>(Go("ShadersManager"), m => m.shaderGroups = new[] { new ShadersManager.ShaderGroup { lowQualityShaderName = "Mobile/Diffuse_LOW", mediumQualityShaderName = "Mobile/Diffuse", highQualityShaderName = "ReflectiveEmmisive" } });
		Add<TextureManager>(Go("TextureManager"));
		// Both managers take the same Quality, so objects and decorations agree on one tier.
		Add<ObjectManager>(Go("ObjectManager"), o => o.details = Quality);
		var bloom = Add<MobileBloom>(Go("Bloom"));
		Add<QualityManager>(Go("QualityManager"), q => {
			q.details = Quality;
			q.highQlPrefabNames = new[] { "HQ_Decorations" };
			q.lowQlPrefabNames = new[] { "LQ_Decorations" };
			q.cameraBloom = bloom;
		});
		Add<LodManager>(Go("LodManager"));
		Add<ShaderSwitcher>(Go("ShaderSwitcher"));
		// Bloom is processed only at Medium detail or above.
		Add<CameraManager>(Go("CameraManager"), c => c.ProcessGroups = new[] { new CameraManager.ProcessGroup { processName = "MobileBloom", minimumDetailValue = QualityManager.Details.Medium } });
		// The track's look: materials with quality textures, decorations by tier, equalizer lights.
		Material trackMaterial = new Material(Shader.Find("Mobile/Diffuse")) { name = "Track", mainTexture = Resources.Load("textures/hq_rock_MainTex") as Texture };
		Add<MeshRenderer>(Go("TrackSurface"), r => r.sharedMaterial = trackMaterial);
		Add<MeshRenderer>(Go("Barrier"), r => r.sharedMaterial = new Material(Shader.Find("ReflectiveEmmisive")) { name = "Barrier" });
		foreach (string tier in new[] { "MEDIUM_QL", "HIGH_QL" }) Add<MeshRenderer>(Go("Props", Go(tier).transform));
		var lights = Go("EqualizerLights");
		Add<MeshRenderer>(lights, r => r.sharedMaterial = new Material(Shader.Find("Emissive")) { name = "Lights" });
		Add<RmsEqualizer>(lights, e => {
			e.shaders = new[] { "Emissive" };
			e.colors = new[] { new IEqualizer.ColorLerp { baseColor = new Color32(0, 80, 255, 255), changeColor = new Color32(255, 255, 255, 255), deltaTime = 1 } };
			e.threshold = 0.1f;
		});
		Add<AchievementsManager>(Go("AchievementsManager"));
		Add<GalaxySocialDataManager>(Go("GalaxySocialDataManager"));
		Add<ParticlesManager>(Go("ParticlesManager"), p => { p.machingunParticle = hitParticle; p.rocketParticle = hitParticle; p.rocketSmallParticle = hitParticle; });

		var cam = Go("Main Camera");
		cam.tag = "MainCamera";
		// At angle -0.3 and five units up, just behind the rearmost grid spot at -0.26.
		cam.transform.position = OnTrack(-0.3f, 0, 5);
		Add<Camera>(cam);
		Add<Occlussion>(cam);
		Add<AudioSource>(cam, a => a.loop = true);
		Child<AudioSource>(cam.transform, "Audio1");
		Child<AudioSource>(cam.transform, "Audio2");
		Add<CameraControl>(cam, c => c.cameraPrefab = eyeCameraPrefab);
		// The sign comes after the camera, which it looks up as it wakes.
		var sign = Go("Sign");
		sign.transform.position = OnTrack(0.2f, 30, 6);
		Add<MeshRenderer>(sign, r => r.sharedMaterial = new Material(Shader.Find("Emissive")) { name = "Sign" });
		Add<Billboard>(sign);
		Add<EmmisiveRange>(sign);

		var ground = Go("Ground");
		ground.tag = "Ground";
		// The box is 600 by 600 and centred 0.5 below zero, so its top is at y 0 and the
		// radius-100 loop sits well inside it.
		ground.layer = GroundLayer;
		ground.transform.position = new Vector3(0, -0.5f, 0);
		Add<BoxCollider>(ground, b => b.size = new Vector3(600, 1, 600));

		Transform waypoints = Go("AI_main_waypoints").transform;
		for (int i = 0; i < Waypoints; i++) {
			// Waypoint i sits at i/16 of the loop; waypoint 4 is at π/2, on the +x side.
			float angle = 2 * Mathf.PI * i / Waypoints;
			var wp = Go("Waypoint" + i, waypoints);
			wp.layer = IgnoreRaycastLayer;
			wp.transform.position = OnTrack(angle, 0, 2);
			wp.transform.rotation = Quaternion.LookRotation(TrackDirection(angle));
			// LookRotation points the box's z along the track, so the trigger is 40 wide across it
			// and 2 deep along it. It is 10 high, from y -3 to 7.
			Add<BoxCollider>(wp, b => { b.isTrigger = true; b.size = new Vector3(40, 10, 2); });
			Add<WaypointTrigger>(wp);
		}
		var pad = Go("SpeedUpPad");
		pad.layer = IgnoreRaycastLayer;
		// Halfway between waypoints 4 and 5, at about 1.767 rad.
		float padAngle = 2 * Mathf.PI * 4.5f / Waypoints;
		pad.transform.position = OnTrack(padAngle, 0, 1);
		pad.transform.rotation = Quaternion.LookRotation(TrackDirection(padAngle));
		Add<BoxCollider>(pad, b => { b.isTrigger = true; b.size = new Vector3(40, 6, 4); });
		Add<AccelerationTrigger>(pad);

		Go("Ships");
		HUDeX hud = Hud();
		// The race keeps the menu's navigation manager for its popups, on the main section.
		Set(Add<GamepadNavigationManager>(Go("GamepadNavigationManager")), "currentActiveSectionType", GamepadNavigation.Section.MAIN);
		Add<QuickMenuResolution>(Go("QuickMenuResolution"), q => q.menuses = new[] { new QuickMenuResolution.ResolutionQuickMenu { resolution = new Vector2(1280, 720), menuName = "QuickMenu" } });
		Add<Console>(Go("Console"));
		// These names must match the MainView prefabs RegisterRace put in Resources.
		Add<HudResolution>(Go("HudResolution"), h => h.huds = new[] {
			new HudResolution.ResolutionMainView { resolution = new Vector2(1280, 720), hudName = "MainView_HD" },
			new HudResolution.ResolutionMainView { resolution = new Vector2(1024, 768), hudName = "MainView_SD" },
		});
		var race = Go("Race");
		Add<AudioSource>(race);
		// The grid: two columns behind the start line, the player's spot (the last one) at the back.
		for (int i = 0; i < 5; i++) {
			var spawn = Go("Spawn" + i, race.transform);
			// Spot i sits 0.06 + 0.05·i rad behind the line, alternating 6 units inside and
			// outside the loop: spot 0 at -0.06, spot 4 at -0.26. At radius 100 each step is about
			// 5 units.
			spawn.transform.position = OnTrack(-(0.06f + 0.05f * i), (i % 2 == 0 ? -6 : 6), 1.2f);
			spawn.transform.rotation = Quaternion.LookRotation(TrackDirection(-(0.06f + 0.05f * i)));
		}
		var intro = RaceIntro(race, track);
		// Added after the HUD and the intro it is given.
		Add<Race>(race, r => {
			r.watermarks = intro;
			r.HUD = hud;
			r.singleRaceStats = SingleResults();
			r.timeRaceStats = TimeResults();
			r.careerRaceStats = CareerResults();
		});
	}

	/// <summary>The race intro on its own camera: the director registers the watermark and fly-by clips,
	/// the watermark plays them in order while the fly-by's events show the director's captions; when
	/// the intro ends, or any key skips it, the skip button clears the watermarks and the director
	/// hands the view back to the main camera and starts the race.</summary>
	static GameObject RaceIntro(GameObject race, Track track) {
		var intro = Go("Watermarks");
		intro.transform.position = OnTrack(-0.5f, 0, 8);
		// Disabled, so the main camera keeps rendering until the director takes the view.
		Add<Camera>(intro, c => c.enabled = false);
		Add<CameraControl>(intro, c => c.cameraPrefab = eyeCameraPrefab);
		Add<Animation>(intro, a => a.playAutomatically = false);
		Label(intro.transform, "WatermarkLabel", "GET READY");
		var flyby = new AnimationClip { name = "flyby", length = 2 };
		// The events pass 0 and 1, the order the captions are added below: the track title at 0.2
		// s and RACE START at 1.1 s, both inside the 2 s clip.
		flyby.AddEvent(new AnimationEvent { time = 0.2f, functionName = "showLabelEvent", intParameter = 0 });
		flyby.AddEvent(new AnimationEvent { time = 1.1f, functionName = "showLabelEvent", intParameter = 1 });
		// A caption is an image of its text, shown while the director has it on.
		DirectorTool.Label Caption(string text) {
			var go = Go("Caption", intro.transform);
			Add<GUITexture>(go, g => g.texture = new Texture2D(1, 1) { name = text });
			return new DirectorTool.Label { label = go.GetComponent<GUITexture>(), time = 0.8f };
		}
		Add<DirectorTool>(intro, d => {
			d.animations.Add(new DirectorTool.Clip { animation = new AnimationClip { name = "watermark", length = 1 }, fullAnim = true, uniqueName = "watermark" });
			d.animations.Add(new DirectorTool.Clip { animation = flyby, fullAnim = true, uniqueName = "flyby" });
			d.labels.Add(Caption(track.title));
			d.labels.Add(Caption("RACE START"));
		});
		var skip = Go("SkipButton");
		// One click sends both messages: the race clears the watermarks and the intro starts the
		// race.
		Add<UIButtonMessage>(skip, m => { m.target = race; m.functionName = "destoryWatermarks"; });
		Add<UIButtonMessage>(skip, m => { m.target = intro; m.functionName = "startRaceEvent"; });
		// These names are the uniqueNames registered with the director; the watermark plays them
		// in this order.
		Add<Watermark>(intro, w => { w.skipButton = skip; w.animations = new[] { "watermark", "flyby" }; w.lastAnimations = new string[0]; });
		return intro;
	}

	static GameObject ShipPrefab(string name, float maxSpeed) {
		var root = Go(name);
		root.tag = "Ship";
		root.layer = ShipLayer;
		Add<Rigidbody>(root);
		Add<BoxCollider>(root, b => b.size = new Vector3(2, 1, 4));
		Transform viewer = Go("Ship", root.transform).transform;
		Add<AudioSource>(viewer.gameObject, a => a.loop = true);
		Transform anim = Go("animation", Go("modificator", viewer).transform).transform;
		var model = Add<MeshRenderer>(Go("Model", anim));
		Add<RandomModelMove>(model.gameObject);
		Transform engine = Go("Engine", anim).transform;
		var particles = Add<EngineParticles>(engine.gameObject, e => {
			// These container names must match the children made below under Engine: Nitro,
			// SpeedUp, Normal and AddonRing.
			e.nitroContainer = "Nitro"; e.speedUpContainer = "SpeedUp"; e.normalContainer = "Normal"; e.addonRingContainer = "AddonRing";
			e.ParticleSetup = new List<ParticleData> { new ParticleData(), new ParticleData { MinSize = 0.3f, MaxSize = 0.4f, LengthScale = 6 }, new ParticleData { MinSize = 0.5f, MaxSize = 0.6f, LengthScale = 8 } };
		});
		Child<ParticleSystem>(Go("Nitro", engine).transform, "NitroBurst", p => { p.playOnAwake = false; p.loop = false; });
		Transform speedUp = Go("SpeedUp", engine).transform;
		for (int i = 0; i < 2; i++) Child<TrailRenderer>(speedUp, "Trail" + i, t => t.enabled = false);
		Transform normal = Go("Normal", engine).transform;
		for (int i = 0; i < 2; i++) { var ex = Child<ParticleEmitter>(normal, "Exhaust" + i); Add<ParticleRenderer>(ex.gameObject); }
		Child<ParticleSystem>(engine, "AddonRing", p => { p.playOnAwake = false; p.loop = false; });
		Transform cannon = Go("Cannon", viewer).transform;
		// The collider is 4 long, so with the cannon 2.5 ahead of the centre, shots leave 0.5
		// beyond its front.
		cannon.localPosition = new Vector3(0, 0, 2.5f);
		var shot = Child<ShotEffect>(Go("Particles", viewer).transform, "mashinegun");
		Child<ParticleSystem>(shot.transform, "Flash", p => p.playOnAwake = false);

		var alpha = Child<AlphaTarget>(root.transform, "AlphaTarget");
		alpha.target = Go("AlphaMark", alpha.transform);
		Add<MeshRenderer>(alpha.target);
		var mark = Child<MarkTarget>(root.transform, "MarkTarget");
		mark.target = Go("TargetView", mark.transform);
		mark.mark = Child<MeshRenderer>(mark.transform, "Mark");
		mark.healthBar = Child<MeshRenderer>(mark.transform, "MarkHealth");
		var healthBar = Child<AtlasHealthBar>(root.transform, "HealthBar", h => h.tiling = new Vector2(1, 0.1f));
		Add<MeshRenderer>(healthBar.gameObject);
		var flash = Child<HitFlash>(root.transform, "HitFlash");
		Add<MeshRenderer>(flash.gameObject);
		var shield = Child<MeshRenderer>(root.transform, "Shield");
		Add<AudioSource>(shield.gameObject);

		Add<Ship>(root, s => {
			s.shipViewer = viewer;
			s.cannon = cannon;
			s.particles = particles;
			s.shot = shot;
			s.maxSpeed = maxSpeed;
			s.acceleration = 2;
			s.rotation = 90;
			s.heightForceMultiplier = 20;
		});
		Add<LapAttribute>(root);
		Add<EnergyAttribute>(root, e => { e.flash = flash; e.healthBar = healthBar; e.shieldModel = shield; e.explosionEffect = explosion; e.respawnEffect = respawn; });
		// Every ship carries a machine gun with a few rounds; the Gun and Rockets upgrades replace it.
		var gun = Weapon<Weapon>("Gun", defaultGun, 5, 0.3f);
		// Parented under the ship, so it moves with it and is part of the prefab.
		gun.transform.parent = root.transform;
		Add<WeaponAttribute>(root, w => { w.cannon = cannon; w.currentWeapon = gun.GetComponent<Weapon>(); });
		// Indexes 5, 6 and 7 into the sound pool.
		Add<NitroAttribute>(root, n => { n.startSoundIndex = 5; n.loopSoundIndex = 6; n.stopSoundIndex = 7; });
		Add<AutopilotAttribute>(root);
		Add<AiMovementAttribute>(root, a => a.precisionAi = 10);
		Add<BonusPointsAttribute>(root);
		Add<ShipLOD>(root, l => { l.shipModel = model; l.flash = flash.GetComponent<MeshRenderer>(); l.shield = shield; l.damageParticles = Child<MeshRenderer>(root.transform, "Damage"); l.particles = normal; });
		return root;
	}

	/// <summary>The pause menu: the resume button (which the pause key clicks) toggles the settings
	/// panel and the pause; its settings write through QuickMenu and the in-race navigation; back to
	/// menu asks first.</summary>
	static GameObject QuickMenuPrefab() {
		var root = Go("QuickMenu");
		Transform panel = Go("PausePanel", root.transform).transform;
		Add<UIPanelAlpha>(panel.gameObject);
		Add<TweenAlpha>(panel.gameObject, t => { t.enabled = false; t.from = 0; t.to = 1; t.duration = 0.2f; });
		var popupGo = Go("QuitPopup", root.transform);
		var popup = Add<PopupDialogQuickMenu>(popupGo, p => {
			p.text = Label(popupGo.transform, "QuitText", "DO YOU WANT TO QUIT THE RACE?");
			p.yes = Add<MyButtonNGUI>(Button(popupGo.transform, "QuitYes"));
			p.no = Add<MyButtonNGUI>(Button(popupGo.transform, "QuitNo"));
		});
		popupGo.SetActive(false);
		UICheckbox Check(string name, string function) { return SettingCheck(panel, root, name, function); }
		UISlider Slider(string name, string function) { return SettingSlider(panel, root, name, function); }
		var resume = Go("ResumeButton", root.transform);
		// Toggle plays the pause panel's fade forwards and backwards in turn. EnableThenPlay
		// switches the panel on to open it, and DisableAfterReverse switches it off after closing.
		Add<UIButtonTween>(resume, t => {
			t.tweenTarget = panel.gameObject; t.playDirection = Direction.Toggle;
			t.ifDisabledOnPlay = UIButtonTween.EnableCondition.EnableThenPlay; t.disableWhenFinished = UIButtonTween.DisableCondition.DisableAfterReverse;
		});
		GameObject backToMenu = Button(panel, "BackToMenuButton");
		Add<UIButtonTween>(backToMenu, t => { t.tweenTarget = popupGo; t.ifDisabledOnPlay = UIButtonTween.EnableCondition.EnableThenPlay; });
		var menu = Add<QuickMenu>(root, q => {
			q.popup = popup;
			q.resumeButton = resume;
			q.musicCheckbox = Check("RaceMusicOn", "OnMusicCheckChange");
			q.music = Slider("RaceMusicVolume", "OnMusicSliderChange");
			q.soundCheckbox = Check("RaceSoundOn", "OnSoundsCheckChange");
			q.sound = Slider("RaceSoundVolume", "OnSoundsSliderChange");
			q.vibrationsCheckbox = Check("RaceVibrations", "OnVibrationsChange");
			q.autoCorrectPositionCheckbox = Check("RaceAutoCorrect", "OnAutoCorrectPositionCheckChange");
			q.equalizerCheckbox = Check("RaceEqualizer", "OnEqualizerCheckChange");
		});
		// Added once QuickMenu is on root, which takes checkPause.
		Add<UIButtonMessage>(resume, m => { m.target = root; m.functionName = "checkPause"; });
		MessageButton(panel, "RaceKeyboard", menu, "setKeyboard");
		MessageButton(panel, "RaceGamepad", menu, "setGamepad");
		Slider("RaceSensitivity", "OnControlSchemaSliderChange");
		// Each name must be a direct child of the pause panel; BackToMenuButton, made above, is
		// the last row.
		string[][] rows = {
			new[] { "RaceMusicOn", "RaceMusicVolume" }, new[] { "RaceSoundOn", "RaceSoundVolume" }, new[] { "RaceVibrations" },
			new[] { "RaceAutoCorrect" }, new[] { "RaceEqualizer" }, new[] { "RaceKeyboard", "RaceGamepad", "RaceSensitivity" }, new[] { "BackToMenuButton" },
		};
		var nav = Add<GamepadNavigation_IngameSettings>(root);
		Set(nav, "backToMenuButton", backToMenu);
		Set(nav, "selectors", rows.Select((r, i) => Sprite(panel, "RaceSelector" + i).gameObject).ToList());
		Set(nav, "settingsSubsections", SettingRows(panel, root.transform, "RaceRow", rows));
		Add<PauseChecker>(root, p => p.quickMenu = menu);
		Label(Go("TouchVibration", panel).transform, "TouchVibrationHint", "VIBRATE ON HITS");
		Add<VibraHelper>(panel.Find("TouchVibration").gameObject);
		// Stays hidden until the resume button toggles it on.
		panel.gameObject.SetActive(false);
		return root;
	}

	/// <summary>The touch-screen HUD made of GUITextures and GUITexts: item buttons, lap, place, time
	/// and points, the take animation with its icon, the start lights and the final-lap sign.</summary>
	static GameObject MainViewPrefab(string name) {
		var root = Go(name);
		Texture2D blank = new Texture2D(1, 1) { name = "blank" };
		GameObject Tex(Transform parent, string n, Rect inset) { var go = Go(n, parent); Add<GUITexture>(go, g => { g.pixelInset = inset; g.texture = blank; }); return go; }
		GUIText Text(Transform parent, string n) { return Child<GUIText>(parent, n); }
		Transform Slot(string n) {
			var go = Go(n, root.transform);
			Add<GUITexture>(go, g => g.enabled = false);
			// Four frames of 0.1 s each make a 0.4 s cycle.
			Add<Animation2D>(go, a => a.sprites = Enumerable.Range(0, 4).Select(i => new Animation2D.AnimationSprite { sprite = blank, time = 0.1f }).ToArray());
			return go.transform;
		}
		Button ItemButton(Transform slot, string n, float x) {
			GameObject go = Tex(slot, n, new Rect(x, 20, 96, 96));
			return Add<Button>(go);
		}
		// The buttons are 96 wide at x 900, 1010 and 1120, leaving 14 pixels between them. Gun and
		// rockets share the weapon slot and the same spot.
		ItemButton(Slot("1SLOT_ANIMATION"), "AUTOPILOT_BUTTON", 900);
		ItemButton(Slot("2SLOT_ANIMATION"), "NITRO_BUTTON", 1010);
		Transform weapons = Slot("3SLOT_ANIMATION");
		ItemButton(weapons, "GUN_BUTTON", 1120);
		ItemButton(weapons, "ROCKETS_BUTTON", 1120);
		Text(weapons, "AMMO_TEXT");
		Tex(Go("START_RACE", root.transform).transform, "4", new Rect(600, 500, 80, 80));
		Transform time = Slot("TIME_ANIMATION");
		foreach (string t in new[] { "LAP_TIME_TEXT", "RACE_TIME_TEXT", "TIME_TEXT", "PLACE_TEXT", "LAP_TIME", "RACE_TIME" }) Text(time, t);
		Tex(time, "PLACE_ICON", new Rect(20, 640, 64, 64));
		Tex(time, "TIME_ICON", new Rect(20, 640, 64, 64));
		Text(Slot("POINTS_ANIMATION"), "POINTS_TEXT");
		Text(Slot("LAP_ANIMATION"), "LAP_TEXT");
		Transform take = Slot("TAKE_ANIMATION");
		Add<Fade>(Tex(take, "ICON", new Rect(600, 300, 64, 64)), f => { f.fadeAfterTime = 0.02f; f.fadeValue = 15; });
		var finalLap = Tex(root.transform, "FINAL_LAP", new Rect(500, 400, 280, 60));
		// At 1200, 650 and 64 square, it ends at 1264 by 714, inside a 1280 by 720 screen.
		var options = Tex(root.transform, "OPTIONS", new Rect(1200, 650, 64, 64));
		Add<Button>(options);
		Add<MainView>(root, m => {
			m.finalLap = finalLap.GetComponent<GUITexture>();
			m.optionsButton = options.GetComponent<GUITexture>();
			m.energyBar = m.speedBar = blank;
			m.flashBars = new[] { blank, blank };
			m.icons = new[] { blank, blank, blank, blank };
		});
		return root;
	}

	/// <summary>The race HUD: place, laps, times, bars, points, item buttons and their animations.</summary>
	static HUDeX Hud() {
		Transform root = Go("HUD").transform;
		Transform alpha = Go("HudAlpha", root).transform;
		TweenAlpha Fade(Transform parent, string name) { return Child<TweenAlpha>(parent, name, t => { t.enabled = false; t.from = 1; t.to = 0; }); }
		UISlicedSprite ItemButton(string name, string key, params string[] functions) {
			// Starts invisible with its collider off, so it takes no touches until a script shows
			// it.
			var b = Child<UISlicedSprite>(alpha, name, s => s.alpha = 0);
			Add<BoxCollider>(b.gameObject, c => c.enabled = false);
			// A held button fires on press and stops on release; the others act on a click.
			if (functions.Length == 2) {
				Add<UIButtonMessage>(b.gameObject, m => { m.target = root.gameObject; m.functionName = functions[0]; m.trigger = UIButtonMessage.Trigger.OnPress; });
				Add<UIButtonMessage>(b.gameObject, m => { m.target = root.gameObject; m.functionName = functions[1]; m.trigger = UIButtonMessage.Trigger.OnRelease; });
			} else Add<UIButtonMessage>(b.gameObject, m => { m.target = root.gameObject; m.functionName = functions[0]; });
			// twoStates uses the same test as the messages above, so a held key maps to press and
			// release.
			Add<ButtonKey>(b.gameObject, k => { k.buttonName = key; k.twoStates = functions.Length == 2; });
			return b;
		}
		return Add<HUDeX>(root.gameObject, h => {
			h.hudAlpha = alpha.gameObject;
			h.positionNode = Go("Position", alpha);
			h.positionLabel = Label(h.positionNode.transform, "PlaceLabel");
			h.timePositionNode = Go("TimePosition", alpha);
			h.timePositionLabel = Label(h.timePositionNode.transform, "SplitLabel");
			h.timeNode = Go("Time", alpha);
			h.lapTimeLabel = Label(h.timeNode.transform, "LapTimeLabel");
			h.raceTimeLabel = Label(h.timeNode.transform, "RaceTimeLabel");
			h.lapsLabel = Label(alpha, "LapsLabel");
			h.speedSlider = Child<UIFilledSprite>(alpha, "SpeedBar");
			h.speedSliceCount = 20;
			h.energySlider = Child<UIFilledSprite>(alpha, "EnergyBar");
			h.energySliceCount = 20;
			h.pointsLabel = Label(alpha, "PointsLabel");
			h.takeAnimation = Fade(alpha, "TakeAnimation").gameObject;
			h.takeIcon = Add<UISprite>(Fade(alpha, "TakeIcon").gameObject);
			h.takeIconNames = new[] { "take_nitro", "take_autopilot", "take_weapon", "take_kill" };
			h.ammoLabel = Label(alpha, "AmmoLabel");
			h.gunButton = ItemButton("GUN_BUTTON", "Fire", "shoot", "stopShoot");
			h.rocketsButton = ItemButton("ROCKETS_BUTTON", "Fire", "shoot", "stopShoot");
			h.weaponAnimation = Fade(alpha, "WeaponAnimation").gameObject;
			h.autopilotButton = ItemButton("AUTOPILOT_BUTTON", "Autopilot", "autopilot");
			h.autopilotAnimation = Fade(alpha, "AutopilotAnimation").gameObject;
			h.nitroButton = ItemButton("NITRO_BUTTON", "Nitro", "nitro");
			h.nitroAnimation = Fade(alpha, "NitroAnimation").gameObject;
			foreach (string side in new[] { "LEFT_BUTTON", "RIGHT_BUTTON" }) {
				var b = Go(side, root);
				// 140 wide at x 0 and 1140, so the right one ends at 1280, the edge of a 1280-wide
				// screen.
				Add<GUITexture>(b, g => { g.enabled = false; g.pixelInset = new Rect(side == "LEFT_BUTTON" ? 0 : 1140, 0, 140, 140); });
				Add<Button>(b);
			}
			h.finalLap = Fade(alpha, "FinalLap");
			// At alpha 0 the final-lap sign stays hidden until it is shown.
			Add<UIPanelAlpha>(h.finalLap.gameObject, p => p.alpha = 0);
			Label(h.finalLap.transform, "FinalLapLabel", "FINAL LAP");
		});
	}

	static LapView[] ResultRows(Transform parent) {
		// Five rows, one per spot on the five-spot grid.
		return Enumerable.Range(1, 5).Select(i => {
			var row = Child<LapView>(parent, "Row" + i);
			row.shipName = Label(row.transform, "RowName" + i);
			row.time = Label(row.transform, "RowTime" + i);
			row.icon = Sprite(row.transform, "RowIcon" + i);
			return row;
		}).ToArray();
	}

	static SingleRaceStats SingleResults() {
		var go = Go("SingleResults");
		Transform panel = Go("SinglePanel", go.transform).transform;
		var stats = Add<SingleRaceStats>(go, s => {
			s.alphaPanel = panel.gameObject;
			s.views = ResultRows(panel);
			s.money = Label(panel, "Money");
			s.totalMoney = Label(panel, "TotalMoney");
			s.stars = Enumerable.Range(1, 3).Select(i => Sprite(panel, "Star" + i)).ToArray();
		});
		// The results panel stays hidden until the stats script shows it.
		panel.gameObject.SetActive(false);
		return stats;
	}

	static TimeStats TimeResults() {
		var go = Go("TimeResults");
		return Add<TimeStats>(go, s => {
			s.alphaPanel = Add<UIPanelAlpha>(go, p => p.alpha = 0);
			s.totalTimeValue = Label(go.transform, "TotalTime");
			s.bestTimeLabel = Label(go.transform, "BestTimeTitle");
			s.bestTimeValue = Label(go.transform, "BestTime");
			s.bestLapTimeLabel = Label(go.transform, "BestLapTitle");
			s.bestLapTimeValue = Label(go.transform, "BestLap");
			s.racePoints = Label(go.transform, "RacePoints");
			s.totalPoints = Label(go.transform, "TotalPoints");
			s.laps = Enumerable.Range(1, 5).Select(i => {
				var lap = Child<TimeLapView>(go.transform, "Lap" + i);
				lap.lapLabel = Label(lap.transform, "LapName" + i);
				lap.bestLapValue = Label(lap.transform, "LapTime" + i);
				return lap;
			}).ToArray();
		});
	}

	static CareerStats CareerResults() {
		var go = Go("CareerResults");
		Transform race = Go("RaceStandings", go.transform).transform, cup = Go("CupStandings", go.transform).transform;
		var stats = Add<CareerStats>(go, s => {
			s.alphaPanel = Add<UIPanelAlpha>(race.gameObject, p => p.alpha = 0);
			s.cupAlphaPanel = Add<UIPanelAlpha>(cup.gameObject, p => p.alpha = 0);
			s.points = Label(race, "RacePoints");
			s.totalPoints = Label(race, "TotalMoney");
			s.views = ResultRows(race);
			s.table = Enumerable.Range(1, 5).Select(i => new CareerStats.TableView {
				profileName = Label(cup, "CupName" + i),
				points = Label(cup, "CupPoints" + i),
				up = Child<TweenAlpha>(cup, "Up" + i, t => t.enabled = false),
				down = Child<TweenAlpha>(cup, "Down" + i, t => t.enabled = false),
				same = Child<TweenAlpha>(cup, "Same" + i, t => t.enabled = false),
			}).ToList();
			s.raceBar = Sprite(go.transform, "RaceBar");
			s.cupBar = Sprite(go.transform, "CupBar");
			s.finalBar = Sprite(go.transform, "FinalBar");
		});
		// Made after CareerStats exists, since both buttons send it their messages.
		stats.continueToCupStandings = MessageButton(go.transform, "ToCupStandings", stats, "showCupStats");
		stats.continueToMenu = MessageButton(go.transform, "ToMenu", stats, "backToMenu");
		return stats;
	}
}
