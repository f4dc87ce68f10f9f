/*
 * Checks the main menu's side features: the first-launch prompt, the outside links and quit, the
 * timed like and rate prompts, the achievements popup with its completion percentage, and the news
 * indicator. Serve starts an HttpListener on a free port and answers every request with fixed text
 * and a fixed status from a background thread. NewsIndicator points the menu's NewsChecker at that
 * server and waits in real time for the download. AchievementTests buys a ship and checks that
 * achievements reach the store behind GogGalaxyManager only after its stats arrive.
 */
using System;
using System.Net;
using System.Text;
using System.Threading;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

public class MainMenuTests
{
	[Fact]
	public void LinksQuitAndTheFirstLaunchPrompt() {
		GameRun.Reset();
		GameRun.Start();
		GameRun.Until(() => Application.loadedLevelName == Scenes.Menu);
		GameRun.Step(2);
		// With no prefs set this counts as a first launch, so the how-to-play prompt comes up.
		Assert.Equal("WOULD YOU LIKE TO SEE HOW TO PLAY?", GameRun.Text("Text"));
		GameRun.Tap("Yes");
		Assert.True(GameRun.Active("HowToPlayPanel"));
		Assert.Equal(1, PlayerPrefs.GetInt("HowToPlayPush"));

		GameRun.Tap("FacebookButton");
		GameRun.Tap("MoreGamesButton");
		// Each link tap records one opened URL, so two taps give two.
		Assert.Equal(2, Application.OpenedURLs.Count);
		// The menu music plays the clip of the playlist's current item.
		Assert.Contains(MenuModel.Instance.playlist.getCurrentItem().resourceName, MusicManager.Instance.getMusicSource().clip.name);
		GameRun.Tap("QuitButton");
		Assert.True(Engine.QuitRequested);
		// Quitting switches every object off, and the prompt timers are saved.
		Engine.Quit();
		Assert.True(PlayerPrefs.GetFloat("FacebookPushT") >= 2);
		Assert.True(PlayerPrefs.GetFloat("RateMePushT") >= 2);
	}

	[Fact]
	public void TheLikeBonusIsPaidOnce() {
		GameRun.Reset();
		PlayerPrefs.SetInt("HowToPlayPush", 1);
		// A like-prompt timer preset near its end brings that prompt up within the 5 s wait.
		PlayerPrefs.SetFloat("FacebookPushT", 58);
		GameRun.ToMenu();
		GameRun.Until(() => GameRun.Active("Popup"), 5);
		Assert.Equal("LIKE US ON FACEBOOK AND GET $1,000?", GameRun.Text("Text"));
		GameRun.Tap("Yes");
		// Yes pays the bonus into an empty purse: $1,000.
		Assert.Equal("$1,000", GameRun.Text("MoneyLabel"));

		// A second like call pays nothing more, and the prompt does not come back over the next 70
		// s.
		MenuModel.Instance.likeWeldedexOnFacebook();
		Assert.Equal("$1,000", GameRun.Text("MoneyLabel"));
		GameRun.Seconds(70);
		Assert.False(GameRun.Active("Popup"));
	}

	[Fact]
	public void TheRatePromptOnceConfirmedStaysAwayAfterARestart() {
		GameRun.Reset();
		PlayerPrefs.SetInt("HowToPlayPush", 1);
		// The like prompt counts as done, so the rate prompt comes next once its timer, preset to
		// 895, runs out.
		PlayerPrefs.SetInt("FacebookPush", 1);
		PlayerPrefs.SetFloat("RateMePushT", 895);
		GameRun.ToMenu();
		GameRun.Until(() => GameRun.Active("Popup"), 5);
		Assert.Equal("DO YOU LIKE THE GAME? PLEASE RATE IT!", GameRun.Text("Text"));
		GameRun.Tap("Yes");
		// Quitting saves the prompt state; ToMenu without a Reset restarts with the same in-memory
		// prefs.
		Engine.Quit();

		// The next start keeps the saved progress.
		GameRun.ToMenu();
		// After five seconds there is still no popup, so a confirmed rate prompt stays away.
		GameRun.Seconds(5);
		Assert.False(GameRun.Active("Popup"));
	}

	[Fact]
	public void AchievementsPopupAndCompletionPercent() {
		GameRun.Reset();
		GameRun.ToMenu();
		GameRun.Tap("AchievementsButton");
		Assert.Equal("ACHIEVEMENTS UNLOCKED", GameRun.Text("Text"));
		// Cyclone bought (3) and Silesia unlocked (1) of 5 ships x 3, 30 upgrades, 3 tracks and
		// 2 cups x 10: 4 / 68.
		Assert.Equal("5.9%", MenuModel.Instance.getFormattedCareerPercents());
	}

