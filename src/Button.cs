using UnityEngine;


[RequireComponent (typeof(GUIElement))]
public class Button : MonoBehaviour {
	private GUIElement element; // We'll store a reference to the attached GUIElement or GUITexture in this variable
	
	public bool canDrag;	
	public IStartable observer=null;
	private bool firstUse=true;
	public string key;
	public void Awake(){
		useGUILayout = false;
		if (transform.guiTexture != null)
			element = transform.guiTexture; // If the game object has a GUITexture component attached, that's our element
		else if (transform.guiText != null)
			element = transform.guiText; // If the game object has a GUIText component attached, that's our element
	}
	public bool hitTest(Vector2 pos){
		return element.HitTest(new Vector3(pos.x,pos.y,0));
	}
	public GUIElement Element {
		get {
			return this.element;
		}
		set {
			element = value;
		}
	}	
	/// <summary>
	/// Enabling or disabling always stops the observer, so no press stays held.
	/// </summary>
	void OnDisable(){
		if(observer!=null)
			observer.stop();
	}
	void OnEnable(){
		if(observer!=null)
			observer.stop();
	}
	void OnMouseDown() {
		if(observer!=null)
			observer.start();
	}
	void OnMouseDrag() {
		// Dragging cancels the press unless canDrag is set.
		if(!canDrag)
			if(observer!=null)
				observer.stop();
	}
	void OnMouseUp() {		
		if(observer!=null)
			observer.stop();
	}
	void OnMouseExit() {
		if(observer!=null)
			observer.stop();
	}
	/// <summary>
	/// An axis value of exactly 1 counts as pressed; firstUse makes start() fire once per hold and
	/// stop() once on release.
	/// </summary>
	void Update(){
		if(!element.enabled){
			return;
		}
		if(Input.GetAxis(key)==1){
			if(observer!=null && firstUse){
				firstUse=false;
				observer.start();
			}
		}else{
			if(!firstUse){
				observer.stop();
				firstUse=true;
			}
		}
	}
}
