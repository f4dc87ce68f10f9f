/*
 * Instantiates the QuickMenu prefab from Resources whose listed resolution equals the screen size
 * exactly, parents it under this object and exposes it through getCurrentMenu.
 */
using System;
using UnityEngine;

public class QuickMenuResolution : MonoBehaviour {

    //back menu stuff
    [Serializable]
    //to store a pair of resolution and menu name
    public class ResolutionQuickMenu {
        public Vector2 resolution;
        public string menuName;
    }
	
    public ResolutionQuickMenu[] menuses;

    private QuickMenu currentMenu;

    private void Awake () {

        bool found = false;
        foreach (ResolutionQuickMenu menu in menuses) {

            if (Screen.width == menu.resolution.x) {
                if (Screen.height == menu.resolution.y) {

                    currentMenu = (QuickMenu) Instantiate(Resources.Load(menu.menuName, typeof(QuickMenu)));
                    if (currentMenu) {
                            currentMenu.transform.parent = transform;
                            found = true;
                    }
                }
            }
        }

        // With no exact match, or when loading failed, the first entry's prefab is used, so
        // menuses needs at least one entry.
        if (!found) {
            currentMenu = (QuickMenu) Instantiate(Resources.Load(menuses[0].menuName, typeof(QuickMenu)));
            if (currentMenu) currentMenu.transform.parent = transform;
        }
    }

    public QuickMenu getCurrentMenu() {
        return currentMenu;
    }
}
