/*
 * Shows health by sliding the texture offset of the renderer's material across an atlas, with the
 * fraction snapped to steps of tiling.y.
 */
using UnityEngine;

public class AtlasHealthBar : MonoBehaviour,IHealthView
{
	public Vector2 tiling;
	private Material healthBar;
	private float percent=1;
	private Vector2 offset=new Vector2(1,1);
	
	// Use this for initialization
	void Start ()
	{
		healthBar=renderer.material;
		setHealthPercent(1);		
	}	
	#region IHealthView implementation
	public void setHealthPercent (float percents)
	{
		float divTiling=1.0f/tiling.y;
		// This snaps the value to the nearest multiple of tiling.y. With tiling.y 0.25, an input
		// of 0.6 becomes round(2.4)/4 = 0.5, and offset.y becomes 0.25.
		percent=Mathf.Round(Mathf.Clamp(percents,0,1)*divTiling)/divTiling;
		offset.y=percent-tiling.y;
		// Below one step, the material keeps its previous offset.
		if(healthBar!=null&&percent>=tiling.y){
			healthBar.SetTextureOffset("_MainTex",offset);
			healthBar.SetTextureScale("_MainTex",tiling);
		}
	}
	public void disable ()
	{
		renderer.enabled=false;
	}
	public void enable ()
	{
		renderer.enabled=true;
	}
	#endregion
	void OnDestroy(){
		GameObject.Destroy(gameObject);
	}
}
