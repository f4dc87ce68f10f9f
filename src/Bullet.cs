/*
 * A base projectile that holds damage and reward settings, the ship that fired it and a target.
 * hit checks that the target's object is active, spawns a hit particle and calls performHit.
 * performHit subtracts energy and, when the target runs out, credits the owner with points and a
 * HUD icon. Subclasses override hit and reuse performHit.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
	public GameObject hitEffect;
    public int energyDamage = 1;
    public int killPoints = 100, takeIndexIcon = 3;

    protected IShip owner;
    protected IDestructable aim;

	protected void Start()
	{
        useGUILayout = false;
	}

    public IDestructable Aim
    {
        get
        {
            return aim;
        }
        set
        {
            aim = value;
        }
    }

    public IShip Owner
    {
        get
        {
            return owner;
        }
        set
        {
            owner = value;
        }
    }

    public virtual void hit()
    {
		if(aim != null && aim.getTransform().gameObject.active)
		{
            ParticlesManager.Instance.SpawnMachingunParticle(aim.getTransform().position, transform.rotation,
                aim != null ? aim.getTransform() : null);
	        performHit();
		}
	}

    protected void performHit()
    {
        // Owners without a HUD do not damage ships; every other combination deducts energyDamage.
        if (!(aim.getType() == DestructableType.Ship && owner.HUD == null))
            aim.changeEnergy(-energyDamage, 0.4f, 0f, false);

        // The reward needs three things: the target's energy at or below zero after the hit, the
        // owner's MoveAttr set, and a target that is an EnergyAttribute.
        if (aim.getCurrentEnergy() <= 0 && owner.MoveAttr && aim is EnergyAttribute)
        {
            if (owner.PointsAttr)
                owner.PointsAttr.addPoints(killPoints);
            if (owner.HUD != null)
                owner.HUD.showTake(takeIndexIcon);
        }
    }

	protected void playEffect(Vector3 point)
	{
		if(hitEffect != null)
		{
			GameObject effect = (GameObject)Instantiate(hitEffect, point, transform.rotation);
			if(effect != null) 
            {
                // Parenting the effect to the target makes it follow the target as it moves.
                if (aim != null) effect.transform.parent = aim.getTransform();
                if (effect.audio && MusicManager.Instance)
                    MusicManager.Instance.registerAudioSource(effect.audio);
                if (LodManager.Instance.DisableDamageParticles && owner.name != "Player")
                    effect.renderer.enabled = false;
            }
		}
	}
}
