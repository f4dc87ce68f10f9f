/*
 * Plays an intro movie texture with its sound, using the menu's music volume when music is on.
 * After waitingTime it flags the menu to load, then waits for the movie to end or any key before
 * loading "Preloader". levelLoad exposes largeMenulLevel to other code.
 */
using UnityEngine;
using System.Collections;

public class IntroMovie : MonoBehaviour {
	
	public string filename;
	public MovieTexture movTexture;
	
	public string largeMenulLevel = "garageHD";
	
	public bool shouldExpire;
	public int expireYear = 2012;
	public int expireMonth = 11;
	public int expireDay = 7;
	
	public float waitingTime = 2;
	public static string levelLoad;
	
	// Use this for initialization
	void Start () {
		levelLoad = largeMenulLevel;
		
		if(movTexture){
			guiTexture.texture = movTexture;
			SetMovieAspectRatio();
			audio.clip = movTexture.audioClip;
			movTexture.Play();
			
			if(MenuModel.Instance.properties.IsMusicOn){
				audio.volume = MenuModel.Instance.properties.MusicVolume;
				audio.Play();
			}
		}
		
		StartCoroutine("playMoviePC");
	}
	
	/// <summary>
	/// A 1280x720 movie on a 1920x1200 screen fits to height 1080, which is below 1200. The inset
	/// height then becomes -120 with y 60, shrinking the picture and centering it vertically.
	/// Otherwise the width is fitted the same way.
	/// </summary>
	void SetMovieAspectRatio(){
		//For 16:10 fix deltaH
		int deltaH = (int)(movTexture.height * camera.pixelWidth / movTexture.width);
		
		if(deltaH < camera.pixelHeight){
			Rect rectTemp	= guiTexture.pixelInset;
			rectTemp.height	= deltaH - camera.pixelHeight;
			rectTemp.y		= Mathf.Abs(rectTemp.height) / 2;
			guiTexture.pixelInset = rectTemp;	
		}else{			
			int deltaW = (int)(movTexture.width * camera.pixelHeight / movTexture.height);
			
			if(deltaW < camera.pixelWidth){
				Rect rectTemp	= guiTexture.pixelInset;
				rectTemp.width	= deltaW - camera.pixelWidth;
				rectTemp.x		= Mathf.Abs(rectTemp.width) / 2;
				guiTexture.pixelInset = rectTemp;	
			}
		}
	}
	
	IEnumerator playMoviePC(){
		yield return new WaitForSeconds(waitingTime);
		MenuModel.Instance.LoadMenu = true;
		if(movTexture){
			
			while (movTexture.isPlaying && !Input.anyKey){
	            yield return null;    
	        }
			
			movTexture.Stop();
			audio.Stop();
		}
		
		Application.LoadLevel("Preloader");
	}
}
