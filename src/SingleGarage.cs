/*
 * Runs the single-race menu. On start it sets menu mode to -1, initialises the single-race model,
 * picks four enemies, and marks each track view as locked or unlocked with its star rating.
 * Buttons then cycle the lap count, set one difficulty index in both models, and remember the
 * checked track for startSingleRace to load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SingleGarage : MonoBehaviour
{
	[Serializable]
	public class SingleView
	{
		public string levelName;
		public UICheckbox selectBox;
		public UISprite locked;
		public UISprite[] stars;
		
		/// <summary>
		/// Lights one star for a rating of 1 to 3, counting from the end of the array: 3 lights
		/// stars[0] and 1 lights stars[2]; 0 or any other value leaves all hidden.
		/// </summary>
		public void setStars(int index)
		{
			foreach(UISprite star in this.stars)
			{
				star.gameObject.SetActiveRecursively(false);
			}
			
			if(index == 3)
			{
				stars[0].gameObject.SetActiveRecursively(true);
			}
			else if(index == 2)
			{
				stars[1].gameObject.SetActiveRecursively(true);
			}
			else if(index == 1)
			{
				stars[2].gameObject.SetActiveRecursively(true);
			}
		}
	}
	
	public List<SingleView> subviews = new List<SingleView>();
	
	public UILabel laps;

	TrackModel currentRace;
	
	void Start()
	{
		checkSingleGame();
	}

	private void checkSingleGame()
	{
		MenuModel.Instance.MenuMode = -1;
		MenuModel.Instance.single.init();
		MenuModel.Instance.ships.selectEnemies(4);
		
		foreach(SingleView subview in subviews)
		{
			TrackModel race = MenuModel.Instance.races.getRaceByName(subview.levelName);
			if(race.Unlocked)
			{
				// The lock sprite is optional for each view.
				if(subview.locked != null)
					subview.locked.gameObject.SetActiveRecursively(false);
				subview.setStars(MenuModel.Instance.single.getRaceByName(subview.levelName).Stars);
			}
			else
			{
				if(subview.locked != null)
					subview.locked.gameObject.SetActiveRecursively(true);
				subview.setStars(0);
			}
		}
		
		laps.text = MenuModel.Instance.single.laps.ToString();
	}

	public void changeLapNumber()
	{
		// Cycles through 1 to 5: 5 laps becomes 1, and 2 becomes 3.
		MenuModel.Instance.single.laps = (MenuModel.Instance.single.laps % 5) + 1;
		
		laps.text = MenuModel.Instance.single.laps.ToString();
	}
	
	public void setVeryEasy()
	{
		Debug.Log("setVeryEasy()");
		MenuModel.Instance.single.diffIndex = 0;
		MenuModel.Instance.difficultModel.DifficultLevelIndex = 0;
		
	}
	
	public void setEasy()
	{
		Debug.Log("setEasy()");
		MenuModel.Instance.single.diffIndex = 1;
		MenuModel.Instance.difficultModel.DifficultLevelIndex = 1;
		
	}
	
	public void setMedium()
	{
		Debug.Log("setMedium()");
		MenuModel.Instance.single.diffIndex = 2;
		MenuModel.Instance.difficultModel.DifficultLevelIndex = 2;
		
	}
	
	public void setHard()
	{
		Debug.Log("setHard()");
		MenuModel.Instance.single.diffIndex = 3;
		MenuModel.Instance.difficultModel.DifficultLevelIndex = 3;
		
	}
	
	public void selectSubview()
	{
		foreach(SingleView subview in this.subviews)
		{
			// If several boxes are checked the last one wins; if none is checked, currentRace
			// keeps its earlier value.
			if(subview.selectBox.isChecked)
			{
				this.currentRace = MenuModel.Instance.races.getRaceByName(subview.levelName);
			}
		}
	}

	public void startSingleRace()
	{
		// Nothing loads until a track has been selected.
		if(currentRace != null)
		{
			MenuModel.Instance.single.loadLevel(currentRace.trackLoadName);
		}
	}
}
