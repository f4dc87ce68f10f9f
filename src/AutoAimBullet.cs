/*
 * A projectile that flies forward at a fixed speed, hovers above whatever lies below it and, once
 * it has a target, turns toward it. Start sets the launch velocity, starts the aiming coroutine
 * and schedules destruction after lifeTime seconds. The coroutine recomputes the desired velocity
 * and hover force each frame, and FixedUpdate applies them to the rigidbody. On collision the
 * bullet damages the first destructible component it finds, spawns a particle effect and destroys
 * itself.
 */
using UnityEngine;
using System.Collections;

public class AutoAimBullet : Bullet
{
	public GameObject hitEffectSmall;
	public float speed, aiSpeed, lifeTime, rotateSpeed = 5.0f;
	protected Vector3 floatingForce = new Vector3();

	private Vector3 forward;
	
	new void Start()
	{
		base.Start();
		forward = new Vector3(0,0,speed);
		forward = transform.TransformDirection(forward);
		rigidbody.velocity = forward;
        StartCoroutine(aiming());
		Destroy(gameObject, lifeTime);
	}

	void OnCollisionEnter(Collision collision)
	{
        foreach (MonoBehaviour m in collision.transform.GetComponents<MonoBehaviour>())
        {
            if (m is IDestructable)
            {
                // The struck object replaces any earlier target, so damage goes to what was hit
                // rather than to what was being aimed at.
                aim = (IDestructable)m;
                hit();
                ParticlesManager.Instance.SpawnRocketParticle(collision.contacts[0].point,
                    transform.rotation, aim != null ? aim.getTransform() : null);
				
                Destroy(gameObject);
                return;
            }
        }
        // Without a destructible component, the small effect shows instead.
        ParticlesManager.Instance.SpawnSmallRocketParticle(collision.contacts[0].point, transform.rotation);
        Destroy(gameObject);
	}

    public override void hit()
    {
        if (aim != null) performHit();
    }

    private IEnumerator aiming()
    {
        while (true)
        {
            RaycastHit hit;
            // The ray goes along the bullet's local down axis. When it misses, floatingForce keeps
            // its last value.
            if (Physics.Raycast(transform.position, -transform.up, out hit))
            {
                // At a distance of 1 the factor is 0.5 and pushes away from the surface; beyond
                // 1.5 it turns negative and pulls toward it.
                float diff = 1.5f - hit.distance;
                floatingForce = hit.normal * rigidbody.mass * diff * 20 * Physics.gravity.magnitude * rigidbody.drag;

            }

			if (aim != null)
			{
				rigidbody.rotation = Quaternion.Lerp(rigidbody.rotation,
							Quaternion.LookRotation(aim.getTransform().position - transform.position),
							rotateSpeed * Time.deltaTime);
			}

            // Owners with MoveAttr set use speed, and all others use aiSpeed.
            if (owner.MoveAttr)
			    forward = new Vector3(0,0,speed);
            else forward = new Vector3(0, 0, aiSpeed);
			forward = transform.TransformDirection(forward);
			yield return null;
		}
	}
	
	void FixedUpdate()
	{
		rigidbody.velocity = forward;
        rigidbody.AddForce(floatingForce);
	}

	protected void playSmallEffect(Vector3 point)
	{
		if(hitEffectSmall != null)
		{
			GameObject effect = (GameObject)Instantiate(hitEffectSmall, point, transform.rotation);
			if(effect != null) 
			{
				if(effect.audio && MusicManager.Instance) 
					MusicManager.Instance.registerAudioSource(effect.audio);
				if (LodManager.Instance.DisableDamageParticles && owner.name != "Player")
					effect.renderer.enabled = false;
			}
		}
	}
}
