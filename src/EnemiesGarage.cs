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
	
	/// <summary>
	/// Re-reads ship state each time the panel opens; ships that are not used, and the player's own
	/// ship, are shown grey.
	/// </summary>
	private void OnEnable()
	{
		MenuModel.Instance.ships.init();
		MenuGarage.lastPanel = this;
		foreach(ShipButton v in views)
		{
			ShipModel s = MenuModel.Instance.ships.getShipByName(v.shipName);	
			// A name that is not found is shown grey, as Update leaves it.
			if(s == null || !s.IsUsed || s.shipName == MenuModel.Instance.profiles.player.ShipName)
			{
				v.shipButton.GetComponent<UISprite>().color = Color.gray;
				v.shipButton.GetComponent<UIButton>().defaultColor = Color.gray;
			}
			else
			{
				v.shipButton.GetComponent<UISprite>().color = Color.white;
				v.shipButton.GetComponent<UIButton>().defaultColor = Color.white;
			}
		}
	}
	
	private void Update()
	{
		backButtonCheck();
		
		foreach(ShipButton v in views)
		{
			// The flag is cleared first so a single click is handled only once.
			if(v.shipButton.Clicked)
			{
				v.shipButton.Clicked = false;
				ShipModel s = MenuModel.Instance.ships.getShipByName(v.shipName);
				// The player's own ship, or a name that is not found, cannot be toggled and stays
				// grey.
				if(s != null && s.shipName != MenuModel.Instance.profiles.player.ShipName)
				{
					// The colour is taken from the state before the toggle: a used ship turns grey
					// as it becomes unused.
					if(s.IsUsed)
						v.shipButton.GetComponent<UIButton>().defaultColor = Color.gray;
					else
						v.shipButton.GetComponent<UIButton>().defaultColor = Color.white;
					s.IsUsed = !s.IsUsed;
				}
				else
					v.shipButton.GetComponent<UIButton>().defaultColor = Color.gray;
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