	static HttpListener Serve(string text, int status, out string url) {
		// Tries ports from 18080 upward and rethrows the bind error past 18200; the url ends in
		// /new.txt, but every path gets the same answer.
		var listener = new HttpListener();
		for (int port = 18080; ; port++) {
			try {
				listener = new HttpListener();
				listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
				listener.Start();
				url = "http://127.0.0.1:" + port + "/new.txt";
				break;
			} catch (HttpListenerException) { if (port > 18200) throw; }
		}
		// A local copy for the thread's lambda to capture.
		var l = listener;
		// A background thread, so it never keeps the test process alive.
		new Thread(() => {
			try {
				// Serves requests one at a time until the listener stops; GetContext then throws,
				// and the catch ends the thread quietly.
				while (l.IsListening) {
					var ctx = l.GetContext();
					byte[] body = Encoding.UTF8.GetBytes(text);
					ctx.Response.StatusCode = status;
					ctx.Response.OutputStream.Write(body, 0, body.Length);
					ctx.Response.Close();
				}
			} catch (Exception) { }
		}) { IsBackground = true }.Start();
		return listener;
	}

	/// <summary>Starts the menu with the news file served locally and waits for its download.</summary>
	static TweenAlpha NewsIndicator(string saved, string served, int status) {
		GameRun.Reset();
		PlayerPrefs.SetInt("HowToPlayPush", 1);
		// null leaves JUJUNEWS unset, as on a first run.
		if (saved != null) PlayerPrefs.SetString("JUJUNEWS", saved);
		string url;
		// The using stops the server once the download is over, which also ends its thread.
		using (HttpListener server = Serve(served, status, out url)) {
			GameRun.Start();
			GameRun.Until(() => Application.loadedLevelName == Scenes.Menu);
			NewsChecker news = Object.FindObjectOfType<NewsChecker>();
			// The URL is repointed after the menu scene loads and before the next frame, so the
			// checker fetches the local file.
			news.newsFileURL = url;
			GameRun.Step();
			// WWW completes on the HttpClient task rather than by frames, so the wait runs in real
			// time: frames are stepped until the checker has no coroutines left, for up to 10 s.
			SpinWait.SpinUntil(() => { GameRun.Step(); return !Engine.HasCoroutines(news); }, TimeSpan.FromSeconds(10));
		}
		return GameRun.Find<TweenAlpha>("NewsIndicator");
	}

	[Fact]
	public void NewsIndicatorLightsOnNewTextUntilOpened() {
		TweenAlpha indicator = NewsIndicator("old news", "new news", 200);
		// Text that differs from the saved text lights the indicator, which stays on until the
		// news is opened; opening it saves the new text.
		Assert.True(indicator.enabled);
		GameRun.Seconds(3);
		Assert.True(indicator.enabled);
		GameRun.Tap("NewsButton");
		Assert.False(indicator.enabled);
		Assert.Equal("new news", PlayerPrefs.GetString("JUJUNEWS"));
	}

	[Fact]
	public void NewsIndicatorStaysOffOnSavedTextOrFailure() {
		// The same text, or a 404 with nothing saved, leaves the indicator off.
		Assert.False(NewsIndicator("same", "same", 200).enabled);
		Assert.False(NewsIndicator(null, "missing", 404).enabled);
	}
}

public class AchievementTests
{
	[Fact]
	public void BuyingEdgeUnlocksItsAchievementOnceStatsArrive() {
		GameRun.Reset();
		PlayerPrefs.SetInt("HowToPlayPush", 1);
		// Edge is unlocked and 100000 is in the purse, so the ship can be bought.
		PlayerPrefs.SetInt("EdgeUNLOCKED", 1);
		PlayerPrefs.SetInt("CAREERMONEY", 100000);
		GameRun.ToMenu();
		GameRun.Tap("SingleButton");
		GameRun.Tap("SingleGarageButton");
		// Two right clicks from the starting ship reach Edge.
		GameRun.Tap("RightButton");
		GameRun.Tap("RightButton");
		GameRun.Tap("Buy");
		var achievements = GogGalaxyManager.Instance.Achievements;
		Assert.Empty(achievements.Unlocked);
		// OnClick is called directly, so no frame runs before the first check.
		GameRun.Find<MyButtonNGUI>("Yes").OnClick();
		GameRun.Step();
		// One frame later there is still nothing; after three more the achievement is unlocked and
		// stored.
		Assert.Empty(achievements.Unlocked);
		GameRun.Step(3);
		Assert.Contains("ACHI_EDGE_PLAYER", achievements.Unlocked);
		Assert.Contains("ACHI_EDGE_PLAYER", achievements.Stored);

		// Once stats are in, an unlock is set at once, and only once.
		AchievementsManager.Instance.UnlockAchievement(AchievementsManager.AchievementID.ACHI_TUNING_MASTER);
		GameRun.Step(2);
		int stores = achievements.StoreCount;
		// A repeated unlock does not store again, so the store count stays the same.
		AchievementsManager.Instance.UnlockAchievement(AchievementsManager.AchievementID.ACHI_TUNING_MASTER);
		GameRun.Step(2);
		Assert.Equal(stores, achievements.StoreCount);
		Assert.Contains("ACHI_TUNING_MASTER", achievements.Stored);
	}
}
