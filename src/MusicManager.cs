/*
 * Keeps the audio sources for music, interruptible sounds, continuous sounds and menu sounds, plus
 * any registered sources, and applies volume and mute to them. Each set*Source method stores a
 * source and then pulls mute and volume from MenuModel.Instance.properties, so the source gets 0
 * when muted. Other scripts reach it through the static Instance set in Awake. ProcessSound pauses
 * or resumes audio through AudioListener while lowering or restoring the music level.
 */
using UnityEngine;
using System.Collections.Generic;

public class MusicManager : MonoBehaviour {
	

	void Awake ()
	{
		useGUILayout = false;
		_instance = this;
	}

	private static MusicManager _instance;
	private AudioSource musicSource;
	private AudioSource continueSoundsSource;
	private AudioSource interruptSoundSource;
	private AudioSource menuSoundsSource;
	private float musicVolume = 1;
	private float soundVolume = 1;
	private bool muteMusic;
	private bool muteSounds;
	private List<AudioSource> audios=new List<AudioSource>();
	public List<AudioClip> soundPool=new List<AudioClip>();

	public void setMusicSource(AudioSource music){
		musicSource=music;
		// Lets the music keep playing while ProcessSound has AudioListener paused.
		musicSource.ignoreListenerPause = true;
		// Mute is set before MusicVolume so the setter below already sees it and writes 0 to the
		// source when music is off.
		MuteMusic= !MenuModel.Instance.properties.IsMusicOn;
		MusicVolume=MenuModel.Instance.properties.MusicVolume;
	}
	
	public AudioSource getMusicSource(){
		return musicSource;
	}

	public AudioSource getMenuSoundsSource(){
		return menuSoundsSource;
	}

	public void setContinueSoundsSource(AudioSource sounds)
	{
		continueSoundsSource=sounds;
		MuteSounds=!MenuModel.Instance.properties.IsSoundOn;
		SoundVolume=MenuModel.Instance.properties.SoundVolume;
	}
	
	public void setInterruptSoundsSource(AudioSource sounds)
	{
		interruptSoundSource=sounds;
		MuteSounds=!MenuModel.Instance.properties.IsSoundOn;
		SoundVolume=MenuModel.Instance.properties.SoundVolume;
	}
	
	public void setMenuSoundsSource(AudioSource sounds)
	{
		menuSoundsSource = sounds;
		MuteSounds = !MenuModel.Instance.properties.IsSoundOn;
		SoundVolume = MenuModel.Instance.properties.SoundVolume;
	}
	
	public void playInterrupted(AudioClip clip){
		if(interruptSoundSource){
			interruptSoundSource.Stop();
		}
		if(interruptSoundSource){
			interruptSoundSource.PlayOneShot(clip);
		}
	}
	
	public void playContinued(AudioClip clip){
		if(continueSoundsSource){
			continueSoundsSource.PlayOneShot(clip);
		}
	}
	
	public void playMenu(AudioClip clip)
	{
		if (menuSoundsSource) {
			menuSoundsSource.PlayOneShot(clip);
		}
	}

	public float MusicVolume
	{
		// While muted the getter reports 0, but the stored musicVolume is kept rather than
		// overwritten.
		get
		{	if(!muteMusic)
				return musicVolume;
			return 0;
		}
		set { 
			musicVolume = value;
			if(musicSource)
			{
				if(!muteMusic)
					musicSource.volume = value;
				else musicSource.volume=0;
			}
		}
	}

	public float SoundVolume
	{
		get 
		{	if(!muteSounds)
				return soundVolume;
			return 0;
		}
		set {
			soundVolume = value;
			if(interruptSoundSource)
			{
				if(!muteSounds)
					interruptSoundSource.volume = value;
				else interruptSoundSource.volume=0;
			}
			if(continueSoundsSource)
			{
				if(!muteSounds)
					continueSoundsSource.volume = value;
				else continueSoundsSource.volume=0;
			}
			if (menuSoundsSource)
			{
				if(!muteSounds)
					menuSoundsSource.volume = value;
				else menuSoundsSource.volume=0;
			}
			// Destroyed registered sources compare equal to null in Unity, so they are pruned
			// before the loop.
			audios.RemoveAll(item => item==null);
			if(!muteSounds)
				foreach(AudioSource a in audios){
					if(a)	a.volume = value;
				}
			else foreach(AudioSource a in audios){
					if(a)	a.volume =0;
				}
		}
	}

	public void registerAudioSource(AudioSource audio){
		// A newly registered source starts at the effective sound volume, which is 0 while sounds
		// are muted.
		audio.volume=SoundVolume;
		audios.Add(audio);
	}

	public bool MuteMusic
	{
		get
		{
			return muteMusic;
		}
		set
		{
			muteMusic = value;
		}
	}

	public bool MuteSounds
	{
		get
		{
			return muteSounds;
		}
		set
		{
			muteSounds = value;
		}
	}

	public float settingsMusicVolumeModifier = 0.4f;

	public void ProcessSound(bool pause)
	{
		AudioSource soundtrack = getMusicSource();

		if (pause)
		{			
			AudioListener.pause = true;
			
			if(soundtrack != null)
			{
				// With settingsMusicVolumeModifier at 0.4 and a music volume of 0.8, the paused
				// level is 0.32; the unpaused branch puts back the plain 0.8.
				soundtrack.volume = MusicVolume * settingsMusicVolumeModifier;
				// Started only if it had stopped, so the song goes on from where it was.
				if (!soundtrack.isPlaying)
					soundtrack.Play();				
			}			
		}
		else
		{
			if(soundtrack != null)
			{
				soundtrack.volume = MusicVolume;	
			}			
			
			AudioListener.pause = false;
		}
	}

	public static MusicManager Instance{
		get{return _instance;}
	}

}
