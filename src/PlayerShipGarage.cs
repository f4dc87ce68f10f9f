/*
 * Drives the ship garage. The left and right buttons cycle the current ship index with
 * wrap-around, and tweenShips slides the ship models, shows the matching info panel, then
 * refreshes the status markers and upgrade buttons. Purchases go through popups: showing waits
 * until no popup is open, records in pendingPurchase what is on offer, and makes this object the
 * popup's executive so the yes button calls confirm. currentShip must be set before tweenShips,
 * shipStatus or checkShipsUpdates run, since all three read it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerShipGarage : MonoBehaviour, IExecution
{
	/// <summary>
	/// Links a ship name to the tween that moves its model and to its info panel; tweenShips and
	/// checkGarage match groups by shipName.
	/// </summary>
	[Serializable]
	public class TweenGroup
	{
		public string shipName;
		public TripleTween tween;
		public UIPanelAlpha shipInfos;
	}
	
	public PopupDialog popup;
	public PopupDialog popup2;
	
	public GameObject selected;
	public UIButtonTween check;
	
	/// <summary>
	/// Records whether the check tween was last played forward, so shipStatus reverses it only when
	/// it is showing.
	/// </summary>
	bool checkShown;
	
	public UISprite buy;
	public UISprite locked;
	
	public TweenGroup[] tweenGroups;
	public List<GarageItem> items;
	private ShipModel currentShip;
	private GarageItem currentUpgrade;
	
	/// <summary>
	/// Set by showing when a popup opens and read by confirm when yes is pressed.
	/// </summary>
	private int pendingPurchase;
	
	public PopupDialog Popup
	{
		get{return popup;}
		set{popup = value;}
	}
	
	public void tweenShips(string inName, string outName, bool fromRight)
	{
		// The same name in and out means no ship change, so nothing moves and status is not
		// refreshed.
		if(inName == outName)
		{
			return;
		}
		foreach(TweenGroup group in tweenGroups)
		{
			// Every info panel is hidden first, and only the incoming ship's panel is made visible
			// again.
			group.shipInfos.alpha = 0;
			if(group.shipName == inName)
			{
				// With fromRight the incoming ship enters from the right and the outgoing one
				// leaves to the left; otherwise the directions are mirrored.
				if(fromRight)
				{
					group.tween.tweenRightToCenter();
				}
				else
				{
					group.tween.tweenLeftToCenter();
				}
				group.shipInfos.alpha = 1;
			}
			
			if(group.shipName == outName)
			{
				if(fromRight)
				{
					group.tween.tweenCenterToLeft();
				}
				else
				{
					group.tween.tweenCenterToRight();
				}
			}
		}
		shipStatus();
		checkShipsUpdates();
	}

	public void checkLeftButton()
	{
		int newIndex = MenuModel.Instance.ships.ShipIndex;
		int currentIndex = newIndex;
		
		newIndex--;
		// Wraps to the last ship; e.g. with 4 ships, index 0 becomes 3.
		if(newIndex < 0)
		{
			newIndex = MenuModel.Instance.ships.ships.Count-1;
		}
		MenuModel.Instance.ships.ShipIndex = newIndex;
		
		currentShip = MenuModel.Instance.ships.getCurrentShip();
		// The ship at the old index leaves while the new current ship enters from the right.
		tweenShips(currentShip.shipName, MenuModel.Instance.ships.ships[currentIndex].shipName, true);
	}
	
	public void checkRightButton()
	{
		int newIndex = MenuModel.Instance.ships.ShipIndex;
		int currentIndex = newIndex;
		
		newIndex++;
		// Wraps to the first ship; e.g. with 4 ships, index 3 becomes 0.
		if(newIndex >= MenuModel.Instance.ships.ships.Count)
		{
			newIndex = 0;
		}
		MenuModel.Instance.ships.ShipIndex = newIndex;
		
		currentShip = MenuModel.Instance.ships.getCurrentShip();
		tweenShips(currentShip.shipName, MenuModel.Instance.ships.ships[currentIndex].shipName, false);
	}
	
	public void checkBuy()
	{
		showBuyShipPopup();
	}
	
	public void selectShip()
	{
		MenuModel.Instance.ships.selectShip();
		checkShown = true;
	}
	
	public void shipStatus()
	{
		if(!currentShip.Unlocked)
		{
			locked.gameObject.SetActiveRecursively(true);
			buy.gameObject.SetActiveRecursively(false);
			selected.SetActiveRecursively(false);
			// The check is reversed only if it was showing, so its tween is never played backwards
			// twice.
			if(checkShown)
			{
				check.Play(false);
				checkShown = false;
			}
		}
		else
		{
			locked.gameObject.SetActiveRecursively(false);
			if(!currentShip.Bought)
			{
				buy.gameObject.SetActiveRecursively(true);
				selected.SetActiveRecursively(false);
				if(checkShown)
				{
					check.Play(false);
					checkShown = false;
				}
			}
			else
			{
				buy.gameObject.SetActiveRecursively(false);
				selected.SetActiveRecursively(true);
				// For the selected ship the check plays forward whether or not it was already
				// showing.
				if(currentShip == MenuModel.Instance.ships.getSelectedShip())
				{
					if(!checkShown)
					{
						check.Play(true);
						checkShown = true;
					}
					else
					{
						check.Play(true);
						checkShown = true;
					}
				}
				else
				{
					if(checkShown)
					{
						check.Play(false);
						checkShown = false;
					}
				}
			}
		}
	}
	
	public void showSelected()
	{
		// Set first because tweenShips calls shipStatus and checkShipsUpdates, which read
		// currentShip.
		currentShip = MenuModel.Instance.ships.getSelectedShip();
		
		tweenShips(MenuModel.Instance.ships.getSelectedShip().shipName, "Blitz", false);
		MenuModel.Instance.ships.makeSelectedCurrentShip();
	}
	
	public void checkGarage()
	{
		// When the browsed ship differs from the selected one, the view tweens back to the
		// selected ship; otherwise only the markers and the info panel are refreshed in place.
		if(MenuModel.Instance.ships.getSelectedShip() != MenuModel.Instance.ships.getCurrentShip())
		{
			// The browsed ship is kept before makeSelectedCurrentShip changes the current ship, so
			// it can be tweened out.
			ShipModel toTween = MenuModel.Instance.ships.getCurrentShip();
			MenuModel.Instance.ships.makeSelectedCurrentShip();
			currentShip = MenuModel.Instance.ships.getCurrentShip();
			tweenShips(currentShip.shipName, toTween.shipName, false);
		}
		else
		{
			currentShip = MenuModel.Instance.ships.getCurrentShip();
			shipStatus();
			foreach(TweenGroup group in tweenGroups)
			{
				group.shipInfos.alpha = 0;
				if(group.shipName == currentShip.shipName)
				{
					group.shipInfos.alpha = 1;
				}
			}
		}

		checkShipsUpdates();
	}
	
	public void checkShipsUpdates()
	{
		foreach(GarageItem item in items)
		{
			// A locked ship shows every upgrade as locked, whatever was bought.
			if(currentShip.Unlocked)
			{
				// Needs a matching upgrade for every item name, or upgrade.Bought throws.
				ShipModel.Upgrade upgrade = currentShip.getUpgradeByName(item.name);
				if(upgrade.Bought)
				{
					item.bought();
				}
				else
				{
					item.readyToBuy(upgrade.price);
				}
			}
			else
			{
				item.locked();
			}
		}
		
		// After the buttons change, the focused gamepad subsection re-runs its hover so its
		// highlight matches the new state.
		GamepadNavigation_Garage garageNav = gameObject.GetComponentInChildren<GamepadNavigation_Garage>();
		if(garageNav != null && garageNav.FocusedSubsection != null)
		{
			garageNav.FocusedSubsection.OnFocusedButtonHover(true, false);
		}
	}
	
	public void buyUpgrade(GarageItem item)
	{
		// An upgrade can be bought only for an owned ship and only once; other activations open no
		// popup.
		if((currentShip.Bought)&&(!currentShip.getUpgradeByName(item.name).Bought))
		{
			currentUpgrade = item;
			showBuyUpgradePopup();
		}
	}
	
	/// <summary>
	/// Polls every 0.1 s until no popup is open, then shows this one; pendingPurchase tells confirm which
	/// purchase is pending.
	/// </summary>
	IEnumerator showing(PopupDialog dialog, string text)
	{
		bool shown = false; 
		while(!shown)
		{
			if(!PopupDialog.isPopup)
			{
				if(dialog == popup)
				{
					// The pending action is chosen by comparing the exact ship-buy text, so that
					// string must match showBuyShipPopup.
					if(text == "ARE YOU SURE YOU WANT TO BUY THIS SHIP?")
					{
						pendingPurchase = 1;
					}
					else
					{
						pendingPurchase = 0;
					}
				}
				else
				{
					// A pending purchase of -1 marks an information popup whose confirm does nothing.
					pendingPurchase = -1;
				}
				shown = true;
				dialog.text.text = text;
				// Making this the executive routes the dialog's yes and no buttons to confirm and
				// deny.
				dialog.Executive = this;
				// Enabling the dialog runs its OnEnable, which sets PopupDialog.isPopup, so other
				// waiting coroutines keep polling until it closes.
				dialog.gameObject.SetActiveRecursively(true);
				GamepadNavigationManager.Instance.IsPopupActive = true;
			}
			yield return new WaitForSeconds(0.1f); 
		}
	}
	
	public void showBuyShipPopup()
	{
		string text = "ARE YOU SURE YOU WANT TO BUY THIS SHIP?";
		StartCoroutine(showing(popup, text));
	}
	
	public void showShipAcquiredPopup()
	{
		string text = "NEW SHIP ACQUIRED";

		// The coroutine only queues the message; selectShip and shipStatus run at once, so the
		// bought ship is selected and marked before the popup appears.
		StartCoroutine(showing(popup2, text));
		
		selectShip();
		shipStatus();
	}
	
	public void showNoFundsPopup()
	{
		string text = "YOU DON'T HAVE ENOUGH FUNDS.";
		
		StartCoroutine(showing(popup2, text));
	}
	
	public void showBuyUpgradePopup()
	{
		// The price comes from the button's label text; e.g. an item named Shield with label 250
		// reads "DO YOU WANT TO BUY THE Shield FOR $250".
		string text = "DO YOU WANT TO BUY THE " + currentUpgrade.name + " FOR $" + currentUpgrade.price.text;
		StartCoroutine(showing(popup, text));
	}
	
	public void confirm()
	{
		// A pending purchase of 0 buys currentUpgrade, 1 buys the current ship; a false result means too little
		// money.
		if(pendingPurchase == 0)
		{
			// A successful buy updates only this button; the other buttons keep their state.
			bool bought = currentShip.buyUpgradeByName(currentUpgrade.name);
			if(bought)
				currentUpgrade.bought();
			else
				showNoFundsPopup();
		}
		else if(pendingPurchase == 1)
		{
			if(MenuModel.Instance.ships.buyShip())
			{
				showShipAcquiredPopup();
			}
			else
			{
				showNoFundsPopup();
			}
		}
		else
		{
			
		}
	}
	
	/// <summary>
	/// Declining needs no action, because PopupDialog hides itself after calling deny.
	/// </summary>
	public void deny()
	{
		
	}
}
