/*
 * Pools particle effect objects so that spawning reuses preloaded instances instead of creating
 * new ones. At Start, createParticles instantiates each prefab up to its max count, deactivates
 * every copy and registers its audio source with MusicManager so it follows the sound volume. Each
 * Spawn method moves the next pooled instance to the point, activates it, plays its audio and
 * advances a per-type index that wraps around, so once all copies are in use the oldest one is
 * reused. Other scripts reach it through the static Instance set in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticlesManager : MonoBehaviour {

	public enum ParticleType
	{
		machingun = 1,
		rocket = 2,
		rocketSmall = 3,
		scratch = 4
	};

	void Awake ()
	{
		_instance = this;
	}

	private static ParticlesManager _instance;
	public GameObject machingunParticle;
	public GameObject rocketParticle;
	public GameObject rocketSmallParticle;
	public GameObject scratchParticle;
	public int maxMachingunParticles=5;
	public int maxRocketParticles=2;
	public int maxSmallRocketParticles=3;
	public int maxScratchParticles=3;
	private List<GameObject> machingunParticles;
	private List<GameObject> rocketParticles;
	private List<GameObject> rocketSmallParticles;
	private List<GameObject> scratchParticles;
	private int machingunIterator=0;
	private int rocketIterator=0;
	private int rocketSmallIterator=0;
	private int scratchIterator=0;

	void Start () {
		createParticles();
	}
		
	private void loadParticles(GameObject particle,int max,List<GameObject> list){
		// A missing prefab leaves the list empty; the Spawn methods check the same prefab field
		// before indexing, which keeps them off the empty list.
		if(particle!=null){
			for(int i=0;i<max;i++){
				list.Add((GameObject)Instantiate(particle,Vector3.zero,Quaternion.identity));
				list[list.Count-1].SetActiveRecursively(false);
				if(MusicManager.Instance && list[list.Count-1].audio!=null){
					MusicManager.Instance.registerAudioSource(list[list.Count-1].audio);
				}
			}
		}
	}
	
	private void createParticles(){
		
		
		machingunParticles=new List<GameObject>();
		rocketParticles=new List<GameObject>();
		rocketSmallParticles=new List<GameObject>();
		// When LodManager disables damage particles every pool shrinks to one instance, so each
		// spawn repositions that single object.
		if(LodManager.Instance.DisableDamageParticles){
			maxMachingunParticles=1;
			maxRocketParticles=1;
			maxSmallRocketParticles=1;
			maxScratchParticles=1;
		}
		
		loadParticles(machingunParticle,maxMachingunParticles,machingunParticles);
		loadParticles(rocketParticle,maxRocketParticles,rocketParticles);
		loadParticles(rocketSmallParticle,maxSmallRocketParticles,rocketSmallParticles);
	}
	
	public void SpawnMachingunParticle(Vector3 point,Quaternion rotation,Transform parent=null){
		if(machingunParticle!=null){
			machingunParticles[machingunIterator].transform.position=point;
			machingunParticles[machingunIterator].transform.rotation=rotation;
			// A null parent leaves the instance under whatever parent it had before.
			if(parent!=null){
				machingunParticles[machingunIterator].transform.parent=parent;
			}
			machingunParticles[machingunIterator].SetActiveRecursively(true);
			machingunParticles[machingunIterator].audio.Play();
			// Wrapping with modulo cycles through the pool: with maxMachingunParticles at 5 the
			// index runs 0, 1, 2, 3, 4 and back to 0.
			machingunIterator=(machingunIterator+1)%maxMachingunParticles;
		}
	}
	
	public void SpawnRocketParticle(Vector3 point,Quaternion rotation,Transform parent){
		if(rocketParticle!=null){
			rocketParticles[rocketIterator].transform.position=point;
			rocketParticles[rocketIterator].transform.rotation=rotation;
			if(parent!=null){
				rocketParticles[rocketIterator].transform.parent=parent;
			}
			rocketParticles[rocketIterator].SetActiveRecursively(true);
			rocketParticles[rocketIterator].audio.Play();
			rocketIterator=(rocketIterator+1)%maxRocketParticles;
		}
	}
	
	public void SpawnSmallRocketParticle(Vector3 point,Quaternion rotation){
		if(rocketSmallParticle!=null){
			rocketSmallParticles[rocketSmallIterator].transform.position=point;
			rocketSmallParticles[rocketSmallIterator].transform.rotation=rotation;
			rocketSmallParticles[rocketSmallIterator].SetActiveRecursively(true);
			rocketSmallParticles[rocketSmallIterator].audio.Play();
			rocketSmallIterator=(rocketSmallIterator+1)%maxSmallRocketParticles;
		}
	}
	
	public static ParticlesManager Instance{
		get{return _instance;}
	}
}
