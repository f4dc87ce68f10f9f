/*
 * Represents one upgrade button in the garage. Activating it passes the button to the garage's
 * buyUpgrade, and the garage calls back bought, readyToBuy or locked to set the owned mark, the
 * price label and the sprite tint.
 */
using UnityEngine;

public class GarageItem : MonoBehaviour
{	
	public PlayerShipGarage garage;
	public string name;
	public UISprite sprite;
	public UILabel price;
	public UISprite owned;
	public UICheckbox selected;
	
	public void OnActivate(bool isActive)
	{
		// Only activation counts; deactivation events are ignored.
		if(isActive)
		{
			garage.buyUpgrade(this);
		}
	}
	
	public void bought()
	{
		owned.gameObject.SetActiveRecursively(true);
		price.gameObject.SetActiveRecursively(false);
		sprite.color = Color.gray;
	}
	
	public void readyToBuy(int cost)
	{
		owned.gameObject.SetActiveRecursively(false);
		price.text = cost.ToString();
		price.gameObject.SetActiveRecursively(true);
		sprite.color = Color.white;
	}
	
	public void locked()
	{
		owned.gameObject.SetActiveRecursively(false);
		price.gameObject.SetActiveRecursively(false);
		sprite.color = Color.gray;
	}
}
