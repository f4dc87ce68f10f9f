/*
 * Runs the in-race pause menu: it freezes and resumes the race and mirrors the settings stored in
 * MenuModel properties onto its controls. checkPause toggles between showSettings and
 * hideSettings, which set paused, call pauseGame and raise OnPauseChange; while paused, Update
 * keeps the audio listener paused every frame. The control callbacks write each change straight
 * into MenuModel.Instance.properties, and some also push it to the running race's player.
 * backToMenu unpauses, records a forfeit in career mode and reloads the Preloader scene.
 */
using UnityEngine;
using System.Collections;
using XInputDotNetPure;

public class QuickMenu : MonoBehaviour, IQuickMenu
{

    /// <summary>
    /// Raised with the new paused state by showSettings and hideSettings.
    /// </summary>
    public event System.Action<bool> OnPauseChange;
   
    private PlayerIndex playerIndex;

    public delegate void EqualizerHandler(bool isActive);
    /// <summary>
    /// Static hook that OnEqualizerCheckChange calls with the new equalizer state when something
    /// has subscribed.
    /// </summary>
    public static EqualizerHandler OnEqualizerEvent;

    public UICheckbox vibrationsCheckbox;

    //sound sliders
    public UISlider sound;

    public UICheckbox soundCheckbox;

    public UISlider music;

    public UICheckbox musicCheckbox;

    public UICheckbox equalizerCheckbox;

    public UICheckbox autoCorrectPositionCheckbox;

    public PopupDialogQuickMenu popup;

    public GameObject resumeButton;

    /// <summary>
    /// Fraction of the MusicManager volume kept while the menu is open; 0.4 plays the music at 40
    /// percent.
    /// </summary>
    public float settingsMusicVolumeModifier=0.4f;

    [SerializeField] private System.Collections.Generic.List<GamepadNavigationSubsectionSettings> settingsSubsections;
    [SerializeField] private System.Collections.Generic.List<GameObject> selectors;
    private GamepadNavigationSubsectionSettings settingsFocusedSubsection;

    private UISlider activeSlider;

    private bool paused;

    public bool Paused
    {
        get { return this.paused;  }
    }

    void Awake() 
    {
        Debug.Log("QM");
        // The confirm popup's yes comes back here.
        popup.QuickMenu = this;
        checkSettings();
    }
	
    void Update()
    {
        // Reasserts the audio pause each frame while the menu is open.
        if (paused) AudioListener.pause = true;
    }

	
    public void showSettings()
    {
        paused = true;
        checkSettings();
        pauseGame(true);
		OnPauseChange(true);
    }
	
    public void hideSettings()
    {
        paused = false;
        pauseGame(false);
		OnPauseChange(false);
	}	
	
    public void checkPause()
    {
        if (!paused)
        {
            showSettings();
        }
        else
        {
            hideSettings();
        }
    }

    /// <summary>
    /// Copies the stored settings onto the controls; it runs at Awake and each time the menu opens,
    /// so the widgets match the model.
    /// </summary>
    public void checkSettings() 
    {
    	setControlSchema();
    	setMusicProperties();
    	setQuality();    	
    }
    
    /*Controller Configuration ***********************************************************************************************************************************/
    public void setControlSchema() 
    {
        autoCorrectPositionCheckbox.isChecked = MenuModel.Instance.properties.AutoCorrectPosition;
        vibrationsCheckbox.isChecked = MenuModel.Instance.properties.Vibrations;
    }

    public void OnControlSchemaChange(string item)
    {
        // Always selects the first controls entry, so that entry's Sensitivity is the one passed
        // to setControlType.
        MenuModel.Instance.properties.ControlsIndex = 0;

        // The change reaches a live race only when its player has a movement attribute with a
        // current control set.
        if (Race.Instance && Race.Instance.Player
                          && Race.Instance.Player.MoveAttr
                          && Race.Instance.Player.MoveAttr.Current != null)
        {
            Race.Instance.Player.MoveAttr.setControlType( item, MenuModel.Instance.properties.controls[ MenuModel.Instance.properties.ControlsIndex].Sensitivity );
        }
    }

    //---- Toggle Auto Correct Position
    public void OnAutoCorrectPositionCheckChange( bool isActive )
    {
        MenuModel.Instance.properties.AutoCorrectPosition = isActive;
    }

    //---- Toggle Vibrations
    public void OnVibrationsChange( bool isActive )
    {
        MenuModel.Instance.properties.Vibrations = isActive;
    }

    public void setGamepad()
    {
        OnControlSchemaChange("gamepad");
    }

    public void setKeyboard()
    {
        OnControlSchemaChange("keyboard");
    }
    /*************************************************************************************************************************************************************/
    
    //---- Changing Keyboards ------------------------------------------------------------------------------------------------
    public void OnControlSchemaSliderChange(float slider)
    {
        // Stores the slider value for later races, while the live ship takes it at once.
        MenuModel.Instance.properties.controls[ MenuModel.Instance.properties.ControlsIndex ].Sensitivity = slider;

        if (Race.Instance && Race.Instance.Player
                          && Race.Instance.Player.MoveAttr
                          && Race.Instance.Player.MoveAttr.Current != null)
        {
            // Only the live current control set changes here; the stored value was written above.
            Race.Instance.Player.MoveAttr.Current.Sensitivity = slider;

         }
    }
	
