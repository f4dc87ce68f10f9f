/*
 * Tints the optional sprite green while hovered and back to the passed colour when not.
 */
using UnityEngine;

public class GamepadNavigationHoverable : NavigationButtonHoverable 
{
	[SerializeField]
	private UISprite sprite;
	
	public void OnHoverHoverable(bool state, Color color)
	{
		if (sprite != null)
		{
			sprite.color = state ? Color.green : color;		
		}
	}
}
