using UnityEngine;
using System.Collections;

public class AnimationScript : MonoBehaviour {

	public bool hide = false;
	Component[] animations;
	Component[] particles;
	Component[] meshRendererComponents;
	[SerializeField]
	private MeshRenderer[] meshRenderers;
	private AudioSource[] audioSources;
	
	private float timeModifier = 0.1f;
	
	private float objectLifetime = 0.0f;
	private bool timeCounterInitialized = false;
	
	//Play animation and particles contained on this object on enable
	void OnEnable () {
		// Components are gathered only on the first enable. Later enables reuse the cached arrays,
		// and every enable starts the lifetime afresh.
		if(animations == null && particles == null && meshRendererComponents == null){
			animations = gameObject.GetComponentsInChildren(typeof(Animation));
			particles  = gameObject.GetComponentsInChildren(typeof(ParticleSystem));
			meshRendererComponents = gameObject.GetComponentsInChildren(typeof(MeshRenderer));
			audioSources = gameObject.GetComponentsInChildren<AudioSource>();
		}
		
		// The lifetime is the longest particle duration. For durations 1.5 and 3 it is 3, and
		// the 0.1 added below makes it 3.1 seconds.
		objectLifetime = 0.0f;
		foreach(ParticleSystem particle in particles){
			if(particle.duration > objectLifetime)
				objectLifetime = particle.duration;
		}
		
		// A serialized renderer list takes priority over the renderers found in children.
		if(meshRenderers != null && meshRenderers.Length > 0){
			foreach(MeshRenderer renderer in meshRenderers)
				renderer.enabled = true;
		}else if(meshRendererComponents != null){
			foreach(MeshRenderer renderer in meshRendererComponents)
				renderer.enabled = true;
		}
		
		StartCoroutine(play());
		objectLifetime += timeModifier;
		timeCounterInitialized = true;
	}
	
	void Update(){
		if(timeCounterInitialized){
			objectLifetime -= Time.deltaTime;
			// When the lifetime runs out, playing particles are cleared and stopped. This waits
			// while any audio source still plays.
			if(objectLifetime < 0){
				bool audioPlaying = IsAudioPlaying();
				
				if(particles != null && !audioPlaying){
					foreach(ParticleSystem particle in particles){
						if(particle && particle.isPlaying){
							particle.Clear();
							particle.Stop();
						}
					}
				}
			}
		}
	}
	
	private bool IsAudioPlaying(){
		bool playing = false;
		
		if(audioSources != null){
			foreach(AudioSource audioSource in audioSources){
				if(audioSource.isPlaying){
					playing = true;
					break;
				}
			}
		}
		
		return playing;
	}
	
	//Wait for all animations and particles to finish playing and
	//destroy this object or hide it
	IEnumerator play(){
		
		bool playing = true;

		while(playing){
			playing = false;
			bool audioPlaying = IsAudioPlaying();
			
			if(animations != null)
			foreach(Animation animation in animations){
				// This reads as (animation && isPlaying) || audioPlaying, so any playing audio
				// keeps the loop alive.
				if(animation && animation.isPlaying || audioPlaying)
					playing = true;
			}
			
			if(particles != null)
			foreach(ParticleSystem particle in particles){
				if(particle && particle.isPlaying || audioPlaying)
					playing = true;
			}
			
			yield return null;
		}
		
		// Hiding keeps the object for reuse, and the renderers OnEnable turned on are turned off.
		if(hide){
			if(meshRenderers != null && meshRenderers.Length > 0){
				foreach(MeshRenderer renderer in meshRenderers)
					renderer.enabled = false;
			}else if(meshRendererComponents != null){
				foreach(MeshRenderer renderer in meshRendererComponents)
					renderer.enabled = false;
			}
		}else{
			Destroy(gameObject);	
		}
	}
}
