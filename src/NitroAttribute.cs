/*
 * Runs a timed speed boost: start() launches the nitro coroutine, which raises the ship's movement
 * limits, switches the engine particles to mode 2, and after nitroLengthTime restores normal
 * movement through stop(). Running stays true and enabled false during the boost, so it cannot be
 * triggered again until something enables it.
 */
using UnityEngine;
using System.Collections;

public class NitroAttribute : IAttribute, IStartable {

    public int startSoundIndex;
    public int loopSoundIndex;
    public int stopSoundIndex;

    public float speedMultiplayer = 1.6f;
    public float nitroLengthTime = 10.0f;
    public float FOV = 120.0f;
    private bool end = false;

    private AudioSource loopSource;

    void Start(){
        loopSource = gameObject.AddComponent<AudioSource>();
        loopSource.loop = true;
        loopSource.playOnAwake = false;
        loopSource.clip = MusicManager.Instance.soundPool[loopSoundIndex];
    }

    public override void setEnabled(bool enable)
    {
        isEnable = enable;
        if (ship.HUD != null)
            ship.HUD.enableNitro(isEnable);
    }

    IEnumerator nitro() {
        // Top speed is maxSpeed scaled by speedMultiplayer; maxSpeed 200 with 1.6 gives 320.
        ship.setCurrentMovement(100.0f, 30.0f, FOV, ship.maxSpeed * speedMultiplayer);
		ship.getEngineParticles().setEngineParticles(2);
        setRunning(true);
        setEnabled(false);
        StartCoroutine(startSoundCoroutine());
        // Scaled time, so pausing the game also pauses the boost.
        yield return new WaitForSeconds(nitroLengthTime);
        end = true;
        stop();
    }

    public void start() {
        if (Time.timeScale > 0) {
            Debug.Log("START NITRO. RUNNING: " + isRunning()+" ENABLED: " + isEnabled());
            if (!isRunning() && isEnabled()) {
                StartCoroutine(nitro());
            }
        }
    }

    public void stop() {
        // Acts only after the timer has set end, so an early stop() call leaves the boost running.
        if(end) {
            end = false;
            setRunning(false);
            ship.setNormalMovement();
            ship.getEngineParticles().setEngineParticles(0);
            StartCoroutine(stopSoundCoroutine());
        }
    }

    IEnumerator startSoundCoroutine() {
        if (MusicManager.Instance)
            MusicManager.Instance.playContinued(MusicManager.Instance.soundPool[startSoundIndex]);
        yield return new WaitForSeconds(1.0f);
        // The loop starts one second after the start sound, at the sound volume of that moment.
        loopSource.volume = MusicManager.Instance.SoundVolume;
        loopSource.Play();
    }

    IEnumerator stopSoundCoroutine() {
        if (MusicManager.Instance)
            MusicManager.Instance.playContinued(MusicManager.Instance.soundPool[stopSoundIndex]);
        yield return new WaitForSeconds(1.0f);
        loopSource.Stop();
    }
}
