/*
 * Turns scene objects on or off by quality level: at Start it collects every Transform named
 * mediumQlObjects or highQlObjects into two lists, then changeDetails activates both groups for
 * High, only the medium group for Medium, and neither for Low. Any other value, such as Auto,
 * falls to the default and keeps both active. Other scripts reach it through the static Instance
 * set in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class ObjectManager : MonoBehaviour {

	void Awake ()
	{
		useGUILayout = false;
		_instance = this;
	}

	private static ObjectManager _instance;
	private List<GameObject> mediumQualityObjects = new List<GameObject>();
	private List<GameObject> highQualityObjects = new List<GameObject>();
	
	
	public string mediumQlObjects="MEDIUM_QL";
	public string highQlObjects="HIGH_QL";
	public QualityManager.Details details=QualityManager.Details.High;
	private QualityManager.Details prevDetails;

	
	void Start () {
		// Only objects present when Start runs are collected, and FindObjectsOfType skips inactive
		// objects, so a group already inactive here is not found.
		Transform[] objects= (Transform[])FindObjectsOfType(typeof(Transform));
		
		foreach(Transform t in objects){
			if(t.name==mediumQlObjects)
				mediumQualityObjects.Add(t.gameObject);
			else if(t.name==highQlObjects)
				highQualityObjects.Add(t.gameObject);
		}
		
		prevDetails=details;
		changeDetails();
	}
	
	
	private void changeDetails(){
		switch(details){
		case QualityManager.Details.High:
			activationObjects(highQualityObjects,true);
			activationObjects(mediumQualityObjects,true);
			break;
		case QualityManager.Details.Medium:
			activationObjects(highQualityObjects,false);
			activationObjects(mediumQualityObjects,true);
			break;
		case QualityManager.Details.Low:
			activationObjects(highQualityObjects,false);
			activationObjects(mediumQualityObjects,false);
			break;
		default:
			activationObjects(highQualityObjects,true);
			activationObjects(mediumQualityObjects,true);
			break;
		}
	}
	
	private void activationObjects(List<GameObject> list,bool enable){
		foreach(GameObject o in list){
			o.SetActiveRecursively(enable);
		}
	}
	
	public static ObjectManager Instance{
		get{return _instance;}
	}
}
