/*
 * Base weapon whose ammo count is clamped to the range 0 to max and mirrored to the owner's HUD.
 * Start creates one Bullet ahead of the owner's cannon and reuses it for every shot, so Owner must
 * be set before Start reads the cannon. Each shot spends one round and triggers the owner's shot
 * effect, unless LodManager disables weapon effects for ships other than "Player". With an aim,
 * the shot points the bullet at it and calls hit.
 */
using UnityEngine;

public class Weapon : MonoBehaviour {

	public Bullet bullet;
	public int currentAmmoAmount;
	protected Bullet bulletInstance;
	protected IShip owner;
	public int maxAmmoAmount=5;
	public float reloadTime=1;
	public int bonusAmmo=10;
	// Use this for initialization
	void Start () {
		bulletInstance=(Bullet)Instantiate(bullet,owner.cannon.position+owner.cannon.forward*2,owner.cannon.rotation);
		bulletInstance.Owner=owner;
		if(audio!=null && MusicManager.Instance!=null){
			MusicManager.Instance.registerAudioSource(audio);
		}
	}
	public IShip Owner {
		get {
			return this.owner;
		}
		set {
			owner = value;
		}
	}
	
	public int getCurrentAmmoAmount ()
	{
		return currentAmmoAmount;
	}
	public void setCurrentAmmoAmount(int ammo){
		// Example with max 5: 7 becomes 5, -2 becomes 0, and 3 stays 3.
		if(ammo>=maxAmmoAmount)
			currentAmmoAmount=maxAmmoAmount;
		else if(ammo<=0)
			currentAmmoAmount=0;
		else
			currentAmmoAmount=ammo;
		if(owner!=null && owner.HUD!=null)
		owner.HUD.ammoCounter(currentAmmoAmount);
	}
	public int getMaxAmmoAmount(){
		return this.maxAmmoAmount;
	}
	public void setMaxAmmoAmount(int ammo){
		maxAmmoAmount=ammo;
	}
	/// <summary>
	/// With max 5, current 3 and bonus 10, max becomes 15 and current 13. Max is raised first so
	/// the new current is not clipped.
	/// </summary>
	public void addBonusAmmo(){
		setMaxAmmoAmount(maxAmmoAmount+bonusAmmo);
		setCurrentAmmoAmount(currentAmmoAmount+bonusAmmo);
	}
	public virtual void shot(IDestructable aim){
		if(getCurrentAmmoAmount()>0){
			setCurrentAmmoAmount(getCurrentAmmoAmount()-1);
			if(owner!=null){
				if(!LodManager.Instance.DisableWeaponEffect || owner.gameObject.name=="Player"){
					owner.getShotEffect().shot(true);
				}
			}
				
			if(aim!=null && bulletInstance!=null){
				bulletInstance.Aim=aim;
				bulletInstance.hit();
			}
			audio.Play();
		}
	}
	public virtual void stopShooting(){
		if(owner!=null)
		owner.getShotEffect().shot(false);
	}
	public virtual void setButtonOnHUD(IHUD hud,bool enable){
		if(hud!=null){
		hud.enableMachinegun(enable);
		hud.enableRocketLauncher(false);
		}
	}
}
