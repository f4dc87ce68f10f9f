/*
 * Fires a new Bullet for each shot, two units ahead of the owner's cannon, and aims it at the
 * target. When both objects are active, the bullet ignores collisions with the owner. The HUD
 * shows the rocket launcher button instead of the machine gun.
 */
using UnityEngine;

public class ProjectileWeapon : Weapon {

	// Use this for initialization
	void Start () {
		if(audio!=null && MusicManager.Instance!=null){
			MusicManager.Instance.registerAudioSource(audio);
		}
	}
	
	public override void shot(IDestructable aim)
	{
		if(getCurrentAmmoAmount()>0){
			setCurrentAmmoAmount(getCurrentAmmoAmount()-1);
			Bullet b=(Bullet)Instantiate(bullet,owner.cannon.position+owner.cannon.forward*2,owner.cannon.rotation);
			if(owner.gameObject.active && b.gameObject.active)
			Physics.IgnoreCollision(owner.collider,b.collider);
			b.Owner=owner;
			b.Aim=aim;
			audio.Play();
		}
	}
	public override void setButtonOnHUD(IHUD hud,bool enable){
		if(hud!=null){
			hud.enableRocketLauncher(enable);
			hud.enableMachinegun(false);
		}
	}
}
