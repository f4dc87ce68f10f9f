/*
 * Page component exposing its left and right arrows; ChangePage passes this page to the referenced
 * how-to-play navigation.
 */
using UnityEngine;

public class GamepadNavigationHowToPlayPage : MonoBehaviour 
{
	[SerializeField]
	private GamepadNavigation_HowToPlay gamepadNavigationReference;

	[SerializeField]
	private GameObject arrowLeft;
	public GameObject ArrowLeft
	{
		get { return arrowLeft; }
	}
	
	[SerializeField]
	private GameObject arrowRight;
	public GameObject ArrowRight
	{
		get { return arrowRight; }
	}
	
	public void ChangePage()
	{
		gamepadNavigationReference.ChangePage(this);
	}
}
