/*
 * Plays named appear and disappear animations on ship models, looked up by name in a serialized
 * list. On start it initialises the ships model and slides in, from the left, the model whose name
 * matches the player profile's ship. Each of the four methods plays the clip for the first entry
 * with the given name and does nothing when none matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerShipSelector : MonoBehaviour
{
	[Serializable]
	public class NameShipModel
	{
		public string name;
		public string leftAppearAnimName;
		public string leftDisappearAnimName;
		public string rightAppearAnimName;
		public string rightDisappearAnimName;
		
		public Transform model;
	}
	
	public List<NameShipModel> ships = new List<NameShipModel>();
	
	void Start()
	{
		MenuModel.Instance.ships.init();

		foreach(ShipModel model in MenuModel.Instance.ships.ships)
		{
			// Only the first matching ship is shown; if no ship matches the player's ship name, no
			// model appears.
			if(model.shipName == MenuModel.Instance.profiles.player.ShipName)
			{
				appearLeft( model.shipName );
				break;
			}
		}
	}
	
	public void appearLeft(string name)
	{
		foreach(NameShipModel model in ships)
		{
			if(model.name == name)
			{
				model.model.animation.Play(model.leftAppearAnimName);
				break;
			}
		}
	}
	
	public void disappearLeft(string name)
	{
		foreach(NameShipModel model in ships)
		{
			if(model.name == name)
			{
				model.model.animation.Play(model.leftDisappearAnimName);
				break;
			}
		}
	}
	
	public void appearRight(string name)
	{
		foreach(NameShipModel model in ships)
		{
			if(model.name == name)
			{
				model.model.animation.Play(model.rightAppearAnimName);
				break;
			}
		}
	}
	
	public void disappearRight(string name)
	{
		foreach(NameShipModel model in ships)
		{
			if(model.name == name)
			{
				model.model.animation.Play(model.rightDisappearAnimName);
				break;
			}
		}
	}
}
