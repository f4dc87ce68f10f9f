/*
 * Awake builds the in-race UI once. It instantiates the hud prefab as the current IHUD and loads
 * the quick menu prefab from Resources by detail level, then hands both out through getters.
 * createStatsMenu instantiates a named prefab on demand and shows it if it has an IMenu component.
 * Each Awake overwrites the static _instance.
 */
using UnityEngine;

public class ResolutionManager : MonoBehaviour {
	
	public static ResolutionManager _instance = null;
    public HUDeX hud;
	private QuickMenu quickMenu;
	private IHUD currentHUD;
	private IMenu statsMenu;
    private CameraAnimation cameraAnimation;
    public GameObject watermarksCamera;

    public string quickMenuLowPrefabName = "Menu_NGUI/_Small_Menuses/_Small_GameSettings";
    public string quickMenuHighPrefabName = "Menu_NGUI/_High_Menuses/_High_GameSettings";
    private void Awake(){
		_instance = this;

            currentHUD = (HUDeX)GameObject.Instantiate(hud);
			
			// Only High loads the high prefab; every other level gets the low one.
			if (QualityManager.Instance.details == QualityManager.Details.High) {
				quickMenu = (QuickMenu)GameObject.Instantiate(Resources.Load(quickMenuHighPrefabName, typeof(QuickMenu)));
			} else {

                quickMenu = (QuickMenu)GameObject.Instantiate(Resources.Load(quickMenuLowPrefabName, typeof(QuickMenu)));
			}

	}

	public IHUD getCurrentHUD() {
		return currentHUD;
	}

	public QuickMenu getQuickMenu() {
		return quickMenu;
	}
	
	public void createStatsMenu(string prefabName) {
		// The prefab is loaded as a GameObject; show is skipped when it holds no IMenu.
		GameObject menu = (GameObject)GameObject.Instantiate( Resources.Load(prefabName, typeof(GameObject)) );
		statsMenu = menu.GetComponent(typeof(IMenu)) as IMenu;
        if (statsMenu != null)
        {
            statsMenu.show();
        }
	}

    public CameraAnimation getCameraAnimation()
    {
        return cameraAnimation;
    }

}
