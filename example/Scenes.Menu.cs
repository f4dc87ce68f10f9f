// The menu scene "garageHD": the main menu and its panels (ship garage, career, single race, time
// trial, settings, playlist), with the widgets the scripts read and the handlers wired to them as
// the inspector would hold them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Builds the whole menu scene. The steps run in a fixed order because later steps look up what
	/// earlier ones made. The panels exist before MainGarage is given references to them.
	/// MainMenuExtras runs after MainGarage is added, because it fetches that component. Navigation
	/// runs last, because it finds every widget by path under the UI root.
	/// </summary>
	static void Garage() {
		Add<MusicManager>(Go("MusicManager"));
		Add<AchievementsManager>(Go("AchievementsManager"));
		Add<GalaxySocialDataManager>(Go("GalaxySocialDataManager"));
		var cam = Go("Main Camera");
		cam.tag = "MainCamera";
		Add<Camera>(cam);
		// The camera's AudioSource loops; the one on "Music" keeps its default settings.
		Add<AudioSource>(cam, a => a.loop = true);
		var music = Go("Music");
		Add<AudioSource>(music);
		Add<LevelMenu>(music);
		Add<MenuGarage>(Go("MenuGarage"));

		Transform ui = Go("UI Root").transform;
		var nav = Add<GamepadNavigationManager>(Go("GamepadNavigationManager"));

		// Popups, shown by the scripts when needed.
		PopupDialog popup = Popup(ui, "Popup"), popup2 = Popup(ui, "Popup2");
		// This fade from 1 to 0 is created disabled, so it does nothing until a script starts it;
		// the sprite beside it gives it something to fade.
		var gcTween = Child<TweenAlpha>(ui, "GCInfo", t => { t.enabled = false; t.from = 1; t.to = 0; });
		Add<UISprite>(gcTween.gameObject);
		Add<PopupControllerDataHelper>(Go("PopupControllerDataHelper"), h => { h.popup = popup; h.gcTween = gcTween; });

		// Main menu and the panels its buttons open.
		Transform main = Go("MainMenu", ui).transform;
		// The main menu's slide runs from its place to 2000 units left; the back buttons below
		// play it in reverse to bring the menu back.
		var mainTween = Add<TweenPosition>(main.gameObject, t => { t.enabled = false; t.from = Vector3.zero; t.to = new Vector3(-2000, 0, 0); });
		// The garage is built first because the career panel takes it; the career panel comes
		// before the cups because each cup's tween targets it.
		var garage = ShipGarage(Panel(ui, "Garage"), popup, popup2);
		var careerPanel = CareerPanel(Panel(ui, "CareerPanel"), garage, popup, popup2);
		var cups = CareerCups(Panel(ui, "CareerCups"), careerPanel, popup);
		// Panel gave this Back button a tween that fades the career panel out; this second one
		// brings the cup list back, enabling it first if it is inactive.
		Add<UIButtonTween>(careerPanel.transform.Find("Back").gameObject, t => { t.tweenTarget = cups.gameObject; t.ifDisabledOnPlay = UIButtonTween.EnableCondition.EnableThenPlay; });
		var single = SinglePanel(Panel(ui, "SinglePanel"));
		var time = TimePanel(Panel(ui, "TimePanel"));
		var settings = SettingsPanel(Panel(ui, "SettingsPanel"));
		var playlist = PlaylistPanel(Panel(ui, "PlaylistPanel"));
		// Label and Opener run inside this setup, so the money label and the three openers become
		// children of the main menu as its fields are filled.
		Add<MainGarage>(main.gameObject, g => {
			g.garage = garage;
			g.mainTween = mainTween;
			g.moneyLabel = Label(main, "MoneyLabel");
			// Opener returns the button's UIButtonTween, so MainGarage holds the tween that opens
			// each panel, not the button itself.
			g.career = Opener(main, "CareerButton", cups.gameObject);
			g.single = Opener(main, "SingleButton", single.gameObject);
			g.time = Opener(main, "TimeButton", time.gameObject);
		});
		// Back to the main menu slides it in again where a race's return slid it out.
		foreach (Component panel in new Component[] { cups, single, time })
			Add<UIButtonTween>(panel.transform.Find("Back").gameObject, t => { t.tweenTarget = main.gameObject; t.playDirection = Direction.Reverse; });
		MainMenuExtras(main, ui, popup);
		// The same garage panel opens from three panels, and each of those buttons also calls
		// checkGarage on PlayerShipGarage.
		Opener(single.transform, "SingleGarageButton", garage.gameObject, garage, "checkGarage");
		Opener(time.transform, "TimeGarageButton", garage.gameObject, garage, "checkGarage");
		Opener(careerPanel.transform, "CareerGarageButton", garage.gameObject, garage, "checkGarage");
		Opener(main, "PlaylistButton", playlist.gameObject, playlist, "checkCurrentPlaying");
		Opener(main, "HowToPlayButton", ui.Find("HowToPlayPanel").gameObject);
		// The settings button sits under the UI root, not the main menu, so it stays reachable
		// from every panel.
		Opener(ui, "SettingsButton", settings.gameObject, settings, "checkSettings");
		// Every button and panel this needs by path must exist by now; a missing one fails there
		// with a null reference.
		Navigation(ui, nav);
	}

	/// <summary>Links, quit, the prompts that pop up over the menu, news, credits and achievements.</summary>
	static void MainMenuExtras(Transform main, Transform ui, PopupDialog popup) {
		// Non-null only because Garage adds MainGarage to the main menu object before calling
		// this.
		MainGarage mainGarage = main.GetComponent<MainGarage>();
		MessageButton(main, "FacebookButton", mainGarage, "openFacebookUrl");
		MessageButton(main, "StoreButton", mainGarage, "openF3SteamUrl");
		MessageButton(main, "MoreGamesButton", mainGarage, "openMoreGamesUrl");
		// QuitGame sits on the same button that sends quitGame to MainGarage.
		Add<QuitGame>(MessageButton(main, "QuitButton", mainGarage, "quitGame"));
		Transform howToPlay = Panel(ui, "HowToPlayPanel");
		Add<HowToPlay>(howToPlay.gameObject);
		Transform prompts = Go("Prompts", main).transform;
		// The Facebook prompt is set to repeat every 60 seconds, the rating prompt every 900; all
		// three use the shared first popup.
		Child<FacebookPush>(prompts, "FacebookPush", f => { f.popup = popup; f.pushEverySeconds = 60; f.text = "LIKE US ON FACEBOOK AND GET $1,000?"; });
		Child<RateMePush>(prompts, "RateMePush", r => { r.popup = popup; r.pushEverySeconds = 900; r.text = "DO YOU LIKE THE GAME? PLEASE RATE IT!"; });
		Child<HowToPlayPush>(prompts, "HowToPlayPush", h => { h.popup = popup; h.howtoplayGO = howToPlay.gameObject; h.text = "WOULD YOU LIKE TO SEE HOW TO PLAY?"; });
		var indicator = Sprite(main, "NewsIndicator");
		// The indicator's alpha tween ping-pongs between 0 and 1 but starts disabled; NewsChecker
		// holds it so it can start the blinking.
		var news = Child<NewsChecker>(main, "News", n => n.tween = Add<TweenAlpha>(indicator.gameObject, t => { t.enabled = false; t.from = 0; t.to = 1; t.style = UITweener.Style.PingPong; }));
		MessageButton(main, "NewsButton", news, "openJujuNews");
		// The credits helper is given two scales, normal and 20% larger in x and y.
		var credits = Child<CreditsHelper>(main, "Credits", c => { c.scale1 = Vector3.one; c.scale2 = new Vector3(1.2f, 1.2f, 1); });
		MessageButton(main, "CreditsButton", credits, "onClickReciever");
		// The model outlives the scene, so the button is pointed at it as the scene loads.
		if (MenuModel.Instance) MessageButton(main, "AchievementsButton", MenuModel.Instance, "achievementPopupShow");
	}

	/// <summary>A panel, hidden until a button opens it; it fades in, and its back button fades it out.</summary>
	static Transform Panel(Transform ui, string name) {
		// A panel gets two parts. Its TweenAlpha fades it in from 0 to 1 over 0.3 s. Its Back
		// button plays that same tween in reverse and disables the panel once it reaches 0.
		var panel = Go(name, ui);
		Add<UIPanelAlpha>(panel);
		Add<TweenAlpha>(panel, t => { t.enabled = false; t.from = 0; t.to = 1; t.duration = 0.3f; });
		Add<UIButtonTween>(Button(panel.transform, "Back"), t => {
			t.tweenTarget = panel;
			t.playDirection = Direction.Reverse;
			t.disableWhenFinished = UIButtonTween.DisableCondition.DisableAfterReverse;
		});
		// Deactivated only after its Back button is built, so anything that opens it must enable
		// it first, as Opener's EnableThenPlay does.
		panel.SetActive(false);
		return panel.transform;
	}

	/// <summary>A clickable widget: a sprite with a collider, as NGUI buttons are.</summary>
	public static GameObject Button(Transform parent, string name) {
		// The sprite, collider, UIButton and click sound make one NGUI button; later helpers add
		// tweens, messages or checkboxes to this object.
		var go = Go(name, parent);
		Add<UISprite>(go);
		Add<BoxCollider>(go);
		Add<UIButton>(go);
		Add<UIButtonSound>(go, b => b.audioClip = ClickSound);
		return go;
	}

	/// <summary>A button that sends a message to a script when clicked.</summary>
	public static GameObject MessageButton(Transform parent, string name, Component target, string function) {
		var go = Button(parent, name);
		// The message goes to the target's GameObject, so any script on that object with the named
		// method receives it.
		Add<UIButtonMessage>(go, m => { m.target = target.gameObject; m.functionName = function; });
		return go;
	}

	/// <summary>A button whose tween opens a panel, and optionally tells a script.</summary>
	static UIButtonTween Opener(Transform parent, string name, GameObject panel, Component target = null, string function = null) {
		// With no target, only the tween is added, and the function name is ignored.
		GameObject go = Button(parent, name);
		// The tween comes first, so the panel is active when the script is told.
		var tween = Add<UIButtonTween>(go, t => { t.tweenTarget = panel; t.ifDisabledOnPlay = UIButtonTween.EnableCondition.EnableThenPlay; });
		if (target != null) Add<UIButtonMessage>(go, m => { m.target = target.gameObject; m.functionName = function; });
		return tween;
	}

	/// <summary>A checkbox in a radio group that tells a script when it is clicked.</summary>
	static UICheckbox RadioBox(Transform group, string name, Component target, string function) {
		// Every box made under the same group becomes one radio group, so checking one unchecks
		// its siblings.
		GameObject go = Button(group, name);
		// The checkbox comes first, so a click has checked it when the script is told.
		var box = Add<UICheckbox>(go, c => { c.radioButtonRoot = group; c.startsChecked = false; });
		Add<UIButtonMessage>(go, m => { m.target = target.gameObject; m.functionName = function; });
		return box;
	}

	/// <summary>
	/// Three sprites named Star1, Star2 and Star3.
	/// </summary>
	static UISprite[] Stars(Transform parent) {
		return Enumerable.Range(1, 3).Select(i => Sprite(parent, "Star" + i)).ToArray();
	}

	/// <summary>
	/// A yes/no dialog: a Text label and two buttons wrapped as MyButtonNGUI, all under one object.
	/// </summary>
	static PopupDialog Popup(Transform parent, string name) {
		var go = Go(name, parent);
		var popup = Add<PopupDialog>(go, p => {
			p.text = Label(go.transform, "Text");
			p.yes = Add<MyButtonNGUI>(Button(go.transform, "Yes"));
			p.no = Add<MyButtonNGUI>(Button(go.transform, "No"));
		});
		// Hidden until a script shows it.
		go.SetActive(false);
		return popup;
	}

	/// <summary>
	/// All the garage's widgets are created inside its setup, so they can be wired to the component
	/// as it gets its fields.
	/// </summary>
	static PlayerShipGarage ShipGarage(Transform root, PopupDialog popup, PopupDialog popup2) {
		return Add<PlayerShipGarage>(root.gameObject, g => {
			g.popup = popup;
			g.popup2 = popup2;
			MessageButton(root, "LeftButton", g, "checkLeftButton");
			MessageButton(root, "RightButton", g, "checkRightButton");
			// The garage keeps the Buy button's sprite rather than the button object.
			g.buy = MessageButton(root, "Buy", g, "checkBuy").GetComponent<UISprite>();
			g.locked = Sprite(root, "Locked");
			g.selected = MessageButton(root, "Select", g, "selectShip");
			var checkMark = Child<TweenAlpha>(root, "CheckMark", a => { a.enabled = false; a.from = 0; a.to = 1; });
			Add<UISprite>(checkMark.gameObject);
			// Clicking Select also plays the check mark's fade from 0 to 1; that tween is created
			// disabled, so nothing else starts it.
			g.check = Add<UIButtonTween>(g.selected, t => t.tweenTarget = checkMark.gameObject);
			// Each ship gets a TripleTween with positions 1000 units left and right, plus an info
			// panel whose Name label is the ship name in upper case.
			g.tweenGroups = ShipNames.Select(s => {
				var info = Child<UIPanelAlpha>(root, s + "Info");
				Label(info.transform, "Name", s.ToUpper());
				return new PlayerShipGarage.TweenGroup {
					shipName = s,
					tween = Child<TripleTween>(root, s, t => { t.left = new Vector3(-1000, 0, 0); t.right = new Vector3(1000, 0, 0); }),
					shipInfos = info,
				};
			}).ToArray();
			Transform upgrades = Go("Upgrades", root).transform;
			// Each upgrade is an item under "Upgrades", clickable through its sprite and collider,
			// with a price label and an Owned sprite.
			g.items = UpgradeNames.Select(u => {
				var item = Child<GarageItem>(upgrades, u);
				item.name = u;
				item.garage = g;
				item.sprite = Add<UISprite>(item.gameObject);
				Add<BoxCollider>(item.gameObject);
				item.price = Label(item.transform, "Price");
				item.owned = Sprite(item.transform, "Owned");
				// The radio root is "Upgrades", so selecting one upgrade unchecks the others.
				item.selected = Add<UICheckbox>(item.gameObject, c => { c.startsChecked = false; c.radioButtonRoot = upgrades; });
				return item;
			}).ToList();
		});
	}

	/// <summary>
	/// The cup list holds two alpha tweens: Panel's group-0 fade-in and this group-1 fade from 1 to
	/// 0 used to take the list out.
	/// </summary>
	static CareerGarage CareerCups(Transform root, CareerPanelGarage panel, PopupDialog popup) {
		Add<TweenAlpha>(root.gameObject, t => { t.enabled = false; t.tweenGroup = 1; t.from = 1; t.to = 0; t.duration = 0.3f; });
		return Add<CareerGarage>(root.gameObject, g => {
			g.popup = popup;
			foreach (CupModel cup in Cups()) {
				// The box is named "Cup" plus the cup name; the navigation later strips those
				// three letters to find the cup's back type.
				UICheckbox box = RadioBox(root, "Cup" + cup.name, g, "checkSelectedCup");
				Label(box.transform, "Name", cup.labelName);
				// Group 0 brings the career panel in, group 1 takes the cup list out; the script
				// plays them, so they do nothing on a click of their own.
				Add<UIButtonTween>(box.gameObject, t => { t.enabled = false; t.tweenGroup = 0; t.tweenTarget = panel.gameObject; t.ifDisabledOnPlay = UIButtonTween.EnableCondition.EnableThenPlay; });
				// Played forward, this group-1 tween fades the cup list to 0 and then disables it.
				Add<UIButtonTween>(box.gameObject, t => { t.enabled = false; t.tweenGroup = 1; t.tweenTarget = root.gameObject; t.disableWhenFinished = UIButtonTween.DisableCondition.DisableAfterForward; });
				// Each view keeps the cup's data name, its box, a Locked sprite and three stars.
				g.subviews.Add(new CareerGarage.CupView { dataCupName = cup.name, selectBox = box, locked = Sprite(box.transform, "Locked"), stars = Stars(box.transform) });
			}
		});
	}

	/// <summary>
	/// Standings and prizes are built first so the career panel can reference the standings
	/// component.
	/// </summary>
	static CareerPanelGarage CareerPanel(Transform root, PlayerShipGarage garage, PopupDialog popup, PopupDialog popup2) {
		Transform standings = Go("Standings", root).transform, prizes = Go("Prizes", root).transform;
		Add<StandingsCareer>(standings.gameObject, s => {
			s.title = Label(standings, "Title");
			// Five rows, each a Name label and a Points label, numbered from 1.
			s.labels = Enumerable.Range(1, 5).Select(i => Label(standings, "Name" + i)).ToArray();
			s.labelsPts = Enumerable.Range(1, 5).Select(i => Label(standings, "Points" + i)).ToArray();
		});
		Add<PrizeLabelCareer>(prizes.gameObject, p => {
			p.first = Label(prizes, "First"); p.second = Label(prizes, "Second"); p.third = Label(prizes, "Third");
			p.first1 = Label(prizes, "First1"); p.second1 = Label(prizes, "Second1"); p.third1 = Label(prizes, "Third1");
		});
		var panel = Add<CareerPanelGarage>(root.gameObject, c => {
			c.career = Label(root, "Percent");
			c.popup = popup;
			c.popup2 = popup2;
			c.garage = garage;
			c.standings = standings.GetComponent<StandingsCareer>();
			// The panel's own Back button, created by Panel, is handed over as a GameObject.
			c.backTween = root.Find("Back").gameObject;
			// One race entry per track; its image is the sprite "Race" plus the track's scene
			// name.
			c.races = Tracks.Select(t => new CareerPanelGarage.RaceCup { levelName = t.scene, image = Sprite(root, "Race" + t.scene) }).ToList();
		});
		MessageButton(root, "StartCareer", panel, "startCareerRace");
		return panel;
	}

	/// <summary>
	/// The rival panel is built before SingleGarage and deactivated, so only its opener shows it.
	/// </summary>
	static SingleGarage SinglePanel(Transform root) {
		Transform enemiesRoot = Go("EnemiesPanel", root).transform;
		var enemies = Add<EnemiesGarage>(enemiesRoot.gameObject, e => {
			e.back = Child<MyButtonNGUI>(enemiesRoot, "EnemiesBack");
			e.views = ShipNames.Select(s => {
				GameObject b = Button(enemiesRoot, "Enemy" + s);
				return new EnemiesGarage.ShipButton { shipName = s, shipButton = Add<MyButtonNGUI>(b) };
			}).ToList();
		});
		enemiesRoot.gameObject.SetActive(false);
		var single = Add<SingleGarage>(root.gameObject, g => {
			g.laps = Label(root, "Laps");
			foreach (Track t in Tracks) {
				UICheckbox box = RadioBox(root, "Single" + t.scene, g, "selectSubview");
				Label(box.transform, "Name", t.title);
				g.subviews.Add(new SingleGarage.SingleView { levelName = t.scene, selectBox = box, locked = Sprite(box.transform, "Locked"), stars = Stars(box.transform) });
			}
		});
		// The laps button calls changeLapNumber on SingleGarage; the Laps label is the one the
		// garage is given above.
		MessageButton(root, "LapsButton", single, "changeLapNumber");
		// One difficulty button shows at a time; a click moves to the next level and its button.
		string[] levels = { "VeryEasy", "Easy", "Medium", "Hard" };
		// Each button calls the setter of the next level, wrapping at the end. VeryEasy sends
		// setEasy, Medium sends setHard, and Hard sends setVeryEasy.
		GameObject[] diff = levels.Select((l, i) => MessageButton(root, l, single, "set" + levels[(i + 1) % 4])).ToArray();
		// Each difficulty button carries two alpha tweens: group 1 fades it out in 0.1 s, and
		// group 0 fades it in.
		for (int i = 0; i < 4; i++) {
			GameObject self = diff[i], next = diff[(i + 1) % 4];
			Add<TweenAlpha>(self, t => { t.enabled = false; t.tweenGroup = 1; t.from = 1; t.to = 0; t.duration = 0.1f; });
			Add<TweenAlpha>(self, t => { t.enabled = false; t.from = 0; t.to = 1; t.duration = 0.1f; });
			// A click plays the button's own group-1 fade-out and disables it when done.
			Add<UIButtonTween>(self, t => { t.tweenTarget = self; t.tweenGroup = 1; t.disableWhenFinished = UIButtonTween.DisableCondition.DisableAfterForward; });
			// The same click plays the next button's group-0 fade-in, enabling it first. For i =
			// 3, next wraps to VeryEasy.
			Add<UIButtonTween>(self, t => { t.tweenTarget = next; t.ifDisabledOnPlay = UIButtonTween.EnableCondition.EnableThenPlay; });
		}
		// The rival ships panel is off until its button turns it on and tells it.
		Opener(root, "EnemiesButton", enemies.gameObject, enemies, "show");
		MessageButton(root, "StartSingle", single, "startSingleRace");
		return single;
	}

	/// <summary>
	/// Like the single race panel but without stars: a radio box per track, "Time" plus its scene
	/// name, and three labels.
	/// </summary>
	static TimeGarage TimePanel(Transform root) {
		var time = Add<TimeGarage>(root.gameObject, g => {
			g.bestTimeLabel = Label(root, "BestTime");
			g.bestLapTimeLabel = Label(root, "BestLap");
			g.lapsLabel = Label(root, "TimeLaps");
			foreach (Track t in Tracks) {
				UICheckbox box = RadioBox(root, "Time" + t.scene, g, "selectSubview");
				Label(box.transform, "Name", t.title);
				g.subviews.Add(new TimeGarage.TimeView { levelName = t.scene, selectBox = box, locked = Sprite(box.transform, "Locked") });
			}
		});
		MessageButton(root, "StartTime", time, "startTimeTrial");
		return time;
	}

	/// <summary>
	/// Every checkbox and slider reports to the panel's own object, where SettingsGarage sits.
	/// </summary>
	static SettingsGarage SettingsPanel(Transform root) {
		var settings = Add<SettingsGarage>(root.gameObject);
		// The local helpers fix the parent and receiver, so each setting line names only its
		// widget and handler.
		UICheckbox Check(string name, string function) { return SettingCheck(root, root.gameObject, name, function); }
		UISlider Slider(string name, string function) { return SettingSlider(root, root.gameObject, name, function); }
		settings.vibrationsCheckbox = Check("Vibrations", "OnVibrationsChange");
		settings.musicCheckbox = Check("MusicOn", "OnMusicCheckChange");
		settings.soundCheckbox = Check("SoundOn", "OnSoundsCheckChange");
		settings.equalizerCheckbox = Check("Equalizer", "OnEqualizerCheckChange");
		settings.autoCorrectPositionCheckbox = Check("AutoCorrect", "OnAutoCorrectPositionCheckChange");
		settings.music = Slider("MusicVolume", "OnMusicSliderChange");
		settings.sound = Slider("SoundVolume", "OnSoundsSliderChange");
		// The sensitivity slider reports its changes but is kept in no field of SettingsGarage.
		Slider("Sensitivity", "OnControlSchemaSliderChange");
		// The quality list offers three levels and calls OnQualityLevelChange on the panel object
		// when one is picked.
		settings.qualityPopup = Child<UIPopupList>(root, "Quality", q => {
			q.items = new List<string> { "Low", "Medium", "High" };
			q.eventReceiver = root.gameObject;
			q.functionName = "OnQualityLevelChange";
		});
		MessageButton(root, "Keyboard", settings, "setKeyboard");
		MessageButton(root, "Gamepad", settings, "setGamepad");
		// The two hints are set to controller index 0 and 1, pairing with the Keyboard and Gamepad
		// buttons above.
		Child<ControllerHelper>(root, "KeyboardHint", h => h.controllerIndex = 0);
		Child<ControllerHelper>(root, "GamepadHint", h => h.controllerIndex = 1);
		return settings;
	}

	/// <summary>A settings checkbox that tells its receiver the new state.</summary>
	static UICheckbox SettingCheck(Transform parent, GameObject receiver, string name, string function) {
		GameObject go = Button(parent, name);
		// The checkbox shows a "Check" sprite created under its own button.
		return Add<UICheckbox>(go, c => { c.eventReceiver = receiver; c.functionName = function; c.checkSprite = Sprite(go.transform, "Check"); });
	}

	/// <summary>
	/// The slider is a plain child, not a Button, so it gets no collider or click sound here.
	/// </summary>
	static UISlider SettingSlider(Transform parent, GameObject receiver, string name, string function) {
		return Child<UISlider>(parent, name, s => { s.eventReceiver = receiver; s.functionName = function; });
	}

	/// <summary>The rows a settings navigation moves through, with a hover relay on each widget.</summary>
	static List<GamepadNavigationSubsectionSettings> SettingRows(Transform widgets, Transform nav, string prefix, string[][] rows) {
		return rows.Select((r, i) => {
			var sub = Add<GamepadNavigationSubsectionSettings>(Go(prefix + i, nav));
			// A name missing from the panel makes Find return null, and the lookup fails here.
			List<GameObject> buttons = r.Select(n => widgets.Find(n).gameObject).ToList();
			Set(sub, "buttons", buttons);
			foreach (GameObject b in buttons) Add<NavigationButtonHoverableSettings>(b);
			return sub;
		}).ToList();
	}

	/// <summary>
	/// The song list is clipped to 400 by 300 and can be dragged.
	/// </summary>
	static PlaylistGarage PlaylistPanel(Transform root) {
		var playlist = Add<PlaylistGarage>(root.gameObject);
		Transform list = Go("Songs", root).transform;
		Add<UIPanel>(list.gameObject, p => p.clipRange = new Vector4(0, 0, 400, 300));
		Add<MyPanelSizerNGUI>(list.gameObject, m => m.sizeElement = root);
		Add<UIDraggablePanel>(list.gameObject);
		// Starting at -1 adds a Random entry before the songs. With 3 songs this makes Random
		// (index -1), then Song1, Song2 and Song3 with indexes 0 to 2.
		for (int i = -1; i < Songs.Length; i++) {
			GameObject go = Button(list, i < 0 ? "Random" : "Song" + (i + 1));
			// A per-iteration copy, so the lambda sees its own index even if it runs after the
			// loop variable has moved on.
			int index = i;
			Add<MediaItem>(go, m => m.index = index);
			// All entries share the list as radio root, so only one can be checked.
			Add<UICheckbox>(go, c => { c.radioButtonRoot = list; c.startsChecked = false; c.checkSprite = Sprite(go.transform, "Check"); });
			Label(go.transform, "Title", i < 0 ? "RANDOM" : "Song " + (i + 1));
			var mark = Child<UISlicedSprite>(go.transform, "Playing");
			Add<PlaylistHelper>(mark.gameObject);
		}
		return playlist;
	}
}
