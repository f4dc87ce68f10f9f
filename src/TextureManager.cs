/*
 * Swaps material textures between quality variants by their names, reloading them from
 * Resources/textures. Start, and Update whenever details differs from prevDetails, call
 * changeDetails; QualityManager is what sets details. changeDetails maps High, Medium and Low to
 * indexes 2, 1 and 0 into qualityPrefixes and applies setTextures to main textures, and optionally
 * to bump and cube maps.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TextureManager : MonoBehaviour {

	void Awake ()
	{
		useGUILayout = false;
		_instance = this;
	}
	
	private static TextureManager _instance;
	
	public bool changeMainTextures=true;
	public bool changeBumpMaps=false;
	public bool changeCubeMaps=false;
	public QualityManager.Details details=QualityManager.Details.High;
	private QualityManager.Details prevDetails;
	public string[] qualityPrefixes=new string[]{"lq_","mq_","hq_"};
	public string[] typePostfixes=new string[]{"_MainTex","_BumpMap","_Cube"};

	void Start () {
		prevDetails=details;
		changeDetails();
	}
	
	void Update(){
		if(details!=prevDetails){
			prevDetails=details;
			changeDetails();
		}
	}
	
	private void changeDetails(){
		Transform[] objects= (Transform[])FindObjectsOfType(typeof(Transform));
		
		foreach(Transform t in objects){
			if(t.renderer!=null && t.renderer.sharedMaterials!=null){
				
				// Auto matches no case and keeps the default of 2, the high prefix.
				int quality=2;
				switch(details){
				case QualityManager.Details.High:
					quality=2;
					break;
				case QualityManager.Details.Medium:
					quality=1;
					break;
				case QualityManager.Details.Low:
					quality=0;
					break;				
				}
				
				if(changeMainTextures){
					setTextures(t.renderer,0,quality);
				}
				if(changeBumpMaps){
					setTextures(t.renderer,1,quality);
				}
				if(changeCubeMaps){
					setTextures(t.renderer,2,quality);
				}
			}
		}
	}
	
	//Main Texture=0, BumpMap=1, CubeMap=2
	private void setTextures(Renderer rend,int textureType,int quality){
		foreach(Material m in rend.sharedMaterials){
			if(m!=null){
				Texture t=m.GetTexture(typePostfixes[textureType]);
				
				if(t!=null){
					// Names are read as prefix, base name, then property postfix; the name must be
					// longer than the postfix plus the target prefix and must end with the
					// postfix.
					if(t.name.Length>typePostfixes[textureType].Length+qualityPrefixes[quality].Length 
					   && string.Compare(t.name.Substring(t.name.Length-typePostfixes[textureType].Length,typePostfixes[textureType].Length),typePostfixes[textureType])==0){

						for(int i=0;i<qualityPrefixes.Length;i++){
							// A texture already carrying the target prefix matches no other prefix
							// and is left alone.
							if((qualityPrefixes[i]!=qualityPrefixes[quality] )
							   && string.Compare(t.name.Substring(0,qualityPrefixes[i].Length),qualityPrefixes[i])==0){				// check map quality
								// At Low quality, for example, a main texture named
								// hq_hull_MainTex is cut to hull and becomes lq_hull_MainTex,
								// loaded from textures/lq_hull_MainTex.
								string newTextureName=qualityPrefixes[quality]+getTextureName(t.name,qualityPrefixes[i],typePostfixes[textureType])+typePostfixes[textureType];
								Texture newMap=Resources.Load("textures/"+newTextureName) as Texture;
								// If no such resource exists the current texture stays.
								if(newMap){
									m.SetTexture(typePostfixes[textureType],newMap);
								}
								break;
							}
						}
					}
				}
			}
		}
	}
	
	private string getTextureName(string name,string pref,string post){
		return name.Substring(pref.Length,name.Length-post.Length-pref.Length);
	}
	
	public static TextureManager Instance{
		get{return _instance;}
	}
	
}
