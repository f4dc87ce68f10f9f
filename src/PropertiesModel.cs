/*
 * Player settings backed by PlayerPrefs: each property setter stores its value and, where
 * relevant, pushes it to MusicManager or the camera. init runs at startup; while the how-to-play
 * flag is unset it writes defaults through the setters, then reads every setting back from
 * PlayerPrefs into the fields and applies audio state to MusicManager if one exists.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class PropertiesModel {
	public int controlsIndex;
	public List<ControllType> controls = new List<ControllType>();
	public bool autoCorrectPosition = false;

	public void init() {
		// A missing key reads as 0, so this branch runs whenever the flag is 0 or absent. The
		// defaults must be written before the reads below, which overwrite every field from
		// PlayerPrefs; otherwise music volume, for instance, would load as 0. 3D mode gets no
		// default here and reads back false.
		if(PlayerPrefs.GetInt("HowToPlayPush")==0) {
			Vibrations = true;
			IsMusicOn = true;
			IsSoundOn = true;
			Equalizer = true;
			AutoCorrectPosition = false;
			MusicVolume = 0.7f;
			SoundVolume = 1f;
			for(int i=0; i<controls.Count; i++) {
				controls[i].Sensitivity = 1f;
			}
		}
	
		mode3d = PlayerPrefs.GetInt("3D MODE") == 1;
		equalizer = PlayerPrefs.GetInt("EQUALIZER") == 1;
		autoCorrectPosition = PlayerPrefs.GetInt("AUTO_CORRECT_POSITION") == 1;

		isSoundOn = PlayerPrefs.GetInt("isSoundOn")==1;
		if(MusicManager.Instance)  MusicManager.Instance.MuteSounds = !isSoundOn;
		
		isMusicOn = PlayerPrefs.GetInt("isMusicOn")==1;
		if(MusicManager.Instance)  MusicManager.Instance.MuteMusic = !isMusicOn;

		vibrations = PlayerPrefs.GetInt("VIBRATIONS")==1;

		soundVolume = PlayerPrefs.GetFloat("SOUND");
		if(MusicManager.Instance)  MusicManager.Instance.SoundVolume = soundVolume;

		musicVolume = PlayerPrefs.GetFloat("MUSIC");
		if(MusicManager.Instance)  MusicManager.Instance.MusicVolume = musicVolume;

		controlsIndex = PlayerPrefs.GetInt("CONTROLSINDEX");
	}

	/// <summary>
	/// These initializers are replaced by the PlayerPrefs values when init runs.
	/// </summary>
	public bool mode3d = true;
	public bool equalizer = true;

	public bool isMusicOn = true;
	public bool isSoundOn = true;
	public bool vibrations=true;
	public float musicVolume=1f;
	public float soundVolume=1f;
	public float iPadAccelSensitivityRate = 1;
	public float iPodPhoneAccelSensitivityRate = 1;
	public float iPadJoyLean=1f;
	public float iPodPhoneJoyLean=1f;
	public float iPadJoySensitivityRate = 1f;
	public float iPodPhoneJoySensitivityRate = 1f;
	public Vector2 iPadJoystickScreenPart = new Vector2(2, 2);
	public Vector2 iPodPhoneJoystickScreenPart = new Vector2(3, 3);
	public float minSensitivityValue = 0.2f;
	public float joyDeadzone = 0.1f;

	public bool isMode3d() {
		return mode3d;
	}
	
	public float controllerSensitivity() {
		return 1f;
	}

	public void setMode3d(bool mode) {
		mode3d = mode;
		PlayerPrefs.SetInt("3D MODE", (mode3d?1:0));
		// Besides saving the flag, switches the static camera mode between side-by-side 3D and
		// default.
		if(mode3d) {
			CameraControl.mode = CameraMode.SBS3D_VP;
		}else {
			CameraControl.mode = CameraMode.Default;
		}
	}

	public int ControlsIndex
	{
		get {
			return controlsIndex;
		}
		set {
			this.controlsIndex = value;
			PlayerPrefs.SetInt("CONTROLSINDEX", controlsIndex);
		}
	}

	public bool IsMusicOn
	{
		get {
			return isMusicOn;
		}
		// Applies mute before saving, then reapplies the stored music volume to MusicManager.
		set {
			isMusicOn = value;
			if(MusicManager.Instance)  MusicManager.Instance.MuteMusic = !isMusicOn;
			PlayerPrefs.SetInt("isMusicOn", (isMusicOn?1:0));
			if(MusicManager.Instance)  MusicManager.Instance.MusicVolume = musicVolume;
		}
	}
	public bool IsSoundOn
	{
		get {
			return isSoundOn;
		}
		set {
			isSoundOn = value;
			if(MusicManager.Instance)  MusicManager.Instance.MuteSounds = !isSoundOn;

			PlayerPrefs.SetInt("isSoundOn", (isSoundOn?1:0));
			if(MusicManager.Instance)  MusicManager.Instance.SoundVolume = soundVolume;
		}
	}
	public bool Vibrations
	{
		get {
			return vibrations;
		}
		set {
			vibrations = value;
			PlayerPrefs.SetInt("VIBRATIONS", (vibrations?1:0));
		}
	}
	public bool Equalizer
	{
		get {
			return equalizer;
		}
		set {
			equalizer = value;
			PlayerPrefs.SetInt("EQUALIZER", (equalizer?1:0));
		}
	}
	public bool AutoCorrectPosition
	{
		get {
			return autoCorrectPosition;
		}
		set {
			autoCorrectPosition = value;
			PlayerPrefs.SetInt("AUTO_CORRECT_POSITION", (autoCorrectPosition?1:0));
		}
	}
	public float MusicVolume
	{
		get {
			return musicVolume;
		}
		// The value is stored as given; no range is enforced here.
		set {
			musicVolume = value;
			PlayerPrefs.SetFloat("MUSIC", musicVolume);
			if(MusicManager.Instance) MusicManager.Instance.MusicVolume = musicVolume;
		}
	}
	public float SoundVolume
	{
		get {
			return soundVolume;
		}
		set {
			soundVolume = value;
			PlayerPrefs.SetFloat("SOUND", soundVolume);
			if(MusicManager.Instance)  MusicManager.Instance.SoundVolume = soundVolume;
		}
	}

}
