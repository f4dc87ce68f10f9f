/*
 * Garage panel of ship toggles: on enable each button is grey when its ship is missing, unused or
 * the player's own and white otherwise, and in Update a click flips the ship's IsUsed flag unless
 * it is the player's ship.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EnemiesGarage : APanelGarage
{
	[Serializable]
	public class ShipButton
	{
		public string shipName;
		public MyButtonNGUI shipButton;
	}
	
	public List<ShipButton> views = new List<ShipButton>();
	
	private void OnEnable()
	{
		MenuModel.Instance.ships.init();
		MenuGarage.lastPanel = this;
		foreach(ShipButton view in views)
		{
			ShipModel ship = MenuModel.Instance.ships.getShipByName(view.shipName);	
			// A name that is not found is shown grey, as Update leaves it.
			if(ship == null || !ship.IsUsed || ship.shipName == MenuModel.Instance.profiles.player.ShipName)
			{
				view.shipButton.GetComponent<UISprite>().color = Color.gray;
				view.shipButton.GetComponent<UIButton>().defaultColor = Color.gray;
			}
			else
			{
				view.shipButton.GetComponent<UISprite>().color = Color.white;
				view.shipButton.GetComponent<UIButton>().defaultColor = Color.white;
			}
		}
	}
	
	private void Update()
	{
		backButtonCheck();
		
		foreach(ShipButton view in views)
		{
			if(view.shipButton.Clicked)
			{
				// The click flag is reset at once so one click toggles once.
				view.shipButton.Clicked = false;
				ShipModel ship = MenuModel.Instance.ships.getShipByName(view.shipName);
				if(ship != null && ship.shipName != MenuModel.Instance.profiles.player.ShipName)
				{
					// The colour follows the state before the flip: a used ship turns grey as it
					// becomes unused.
					if(ship.IsUsed)
						view.shipButton.GetComponent<UIButton>().defaultColor = Color.gray;
					else
						view.shipButton.GetComponent<UIButton>().defaultColor = Color.white;
					ship.IsUsed = !ship.IsUsed;
				}
				else
					view.shipButton.GetComponent<UIButton>().defaultColor = Color.gray;
			}	
		}
	}
	
	public override void backButtonCheck()
	{
		if(back && back.Clicked)
		{
			back.Clicked = false;
			hide();
		}
	}
}
