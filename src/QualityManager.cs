/*
 * Picks a detail level at Awake, loads the prefabs for it from Resources, then hands the level to
 * ShadersManager and TextureManager when they exist. Auto is resolved by platform first: desktop
 * players and the Windows editor become High, Android becomes Low, and other platforms keep Auto,
 * which matches no branch and loads nothing. High loads both prefab lists, Medium and Low only the
 * low list, and High and Low also switch the camera bloom on or off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QualityManager : MonoBehaviour {

	void Awake ()
	{
		useGUILayout = false;
		_instance = this;
		changeDetails();
		
		Debug.Log(details);
	}

	public enum Details
	{
		Low=0,
		Medium=1,
		High=2,
		Auto=-1
	};

	private static QualityManager _instance;
	private List<GameObject> sceneDynamicObjects=new List<GameObject>();
	public QualityManager.Details details=QualityManager.Details.High;
	public string[] highQlPrefabNames;
	public string[] lowQlPrefabNames;
	public static Shader  shaderLow;
	public static Shader  shaderHigh;
	
	public MobileBloom cameraBloom;

	private void changeDetails()
	{
		if(details.Equals(Details.Auto))
			detectPlatform();
		// The two coroutines run side by side and share the loading flag, so their prefabs still
		// load one after another.
		if (details == Details.High) {
			StartCoroutine(loadObjects(lowQlPrefabNames));
			StartCoroutine(loadObjects(highQlPrefabNames));


			if (cameraBloom != null)
				cameraBloom.enabled = true;

		} else if (details == Details.Medium) {
			StartCoroutine(loadObjects(lowQlPrefabNames));
		}
		else if (details == Details.Low) {
			StartCoroutine(loadObjects(lowQlPrefabNames));


			if (cameraBloom != null)
				cameraBloom.enabled = false;
		}
		
		
		
		if(ShadersManager.Instance){
			ShadersManager.Instance.details=details;
		}
		
		if(TextureManager.Instance){
			TextureManager.Instance.details=details;
		}
	}
	
	private void detectPlatform()
	{
		Debug.Log("========================== "+Application.platform+" ==========================");
		
		if(Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
			details = Details.High;
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
		}
		else if(Application.platform == RuntimePlatform.Android)
			detectAndroidVersion();
	}
	
	private IEnumerator loadObjects(string[] objects){
		foreach(string obj in objects){
			while(loading) yield return null;
			StartCoroutine(instanceCoroutine(obj));
		}
	}
	
	private bool loading=false;
	private IEnumerator instanceCoroutine(string obj){
		loading=true;
		GameObject loaded=(GameObject)Instantiate(Resources.Load(obj, typeof(GameObject)));
		while(!loaded) yield return null;
		loaded.SetActiveRecursively(true);
		sceneDynamicObjects.Add(loaded);
		Debug.Log(obj+" added");
		loading=false;
	}
	
	private void detectIphoneGeneration(){
		
	}
	
	private void detectAndroidVersion(){
		details= Details.Low;
	}
	
	void OnDestroy()
	{
		Debug.Log("Remove Quality Manager");
		sceneDynamicObjects.Clear();
		sceneDynamicObjects=null;
	}
	
	public static QualityManager Instance{
		get{return _instance;}
	}
	
}
