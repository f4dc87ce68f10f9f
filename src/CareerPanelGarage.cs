/*
 * Career panel that, each time it is enabled, refreshes the career percentage and standings and
 * settles the current cup once all its races are run: it pays prize money by place, records stars,
 * unlocks ships and the next cup, then resets the cup. Otherwise it greys every race button except
 * the current track's. Unlock popups go through a coroutine that waits for any open popup, and
 * confirm acts only on the next-cup popup.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CareerPanelGarage : MonoBehaviour, IExecution
{
	[Serializable]
	public class RaceCup
	{
		public string levelName;
		public UISprite image;
	}
	
	public UILabel career;
	
	public PopupDialog popup;
	public PopupDialog popup2;
	public PopupDialog Popup
	{
		get {return popup;}
		set {popup = value;}
	}
	
	private CupModel nextCup;
	
	public List<RaceCup> races = new List<RaceCup>();
	
	private bool firstPopup = true;
	
	public StandingsCareer standings;
	
	public PlayerShipGarage garage;
	
	public GameObject backTween;
	
	private void Start()
	{
		garage.checkGarage();
	}
	
	private void OnEnable()
	{
		checkCup();
	}
	
	public void checkCup()
	{
		MenuModel.Instance.MenuMode = -1;
		// The percent is a fraction scaled by 100, so 0.456 shows as "45.6%".
		career.text = String.Format("{0:0.0}%", MenuModel.Instance.calculateCareerPercents()*100);
		standings.showTable();
		if(MenuModel.Instance.career.CareerStarted)
		{
			// A RaceIndex at or past the race count means every race of the cup has been run.
			if(MenuModel.Instance.career.getCurrentCup().RaceIndex >= MenuModel.Instance.career.getCurrentCup().races.Count)
			{
				MenuModel.Instance.career.getCurrentCup().Passed = true;
				List<ProfileModel> list = MenuModel.Instance.profiles.checkPlace();
				
				for(int i=0; i<list.Count; i++)
					Debug.Log(i+" "+list[i].profileName);
				int place = 0;
				// Index 0 is taken as first place; later indexes are read only if the player
				// wasn't found earlier, so a player below second needs at least three entries.
				if(list[0].profileName == MenuModel.Instance.profiles.player.profileName)
				{
					place = 1;
					CupModel cup = MenuModel.Instance.career.getCurrentCup();
					// moneyForPlace runs from third to first: first place takes index 2 and third
					// place index 0.
					MenuModel.Instance.career.Money += cup.moneyForPlace[2];
					AchievementsManager.Instance.UnlockAchievement(cup.achievementID);
				}
				else if(list[1].profileName == MenuModel.Instance.profiles.player.profileName)
				{
					place = 2;
					MenuModel.Instance.career.Money += MenuModel.Instance.career.getCurrentCup().moneyForPlace[1];
				}
				else if(list[2].profileName == MenuModel.Instance.profiles.player.profileName)
				{
					place = 3;
					MenuModel.Instance.career.Money += MenuModel.Instance.career.getCurrentCup().moneyForPlace[0];
				}
				if(place != 0)
				{
					// Fewer stars is better and 0 means none yet, so a cup held at 2 improves with
					// a first place; only an improvement can unlock ships.
					if(MenuModel.Instance.career.getCurrentCup().Stars == 0 || MenuModel.Instance.career.getCurrentCup().Stars > place)
					{
						MenuModel.Instance.career.getCurrentCup().Stars = place;
						if(MenuModel.Instance.career.getCurrentCup().unlockShips())
							showShipUnlockedPopup();
					}
				}
				if(MenuModel.Instance.career.unlockNextCup())
					showNextCupPopup();
				MenuModel.Instance.career.resetCurrentCup();
			}
			else
			{
				foreach(RaceCup raceCup in races)
				{
					if(MenuModel.Instance.career.getCurrentCup().currentRace().trackLevelName != raceCup.levelName)
						raceCup.image.color = Color.gray;
					else
						raceCup.image.color = Color.white;
				}
			}
		}
	}
	
	public void startCareerRace()
	{
		MenuModel.Instance.career.loadLevel();
	}
	
	IEnumerator showing(PopupDialog dialog, string text)
	{
		bool shown = false;
		while(!shown)
		{
			// Polls every 0.1 s until PopupDialog reports no open popup, so an unlock popup waits
			// behind one already open.
			if(!PopupDialog.isPopup)
			{
				if(dialog == popup)
					firstPopup = true;
				else
					firstPopup = false;
				shown = true;
				dialog.text.text = text;
				dialog.Executive = this;
				dialog.gameObject.SetActiveRecursively(true);
			}
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	public void showShipUnlockedPopup()
	{
		StartCoroutine(showing(popup2, "NEW SHIP UNLOCKED!"));
	}
	
	public void showNextCupPopup()
	{	
		// The next cup is taken while CupIndex still points at the finished one; confirm later
		// loads it by name.
		nextCup = MenuModel.Instance.career.cups[MenuModel.Instance.career.CupIndex+1];
		string text = "NEW EVENT UNLOCKED. WOULD YOU LIKE TO MOVE TO THIS EVENT NOW?";
		StartCoroutine(showing(popup, text));
	}
	
	public void confirm()
	{
		// firstPopup is true only while the next-cup dialog is the one shown, so confirming the
		// ship popup changes nothing.
		if(firstPopup)
		{
			MenuModel.Instance.career.loadCup(nextCup.name);
			MenuModel.Instance.MenuMode = MenuModel.CAREER_MODE;
			backTween.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void deny()
	{
	}
}
