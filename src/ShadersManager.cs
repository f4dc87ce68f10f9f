/*
 * Holds shader references looked up by name in Awake and the shaderGroups table linking low,
 * medium and high shader names. At Start, changeDetails visits every renderer in the scene; each
 * details value, Auto included through the default branch, ends in setLowShaders. Each set* method
 * caps maximumLOD on any material whose shader matches one of the other two names in a group, and
 * skips groups whose own name for that level is empty. It runs in edit mode too, and
 * QualityManager writes the level into details.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ShadersManager : MonoBehaviour {

	void Awake ()
	{
		useGUILayout = false;
		_instance = this;
		
		shaderLow= Shader.Find("Mobile/Unlit (Supports Lightmap)");
		shaderHigh= Shader.Find("AngryBots/ReflectiveGeometry");
	}

	[System.Serializable]	
	public class ShaderGroup{
		public string lowQualityShaderName;
		public string mediumQualityShaderName;
		public string highQualityShaderName;
	}
	
	private static ShadersManager _instance;
	public ShaderGroup[] shaderGroups;
	public Shader  shaderLow;
	public Shader  shaderHigh;
	public Shader  shipShader;
	public QualityManager.Details details=QualityManager.Details.High;
	
	private QualityManager.Details prevDetails;

	void Start () {
		prevDetails=details;
		changeDetails();
	}
	
	private void changeDetails(){
		Transform[] objects= (Transform[])FindObjectsOfType(typeof(Transform));
		
		foreach(Transform t in objects){
			if(t.renderer!=null){
				
				switch(details){
				case QualityManager.Details.High:
					setLowShaders(t.renderer);
					break;
				case QualityManager.Details.Medium:
					setLowShaders(t.renderer);
					break;
				case QualityManager.Details.Low:
					setLowShaders(t.renderer);
					break;
				default:
					setLowShaders(t.renderer);
					break;
				}
			}
		}
	}
	
	private void setHighShaders(Renderer rend){
		// An empty shaderGroups array leaves materials as they are.
		if(shaderGroups.Length>0){
			foreach(Material m in rend.sharedMaterials){
				foreach(ShaderGroup sg in shaderGroups){
					if(m!=null && sg.highQualityShaderName.Length>0){
						// maximumLOD belongs to the shader, so matching one material caps every
						// material sharing that shader.
						if((m.shader.name == sg.lowQualityShaderName) || (m.shader.name == sg.mediumQualityShaderName)){
							m.shader.maximumLOD=500;
						}
					}
				}
			}
		}
	}
	
	private void setMediumShaders(Renderer rend){
		if(shaderGroups.Length>0){
			foreach(Material m in rend.sharedMaterials){
				foreach(ShaderGroup sg in shaderGroups){
					if(m!=null && sg.mediumQualityShaderName.Length>0){
						if((m.shader.name == sg.lowQualityShaderName) || (m.shader.name == sg.highQualityShaderName)){
							m.shader.maximumLOD=210;
						}
					}
				}
			}
		}
	}
	
	private void setLowShaders(Renderer rend){
		if(shaderGroups.Length>0){
			foreach(Material m in rend.sharedMaterials){
				foreach(ShaderGroup sg in shaderGroups){
					if(m!=null && sg.lowQualityShaderName.Length>0){
						if((m.shader.name == sg.mediumQualityShaderName) || (m.shader.name == sg.highQualityShaderName)){
							m.shader.maximumLOD=190;
						}
					}
				}
			}
		}
	}
	
	public static ShadersManager Instance{
		get{return _instance;}
	}
	
}