    /*** SOUND SCRIPT **************************************************************************************************************************************************/
    public void setMusicProperties() 
    {  
        //music check and slider
        musicCheckbox.isChecked = MenuModel.Instance.properties.IsMusicOn;
        music.sliderValue = MenuModel.Instance.properties.MusicVolume;

        //sound check and slider
        soundCheckbox.isChecked = MenuModel.Instance.properties.IsSoundOn;
        sound.sliderValue = MenuModel.Instance.properties.SoundVolume;

        //equalizer check
        equalizerCheckbox.isChecked = MenuModel.Instance.properties.Equalizer;
    }
	
    /// <summary>
    /// Turning music on applies the reduced volume, the same level pauseGame sets while paused.
    /// </summary>
    public void OnMusicCheckChange(bool isActive)
    {
        MenuModel.Instance.properties.IsMusicOn = isActive;
        if(isActive) {
            AudioSource source = MusicManager.Instance.getMusicSource();
            if(source != null) source.volume = MusicManager.Instance.MusicVolume * settingsMusicVolumeModifier;
        }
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
        Debug.Log("EQ");
        MenuModel.Instance.properties.Equalizer = isActive;
        // Listeners are told only after the model has stored the new state.
        if (OnEqualizerEvent != null) OnEqualizerEvent(isActive);
    }

    /*** QUALITY SCRIPT **************************************************************************************************************************************************/
    public void setQuality()
    {
    }

    public void OnQualityLevelChange(string item)
    {
    }
	
    /*** Level Loading *******************************************************************************************************************************************/
    public void pauseGame(bool pause)
    {
        // Unpausing restores time scale, audio and full music volume; pausing stops vibration,
        // sets time scale to 0, pauses the listener and lowers the music by
        // settingsMusicVolumeModifier. In both cases, when a race exists, the IAttribute
        // components of every ship and of the player are enabled or disabled to match.
        if (!pause)
        { 
            Time.timeScale = 1f;
            AudioListener.pause = false;

            AudioSource source = MusicManager.Instance.getMusicSource();
            source.volume = MusicManager.Instance.MusicVolume;

        }
        else
        {
            GamePad.SetVibration( playerIndex, 0f, 0f );
            Time.timeScale = 0f;
            AudioListener.pause = true;


            AudioSource source = MusicManager.Instance.getMusicSource();
            source.volume = MusicManager.Instance.MusicVolume * settingsMusicVolumeModifier;
            // The music source keeps playing during the pause so the menu has music while
            // AudioListener.pause is set; it is started only if it had stopped.
            if (!source.isPlaying)
                source.Play();  //Set playing to prevent pause
        }

        if (Race.Instance)
        {
            foreach (IShip ship in Race.Instance.ShipsList)
            {
                foreach (IAttribute attribute in ship.GetComponents<IAttribute>())
                {
                    attribute.enabled = !pause;
                }
            }

            foreach (IAttribute attribute in Race.Instance.Player.GetComponents<IAttribute>())
            {
                attribute.enabled = !pause;
            }

            // Movement is toggled only when the player's body is not kinematic.
            if (!Race.Instance.Player.rigidbody.isKinematic)
            {
                Race.Instance.Player.MoveAttr.setEnabled(!pause);
            }
        }
    }

    
    
    public void backToMenu()
    {
        // Unpausing first brings back time scale 1 and the audio listener before the scene
        // changes.
        pauseGame(false);
        GamePad.SetVibration( playerIndex, 0f, 0f );

        // In the career, leaving mid-race records the race as forfeited.
        if (MenuModel.Instance.MenuMode == MenuModel.CAREER_MODE)
        {
            setWalkover();
        }

        // Frees unused assets and flags MenuModel to open the menu once the Preloader scene loads.
        Resources.UnloadUnusedAssets();
        MenuModel.Instance.LoadMenu = true;
        Application.LoadLevel("Preloader");
    }

    /// <summary>
    /// Forfeits the current race of the current cup: unlocks that race's track, gives career points
    /// by finishing order to each profiled rival in the queue and to the player for its place, then
    /// moves the cup on to its next race.
    /// </summary>
    private void setWalkover()
    {
        CupModel cup = MenuModel.Instance.career.getCurrentCup();
        MenuModel.Instance.races.getRaceByName(cup.currentRace().trackLevelName).Unlocked = true;

        // Stays at first place if no queue entry is taken as the player's.
        int playerPlace = 1;

        foreach (LapAttribute attribute in Race.Instance.Queue)
        {
            ProfileModel profile = MenuModel.Instance.profiles.getProfileByProfileName(attribute.ShipRef.name);
            if (profile != null && profile.profileName != "Player")
            {
                profile.CareerPoints += getPoints(attribute.getPlace());
            }
            else
            {
                // Entries with no profile are treated as the player too, so the last such entry
                // sets playerPlace.
                playerPlace = attribute.getPlace();
            }
        }

        //add player points
        ProfileModel model = MenuModel.Instance.profiles.player;
        model.CareerPoints += getPoints(playerPlace);

        cup.RaceIndex += 1;

    }

    /// <summary>
    /// Career points for a place: 1st gets 10, 2nd 7, 3rd 5, 4th 3, and any other place 0, so a
    /// player in 3rd gets 5.
    /// </summary>
    private int getPoints(int place)
    {
        switch (place)
        {
            case 1:
                return 10;
            case 2:
                return 7;
            case 3:
                return 5;
            case 4:
                return 3;
            default:
                return 0;
        }
    }

}
