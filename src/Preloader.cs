/*
 * Loading scene that shows a picked splash texture, waits one frame, then loads the next scene:
 * the menu level when MenuModel flags a menu return, otherwise the track for the current menu
 * mode.
 */
using UnityEngine;
using System.Collections;
using Object = UnityEngine.Object;

public class Preloader : MonoBehaviour {

	public string sceneName;
	public GUITexture image;
	public string[] textures;

	private void Start() {
		useGUILayout = false;

		// Frees assets left unreferenced by the previous scene before the next one loads.
		Resources.UnloadUnusedAssets();
		StartCoroutine(loading());
	}
	
	private IEnumerator loading() {
		// The texture is chosen by whole seconds since startup modulo the array length; e.g. 7 s
		// with 3 textures picks index 1. An empty array throws.
		image.texture = Resources.Load(textures[((int)Time.realtimeSinceStartup)%textures.Length], typeof(Texture)) as Texture;

		yield return null;

		// Without a model the scene set in the inspector is loaded. The career, single and time modes pick
		// their track; any other mode is time trial.
		if(MenuModel.Instance) {
			if(MenuModel.Instance.LoadMenu)
			{
				// The flag is cleared first so the next pass through the preloader goes to a race
				// instead.
				MenuModel.Instance.LoadMenu = false;
				Application.LoadLevel(IntroMovie.levelLoad);
			}else {
				switch(MenuModel.Instance.MenuMode) {
				case MenuModel.CAREER_MODE:
					sceneName = MenuModel.Instance.career.getCurrentCup().currentRace().trackLevelName;
					break;
				case MenuModel.SINGLE_MODE:
					sceneName = MenuModel.Instance.single.CurrentRaceName;
					break;
				case MenuModel.TIME_MODE:
					sceneName = MenuModel.Instance.time.CurrentRaceName;
					break;
				default:
					sceneName = MenuModel.Instance.time.CurrentRaceName;
					break;
				}
				Application.LoadLevel(sceneName);
			}
		}else {
			Application.LoadLevel(sceneName);
		}
	}


	private void listAllGO() {
		foreach(GameObject go in Object.FindSceneObjectsOfType(typeof(GameObject))) {
			Debug.Log(" + "+go.name);
		}
	}
}
