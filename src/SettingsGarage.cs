/*
 * Binds the settings panel to MenuModel.Instance.properties in both directions. checkSettings,
 * through setControlSchema and setMusicProperties, copies stored values into the checkboxes and
 * sliders, and each On handler writes one control's new value back.
 */
using UnityEngine;

public class SettingsGarage : MonoBehaviour {
	
	public UICheckbox vibrationsCheckbox;
	
	public UISlider sound;
	public UICheckbox soundCheckbox;
	public UISlider music;
	public UICheckbox musicCheckbox;
	public UICheckbox equalizerCheckbox;


	public UICheckbox autoCorrectPositionCheckbox;
	public UIPopupList qualityPopup;

	public void checkSettings()
	{
		setControlSchema();
		setMusicProperties();
		setQuality();
	}
	
	public void setControlSchema()
	{
		// Sensitivity is only logged here; no control on the panel is set from it.
		Debug.Log("sensitivity = " + MenuModel.Instance.properties.controls[MenuModel.Instance.properties.ControlsIndex].Sensitivity);
		autoCorrectPositionCheckbox.isChecked = MenuModel.Instance.properties.AutoCorrectPosition;
		vibrationsCheckbox.isChecked = MenuModel.Instance.properties.Vibrations;
	}
	
	public void OnControlSchemaChange(string item)
	{
		MenuModel.Instance.properties.ControlsIndex = 0;
	}
	
	public void OnAutoCorrectPositionCheckChange(bool isActive)
	{
		MenuModel.Instance.properties.AutoCorrectPosition = isActive;
	 	
	}
	
	/// <summary>
	/// setGamepad and setKeyboard both go through OnControlSchemaChange, each passing a scheme
	/// name.
	/// </summary>
	public void setGamepad()
	{ 
		OnControlSchemaChange("gamepad");
	}
	
	public void setKeyboard()
	{ 
		OnControlSchemaChange("keyboard");
	}
	
	public void OnVibrationsChange(bool isActive)
	{
		MenuModel.Instance.properties.Vibrations = isActive;
	}

	public void OnControlSchemaSliderChange(float slider)
	{
		// The value is stored on whichever control scheme ControlsIndex selects at the moment of
		// the change.
		MenuModel.Instance.properties.controls[MenuModel.Instance.properties.ControlsIndex].Sensitivity = slider;
	}
	
	public void setMusicProperties()
	{
		musicCheckbox.isChecked = MenuModel.Instance.properties.IsMusicOn;
		music.sliderValue = MenuModel.Instance.properties.MusicVolume;
		
		soundCheckbox.isChecked = MenuModel.Instance.properties.IsSoundOn;
		sound.sliderValue = MenuModel.Instance.properties.SoundVolume;
		
		equalizerCheckbox.isChecked = MenuModel.Instance.properties.Equalizer;
	}
	
	/// <summary>
	/// Each of these handlers serves one control and writes its value straight through, with no
	/// checks or clamping.
	/// </summary>
	public void OnMusicCheckChange(bool isActive)
	{
		MenuModel.Instance.properties.IsMusicOn = isActive;
	}

	public void OnMusicSliderChange(float slider)
	{
		MenuModel.Instance.properties.MusicVolume = slider;
	}

	public void OnSoundsCheckChange(bool isActive)
	{
		MenuModel.Instance.properties.IsSoundOn = isActive;
	}

	public void OnSoundsSliderChange(float slider)
	{
		MenuModel.Instance.properties.SoundVolume = slider;
	}
	
	public void OnEqualizerCheckChange(bool isActive)
	{
		MenuModel.Instance.properties.Equalizer = isActive;
	}
	
	public void setQuality()
	{
	}
	
	public void OnQualityLevelChange(string item)
	{
	}
}
