/*
 * Persistent singleton that owns every game data model and the shared completion list. The first
 * instance to wake initializes the playlist, settings, ship, profile, track, career, single-race
 * and time-race models and survives scene loads; later copies destroy themselves. Tracks, ships
 * and upgrades add themselves to the percents list during that initialization, and
 * calculateCareerPercents sums it. Scene objects hand it a popup and a tweener, which it uses for
 * the achievements popup and a timed fade.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class MenuModel : MonoBehaviour, IExecution
{
	public const int CAREER_MODE = 0;
	public const int SINGLE_MODE = 1;
	public const int TIME_MODE = 2;
	private static MenuModel _instance;
	private PopupDialog popupAchievements;
	private UITweener gcTween;
	public float tweenTime = 5.0f;
	public int facebookMoney = 1000;
	public PropertiesModel properties;
	public DifficultModel difficultModel;
	public PlaylistModel playlist;
	public ShipsModel ships;
	public ProfilesModel profiles;
	public RacesModel races;
	public CareerModel career;
	public SingleRaceModel single;
	public TimeRaceModel time;
	protected List<IGamePercent> percents = new List<IGamePercent>();
	protected int menuMode = -1;
	protected bool loadMenu = false;
	
	private void Awake() {
		useGUILayout = false;
		// _instance is set before the init calls because track and ship init register through
		// MenuModel.Instance, which would still be null if the order were swapped.
		if(_instance == null) {
			_instance = this;
			playlist.init();
			properties.init();
			ships.init();
			profiles.init();
			races.init();
			career.init();
			single.init();
			time.init();
			DontDestroyOnLoad(this);
		} else {
			Destroy(gameObject);
		}
	}
	
	public static MenuModel Instance
	{
		get {
			return _instance;
		}
	}
	
	public int MenuMode {
		get {
			return menuMode;
		}
		set {
			menuMode = value;
		}
	}


	public void resetGCTween() {
		if(gcTween) {
			gcTween.enabled = false;
			gcTween.Reset();
			Color color = gcTween.GetComponent<UISprite>().color;
			color.a = 1;
			gcTween.GetComponent<UISprite>().color = color;
		}
	}

	/// <summary>
	/// Restarts the tween and schedules resetGCTween after tweenTime seconds; repeated calls start
	/// extra timers, and the first to expire resets the tween.
	/// </summary>
	public void startGCTween() {
		if(gcTween) {
			gcTween.enabled = true;
			gcTween.Reset();
			StartCoroutine(checkingTween());
		}
	}

	private IEnumerator checkingTween() {
		yield return new WaitForSeconds(tweenTime);
		resetGCTween();
	}

	public List<IGamePercent> Percents {
		get {
			return percents;
		}
		set {
			percents = value;
		}
	}

	/// <summary>
	/// Weighted completion ratio in 0..1: items flagged IgnoreObject are skipped, every other item
	/// adds MaxWeight to the denominator and, when PercentAdd is true, Weight to the numerator.
	/// Example: one unlocked and one locked track (weight 1 each) plus one bought ship (weight 3)
	/// give 4/5 = 0.8, shown as "80.0%". With nothing counted, 0f/0f yields NaN.
	/// </summary>
	public float calculateCareerPercents() {
		int total = 0;
		int max = 0;
		foreach(IGamePercent item in percents) {
			if(!item.IgnoreObject) {
				if (item.PercentAdd) {
					total += item.Weight;
				}
				max += item.MaxWeight;
			}
		}
		return (float)total / max;
	}
	
	public string getFormattedCareerPercents()
	{
		float percentValue = calculateCareerPercents();
		return string.Format("{0:0.0}%", percentValue*100);
	}

	public void likeWeldedexOnFacebook() {
		// PlayerPrefs reads a missing key as 0, so the money bonus is paid only once; the page is
		// opened on every call.
		bool shown = PlayerPrefs.GetInt("FacebookPush") == 1;
		if(!shown) {
			career.Money += facebookMoney;
			PlayerPrefs.SetInt("FacebookPush", 1);
		}
		Application.OpenURL("http://social.example/pages/studio-page");
	}

	public void getSISFromAppStore() {
		bool shown = PlayerPrefs.GetInt("SISFREE") == 1;
		if(!shown) {
			PlayerPrefs.SetInt("SISFREE", 1);
		}
		Application.OpenURL("http://store.example/app/sis");
	}

	private IEnumerator checking() {
		bool shown = false;
		// Polls every 0.1 s until no other popup is open, then shows the achievements popup once
		// and ends.
		while (!shown) {
			if(!PopupDialog.isPopup) {
				shown = true;
				showPopup();
			}
			yield return new WaitForSeconds(0.1f);
		}
	}

	public void achievementPopupShow() {
		StartCoroutine(checking());
	}


	public void showPopup() {
		if(!PopupDialog.isPopup && popupAchievements) {
			popupAchievements.Executive = this;
			popupAchievements.text.text = "ACHIEVEMENTS UNLOCKED";
			popupAchievements.gameObject.SetActiveRecursively(true);
		}
	}
	
	public void confirm() {

	}
	
	public void deny() {

	}
	
	public PopupDialog Popup {
		get {
			return popupAchievements;
		}
		set {
			popupAchievements = value;
		}
	}
	
	public UITweener GcTween {
		get {
			return gcTween;
		}
		set {
			gcTween = value;
		}
	}
	
	public bool LoadMenu {
		get {
			return loadMenu;
		}
		set {
			loadMenu = value;
		}
	}
}
