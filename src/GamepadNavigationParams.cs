/*
 * Per-object options read when gamepad navigation clicks a checkbox: an optional child object and
 * a garage back type, both set in the inspector and read-only in code.
 */
using UnityEngine;

public class GamepadNavigationParams : MonoBehaviour
{
	public enum GarageBackButton { NONE, CAREER_RACE, SINGLE_RACE, TIME_TRIAL, VIPO, VELO, WORLD, IGNI, SLOPE, COVOX, JUJU }
	
	[SerializeField]
	private GameObject childReferenceObject;
	public GameObject ChildReferenceObject
	{
		get { return childReferenceObject; }
	}
	
	[SerializeField]
	private GarageBackButton garageBackType;
	public GarageBackButton GarageBackType
	{
		get { return garageBackType; }
	}
}
