/*
 * Sets up and runs one race. Start wires audio to MusicManager, builds the race description, and
 * then initRace spawns rivals and the player at the child spawn points. initRace also gives every
 * lap tracker its lap count, racer count and an opening place, and links each AI to the player.
 * startRace enables physics, movement, AI and lap tracking, then re-ranks ships four times a
 * second until the player finishes. endRace hands the player's ship to the autopilot and clears
 * the HUD. Other components reach the single instance through Instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Race : MonoBehaviour
{
    private IShip player;
    /// <summary>
    /// Lap trackers of all ships. RaceTimeChecker re-sorts it in place, so its order follows the
    /// current standings.
    /// </summary>
    private LapAttribute[] queue;
    private List<IShip> shipsList = new List<IShip>();
    private Transform shipContainer;

    public RaceType race;
    public string aiMainNodeName = "AI_main_waypoints";
    public float startTime;
    public GameObject watermarks;

    public HUDeX HUD;
    public SingleRaceStats singleRaceStats;
    public TimeStats timeRaceStats;
    public CareerStats careerRaceStats;

    private static Race _instance;
    public static Race Instance
    {
        get
        {
            return _instance;
        }
    }
    int startSoundIndex = 16;


    /// <summary>
    /// Difficulty targets: the player's energy attribute and each rival's AI attribute.
    /// </summary>
    public List<IDiffSwitchable> diffs = new List<IDiffSwitchable>();

    public RaceTimeChecker raceTimer = new RaceTimeChecker();


    void Start()
    {
        useGUILayout = false;

        MusicManager.Instance.setMusicSource(CameraControl.mainCamera.audio);
        MusicManager.Instance.setInterruptSoundsSource(CameraControl.subAudio1);
        MusicManager.Instance.setContinueSoundsSource(CameraControl.subAudio2);
        MusicManager.Instance.registerAudioSource(audio);

        // Set in Start, so Instance is null for anything reading it earlier.
        _instance = this;
        race = RaceType.raceFactory();
        race.init();
        shipsList.Clear();
        shipContainer = GameObject.Find("Ships").transform;
        
        
        initRace(); 
    } 

    IEnumerator checkingPlace()
    {
        // Re-ranks every 0.25 s and stops once the player has ended the race.
        while (!raceTimer.isPlayerEndedRace)
        {
            raceTimer.checkPlace();
            yield return new WaitForSeconds(0.25f);
        }
    }

    void initRace()
    {
        int position = 0;
        foreach (KeyValuePair<string, string> enemyShip in race.EnemiesNames)
        {
            setupRival(enemyShip, position++);
        }

        // The player takes the spawn point after the rivals. With RivalsCount 4 and three enemies,
        // rivals use points 0–2 and the player uses point 3.
        setupPlayer(race.PlayerName, race.RivalsCount-1);

        // Children come back in the order they were added, rivals first, so the opening places are
        // 1..n in spawn order with the player last.
        queue = shipContainer.GetComponentsInChildren<LapAttribute>();
        int place = 1;
        foreach (LapAttribute lap in queue)
        {
            lap.setMaxLap(race.Laps);
            lap.setMaxPlayers(queue.Length);
            lap.setPlace(place++);
        }

        if (MenuModel.Instance)
        {
            // Difficulty is applied only when the menu model exists.
            race.setDifficultLevel();
        }


        foreach (IShip ship in shipsList)
        {
            if (ship.AiAttr)
            {
                ship.AiAttr.setPlayer(player.transform);
                ship.getEngineParticles().SetupQuality();
            }
        }

        HUD.hide();

        // With watermarks present, the start is left to a later startRace call.
        if(watermarks == null)
            startRace();
    }

    IEnumerator startIntro()
    {
        yield return null;
    }

    public void setupPlayer(KeyValuePair<string, string> playerShip, int position)
    {
        // Each pair's Value is the Resources path of the prefab, and its Key becomes the object
        // name.
        GameObject playerObject = Instantiate(Resources.Load(playerShip.Value), transform.GetChild(position).position, transform.GetChild(position).rotation) as GameObject;
        if (playerObject)
        {
            playerObject.transform.parent = shipContainer;
            playerObject.name = playerShip.Key;

            player = playerObject.GetComponent<IShip>();
            player.minBreakSpeed = 0;
           
            // The camera follows the ship's viewer object.
            player.shipViewer.gameObject.AddComponent<WipeoutCamera>();
            player.shipViewer.gameObject.GetComponent<WipeoutCamera>().shipScript = player;
            player.target = player.GetComponentInChildren<AlphaTarget>();
            // The player keeps the AlphaTarget marker and drops MarkTarget; rivals do the reverse.
            Destroy(player.GetComponentInChildren<MarkTarget>());
            if (player.EnergyAttr)
                Destroy(player.EnergyAttr.healthBar);

            if (player.AiAttr)
                Destroy(player.AiAttr);

            if (MenuModel.Instance)
            {
                player.gameObject.AddComponent<MovementAttribute>();
            }

            if (MenuModel.Instance)
            {
                player.UseVibra = MenuModel.Instance.properties.Vibrations;
            }

            shipsList.Add(player);
            diffs.Add(player.EnergyAttr);

        }

    }

    public void setupRival(KeyValuePair<string, string> rivalShip, int position)
    {
        GameObject rivalObject = Instantiate(Resources.Load(rivalShip.Value), transform.GetChild(position).position, transform.GetChild(position).rotation) as GameObject;

        if (rivalObject)
        {
            IShip ship = rivalObject.GetComponent<IShip>();
            // Rivals lose the autopilot, nitro and points attributes and keep their AI.
            Destroy(ship.AutoAttr);
            Destroy(ship.NitroAttr);
            Destroy(ship.PointsAttr);

            rivalObject.transform.parent = shipContainer;
            rivalObject.name = rivalShip.Key;
            ship.target = rivalObject.GetComponentInChildren<MarkTarget>();
            Destroy(rivalObject.GetComponentInChildren<AlphaTarget>());

            shipsList.Add(ship);
            diffs.Add(ship.AiAttr);
        }
    }

    public void destoryWatermarks()
    {
        Destroy(watermarks);
    }

    public void startRace()
    {
        MusicManager.Instance.playContinued(MusicManager.Instance.soundPool[startSoundIndex]);
        
        if (HUD!=null)
        {
            StartCoroutine(HUD.timing());
            // The HUD is handed to the player here, so before the start the player's HUD reference
            // is not set from this class.
            player.HUD = HUD;
        }

        foreach (IEqualizer eq in IEqualizer.equalizers)
        {
            eq.initEqualizer();
        }

        StartCoroutine(checkingPlace());

        race.startRace();

        // Seconds since level load when the race began.
        startTime = Time.timeSinceLevelLoad;

        foreach (IShip ship in shipsList)
        {

            ship.rigidbody.isKinematic = false;

            foreach (IAttribute a in ship.GetComponents<IAttribute>())
            {

                // Only movement and AI attributes are switched on; other attributes keep their
                // state.
                if (a is MovementAttribute || a is AiMovementAttribute)
                {
                    a.setEnabled(true);
                }
            }

            if(ship.HUD!=null)
            {
                ship.HUD.setPlace(ship.LapAttr.getPlace());
                ship.HUD.setRacersCount(race.RivalsCount);
                ship.HUD.setCurrentLap(1);
                ship.HUD.setMaxLap(race.Laps);
                ship.HUD.show();
            }

            ship.LapAttr.setEnabled(true);
            // Every ship starts the race with energy 100.
            ship.EnergyAttr.setCurrentEnergy(100);
        }
    }

    public void endRace(IShip collidedShip)
    {
        // Places are recomputed first, so the finish order includes this latest state.
        raceTimer.checkPlace();

        if (player.HUD != null)
        {
            // player is not able to move ship
            player.MoveAttr.setEnabled(false);

            AutopilotAttribute autopilot = player.GetComponent<AutopilotAttribute>();
            if (autopilot != null)
            {
                // Enabled first so that start() passes its isEnabled check and drives the player's
                // ship on after the finish.
                autopilot.setEnabled(true);
                // start() stops an autopilot that is already running.
                if (!autopilot.isRunning())
                {
                    autopilot.start();
                }
            }
        }

        HUD.hide();
        HUD.enableDeactivateAutopilot(false);

        HUD.enableMachinegun(false);
        HUD.enableRocketLauncher(false);
        HUD.enableNitro(false);
        HUD.ammoCounter(0);

        race.endRace();
    }

    public IShip Player
    {
        get { return player; }
        set { player = value; }
    }

    public LapAttribute[] Queue
    {
        get { return queue; }
        set { queue = value; }
    }

    public List<IShip> ShipsList
    {
        get { return shipsList; }
        set { shipsList = value; }
    }
}
