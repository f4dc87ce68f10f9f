/*
 * At Start, walks the shared materials of every renderer in the scene: at Low it swaps two named
 * diffuse shaders for ShadersManager.shaderLow and caps maximumLOD at 200, otherwise it swaps
 * ReflectiveEmmisive for shaderHigh and caps at 300.
 */
using UnityEngine;

public class ShaderSwitcher : MonoBehaviour {

	void Start () {
		if(QualityManager.Instance.details == QualityManager.Details.Low){
			Transform[] objects= (Transform[])FindObjectsOfType(typeof(Transform));
			foreach(Transform t in objects){
				if(t.renderer!=null){
					foreach(Material m in t.renderer.sharedMaterials){
						if(m!=null){
							if((m.shader.name == "Mobile/Diffuse_LOW") || (m.shader.name == "Mobile/Diffuse")){
								m.shader=ShadersManager.Instance.shaderLow;
							}
							// The cap is set on every non-null material's shader, swapped or not,
							// and belongs to the shader itself, so all materials sharing it are
							// affected.
							m.shader.maximumLOD=200;
						}
					}
				}
			}
		} else {
			Transform[] objects= (Transform[])FindObjectsOfType(typeof(Transform));
			foreach(Transform t in objects){
				if(t.renderer!=null){
					foreach(Material m in t.renderer.sharedMaterials){
						if(m!=null){
							if(m.shader.name =="ReflectiveEmmisive"){
								m.shader=ShadersManager.Instance.shaderHigh;
							}
							m.shader.maximumLOD=300;
						}
					}
				}
			}
		}
	}
	
	[System.Serializable]
	public class ShaderPair{
		public string highQLShader;
		public string lowQLShader;
	}
	
	public ShaderPair[] pairsToSwitch;
}
