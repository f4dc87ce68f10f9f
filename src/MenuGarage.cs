/*
 * Frees unused assets and collects garbage on wake, then registers itself as
 * APanelGarage.mainController on start.
 */
using UnityEngine;

public class MenuGarage : MonoBehaviour
{
	public static APanelGarage lastPanel;
	
	private void Awake()
	{
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	// Use this for initialization
	void Start ()
	{
		APanelGarage.mainController = this;
	}
}
