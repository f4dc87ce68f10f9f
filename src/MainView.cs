/*
 * Draws the race HUD: speed and energy bars through OnGUI, and lap, place, points, time and
 * item-slot text through child GUI elements looked up by child name. Callers push values through
 * the IHUD setters, which store each value, rewrite the matching text and often play that
 * element's Animation2D. Coroutines do the per-frame work: drawing sizes the bar clip rects,
 * timing writes clock text from Race.Instance.startTime, and the blink loops step the flash
 * overlay index. Deactivation stops all of them and OnEnable restarts them, so show and hide drive
 * their lifetimes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainView : MonoBehaviour, IHUD, IStartable {
    public Texture2D energyBar;
    public Texture2D speedBar;

    public Texture2D[] flashBars;
    public Texture2D[] icons;
    public Rect speedPixelInset = new Rect();
    public Rect energyPixelInset = new Rect();

    /// <summary>
    /// Filled in Awake from direct children keyed by name. Two children with the same name make Add
    /// throw, and every fixed-key lookup below throws KeyNotFoundException if that child is absent.
    /// </summary>
    private Dictionary<string, Transform> hudElements = new Dictionary<string, Transform>();
    public float fadeTime = 2f;
    public float hpBlinkPercent = 0.2f;
    public float hpBlinkingSpeed = 0.05f;
    public float speedBlinkingSpeed = 0.1f;
    public float finalLapTimeInfo = 2f;
    public GUIElement finalLap;
    public GUIElement optionsButton;

    private bool showTime = true;

    private bool isTimeMode;
    private float speedPercent;
    private float energyPercent;
    private int points;
    private int currentLap;
    private int maxLaps;
    private float raceTime;
    private float raceTotalTime;
    private float bestLapTime;
    private int place;
    private int racers;

    Rect speedBarRect = new Rect();
    Rect energyBarRect = new Rect();
    Rect speedTextureRect = new Rect();
    Rect energyTextureRect = new Rect();

    private bool speedBlink = false;
    private bool metaTiming = false;
    private int speedBlinkIndex = 0;
    private bool hpBlink = false;
    private int hpBlinkIndex = 0;
    /// <summary>
    /// Seconds that a finished lap's time stays on screen after setTime; being private, it is not
    /// set from the inspector.
    /// </summary>
    private float metaTime = 2f;

    public Button nitroB;
    public Button gunB;
    public Button rocketsB;
    public Button pilotB;

    public AudioClip ping;
    public AudioClip pingStart;

    private void Awake() {
        useGUILayout = false;
        for (int i = 0; i < transform.childCount; i++) {
            hudElements.Add(transform.GetChild(i).name, transform.GetChild(i));
        }
        // The texture rects keep the full inset size while the group rects built in drawing shrink
        // in width, so the bar is clipped rather than stretched.
        speedTextureRect.width = speedPixelInset.width;
        speedTextureRect.height = speedPixelInset.height;
        energyTextureRect.width = energyPixelInset.width;
        energyTextureRect.height = energyPixelInset.height;

        // Buttons are found under fixed slot children; gun and rockets share the third slot and
        // the Fire key.
        pilotB = getHudElements()["1SLOT_ANIMATION"].Find("AUTOPILOT_BUTTON").GetComponent<Button>();
        pilotB.key = "Autopilot";
        nitroB = getHudElements()["2SLOT_ANIMATION"].Find("NITRO_BUTTON").GetComponent<Button>();
        nitroB.key = "Nitro";
        gunB = getHudElements()["3SLOT_ANIMATION"].Find("GUN_BUTTON").GetComponent<Button>();
        gunB.key = "Fire";
        rocketsB = getHudElements()["3SLOT_ANIMATION"].Find("ROCKETS_BUTTON").GetComponent<Button>();
        rocketsB.key = "Fire";


        // The options button gets this HUD as observer with key Back, while the item buttons get
        // their observers in OnEnable.
        optionsButton.GetComponent<Button>().observer = this;
        optionsButton.GetComponent<Button>().key = "Back";
    }

    private void OnEnable() {
        // Observers are rewired on every enable, and only when a race with a player exists;
        // otherwise the buttons keep whatever observers they had.
        if (Race.Instance && Race.Instance.Player) {
            nitroB.observer = Race.Instance.Player.NitroAttr;
            gunB.observer = Race.Instance.Player.WeaponAttr;
            rocketsB.observer = Race.Instance.Player.WeaponAttr;
            pilotB.observer = Race.Instance.Player.AutoAttr;
        }
        // Deactivating the object stops its coroutines, so each enable starts fresh drawing and
        // timing loops.
        StartCoroutine(drawing());
        StartCoroutine(timing());
        // Blinking that was on when the HUD was hidden goes on.
        if (hpBlink) {
            // The blink loops are started by name so that setEnergyPercent and setSpeedPercent can
            // stop them with StopCoroutine(string) before restarting.
            StartCoroutine("blinkHp");
        }
        if (speedBlink) {
            StartCoroutine("blinkSpeed");
        }
        // This cancels a final-lap banner, time window or start light left over from when the HUD
        // was hidden mid-display.
        finalLap.enabled = false;
        metaTiming = false;
        getHudElements()["START_RACE"].Find("4").guiTexture.enabled = false;

    }

    private IEnumerator drawing() {
        // Runs once per frame while active. Example: on a 1024-wide screen, an inset width of 200,
        // an inset x of -100 and a speedPercent of 0.25 give a group at x 412 with width 50, so
        // OnGUI shows the left quarter of the full-width bar.
        while (gameObject.active) {
            speedBarRect.x = Screen.width / 2 + speedPixelInset.x;
            speedBarRect.y = -speedPixelInset.height - speedPixelInset.y;
            speedBarRect.width = speedPixelInset.width * speedPercent;
            speedBarRect.height = speedPixelInset.height;
            energyBarRect.x = Screen.width / 2 + energyPixelInset.x;
            energyBarRect.y = -energyPixelInset.height - energyPixelInset.y;
            energyBarRect.width = energyPixelInset.width * energyPercent;
            energyBarRect.height = energyPixelInset.height;

            yield return null;
        }
    }

    private IEnumerator timing() {
        float time = 0;
        float lapTime = 0;
        while (gameObject.active && Race.Instance) {
            // Seconds since the race start; lapTime subtracts the accumulated lap totals to get the
            // current lap time.
            time = Time.timeSinceLevelLoad - Race.Instance.startTime;

            lapTime = time - raceTotalTime;

            if (isTimeMode) {
                // Example: startTime 10, timeSinceLevelLoad 75.5 and raceTotalTime 60 give time
                // 65.5 and lapTime 5.5, shown as 00:05:50. Minutes past 59 wrap because Hours is
                // not printed.
                System.TimeSpan span = System.TimeSpan.FromSeconds(lapTime);
                getHudElements()["TIME_ANIMATION"].Find("LAP_TIME_TEXT").guiText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", span.Minutes, span.Seconds, span.Milliseconds / 10);
                span = System.TimeSpan.FromSeconds(time);
                getHudElements()["TIME_ANIMATION"].Find("RACE_TIME_TEXT").guiText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", span.Minutes, span.Seconds, span.Milliseconds / 10);
            } else {
                if (showTime) {
                    System.TimeSpan span = System.TimeSpan.FromSeconds(lapTime);
                    getHudElements()["TIME_ANIMATION"].Find("TIME_TEXT").guiText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", span.Minutes, span.Seconds, span.Milliseconds / 10);
                }
                // This runs after the running lap time is written, so during the metaTiming window
                // the time from setTime replaces it in the same frame.
                if (metaTiming) {
                    System.TimeSpan span = System.TimeSpan.FromSeconds(raceTime);
                    getHudElements()["TIME_ANIMATION"].Find("TIME_TEXT").guiText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", span.Minutes, span.Seconds, span.Milliseconds / 10);
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// setTime starts this. It shows the time text for metaTime seconds through setShowTime, then
    /// sets showTime false, which in race mode switches back to the place display.
    /// </summary>
    private IEnumerator metaTimingCoroutine() {
        metaTiming = true;
        setShowTime(metaTiming);
        yield return new WaitForSeconds(metaTime);
        metaTiming = false;
        setShowTime(metaTiming);
    }

    void OnGUI() {
        if (Event.current.type != EventType.Repaint && Event.current.type != EventType.Layout) {
            return;
        }

        // The group clips the full-size texture to the width set in drawing, and while blinking
        // the flash texture is drawn on top with the same clip.
        GUI.BeginGroup(speedBarRect);
        GUI.DrawTexture(speedTextureRect, speedBar);
        if (speedBlink) {
            GUI.DrawTexture(speedTextureRect, flashBars[speedBlinkIndex]);
        }
        GUI.EndGroup();
        GUI.BeginGroup(energyBarRect);
        GUI.DrawTexture(energyTextureRect, energyBar);
        if (hpBlink) {
            GUI.DrawTexture(energyTextureRect, flashBars[hpBlinkIndex]);
        }
        GUI.EndGroup();
    }


    private IEnumerator blinkSpeed() {
        while (speedBlink) {
            // The index wraps modulo the flashBars length, so with 3 bars it goes 1, 2, 0, 1. The
            // loop exits at its first wake after speedBlink turns false.
            speedBlinkIndex = (speedBlinkIndex + 1) % flashBars.Length;
            yield return new WaitForSeconds(speedBlinkingSpeed);
        }
    }

    private IEnumerator blinkHp() {
        while (hpBlink) {
            hpBlinkIndex = (hpBlinkIndex + 1) % flashBars.Length;
            yield return new WaitForSeconds(hpBlinkingSpeed);
        }
    }

    public Dictionary<string, Transform> getHudElements() {
        return hudElements;
    }

    /// <summary>
    /// A null icon leaves the running take animation untouched; stopping first restarts the
    /// animation with the new icon.
    /// </summary>
    private void showTake(Texture2D icon) {

        if (icon) {
            Animation2D anim = getHudElements()["TAKE_ANIMATION"].GetComponent<Animation2D>();
            anim.stop();
            anim.icon = icon;
            anim.start();
        }
    }

    private void showAnimation(string animationName) {
        Transform element = null;
        // Names with no matching child are ignored.
        if (hudElements.TryGetValue(animationName, out element)) {
            element.GetComponent<Animation2D>().start();
        }
    }

    public void setEnergyPercent(float percent) {

        energyPercent = percent;

        // The threshold is inclusive: with hpBlinkPercent 0.2, the values 0.2 and 0.15 start
        // blinking and 0.21 stops it. The hpBlink check keeps repeated low values from restarting
        // the loop.
        if (energyPercent <= hpBlinkPercent && hpBlink == false) {
            hpBlink = true;
            // If inactive, hpBlink is still set, and OnEnable starts the blinking. A blink loop
            // still waiting from an earlier run is replaced.
            if (gameObject.active) {
                StopCoroutine("blinkHp");
                StartCoroutine("blinkHp");
            }
        }
        if (energyPercent > hpBlinkPercent) {
            hpBlink = false;
        }
    }

    public float getEnergyPercent() {
        return energyPercent;
    }

    public void setSpeedPercent(float percent) {

        // The value is squared before it is stored and drawn, so an input of 0.5 draws a
        // quarter-width bar. Blinking needs exactly 1, which only inputs of 1 and -1 reach.
        speedPercent = percent * percent;

        if (speedPercent == 1f && speedBlink == false) {
            speedBlink = true;
            if (gameObject.active) {
                StopCoroutine("blinkSpeed");
                StartCoroutine("blinkSpeed");
            }
        }

        if (speedPercent < 1f) {
            speedBlink = false;
        }
    }

    public float getSpeedPercent() {
        return speedPercent;
    }

    public void setPoints(int points) {
        this.points = points;
        // Padded to five digits, so 42 shows as 00042.
        getHudElements()["POINTS_ANIMATION"].Find("POINTS_TEXT").guiText.text = string.Format("{0:00000}", points);
        showAnimation("POINTS_ANIMATION");
    }

    public int getPoints() {
        return points;
    }

    public void setCurrentLap(int lap) {
        currentLap = lap;
        // With maxLaps 0 or less only the current lap is shown, such as 2; otherwise the text
        // reads like 2/5.
        if (maxLaps > 0) {
            getHudElements()["LAP_ANIMATION"].Find("LAP_TEXT").guiText.text = currentLap.ToString() + "/" + maxLaps.ToString();
        } else {
            getHudElements()["LAP_ANIMATION"].Find("LAP_TEXT").guiText.text = currentLap.ToString();
        }
        showAnimation("LAP_ANIMATION");
    }

    public int getCurrentLap() {
        return currentLap;
    }

    public void setMaxLap(int lap) {
        maxLaps = lap;
        if (maxLaps > 0) {
            getHudElements()["LAP_ANIMATION"].Find("LAP_TEXT").guiText.text = currentLap.ToString() + "/" + maxLaps.ToString();
        }
    }

    public int getMaxLap() {
        return maxLaps;
    }

    public void setTime(float time) {
        raceTime = time;
        // raceTotalTime grows by time and timing subtracts it, so the lap clock drops by that
        // amount. setTotalTime overwrites the sum instead.
        raceTotalTime += time;
        StartCoroutine(metaTimingCoroutine());
    }

    public float getTime() {
        return raceTime;
    }

    public void setTotalTime(float time) {
        raceTotalTime = time;
    }

    public float getTotalTime() {
        return raceTotalTime;
    }

    public void setBestLapTime(float time) {
        bestLapTime = time;
    }

    public void setPlace(int place) {
        this.place = place;
        // In time-trial mode the place text is hidden, so it is neither updated nor animated. The
        // stored place is still used by setRacersCount.
        if (!isTimeMode) {
            getHudElements()["TIME_ANIMATION"].Find("PLACE_TEXT").guiText.text = place.ToString() + "/" + racers.ToString();
            showAnimation("TIME_ANIMATION");
        }
    }

    public void setRacersCount(int racers) {
        this.racers = racers;
        if (!isTimeMode) {
            getHudElements()["TIME_ANIMATION"].Find("PLACE_TEXT").guiText.text = place.ToString() + "/" + racers.ToString();
        }
    }

    public int getRacersCount() {
        return racers;
    }

    public void showTake(int index) {
        // An index past the end of icons is ignored.
        if (icons.Length > index) {
            showTake(icons[index]);
        }
    }

    public void enableAutopilot(bool enable) {
        // Both autopilot methods toggle the same element; this one tints it gray and
        // enableDeactivateAutopilot tints it white.
        pilotB.Element.color = Color.gray;
        pilotB.Element.enabled = enable;
        if (enable) {
            showAnimation("1SLOT_ANIMATION");
        }
    }

    public void enableDeactivateAutopilot(bool enable) {
        pilotB.Element.enabled = enable;
        pilotB.Element.color = Color.white;
        if (enable) {
            showAnimation("1SLOT_ANIMATION");
        }
    }

    /// <summary>
    /// Each enable method plays its slot animation only when turning the button on; turning it off
    /// just hides it.
    /// </summary>
    public void enableMachinegun(bool enable) {
        gunB.Element.enabled = enable;
        if (enable) {
            showAnimation("3SLOT_ANIMATION");
        }
    }

    public void enableRocketLauncher(bool enable) {
        rocketsB.Element.enabled = enable;
        if (enable) {
            showAnimation("3SLOT_ANIMATION");
        }
    }

    public void enableNitro(bool enable) {
        nitroB.Element.enabled = enable;
        if (enable) {
            showAnimation("2SLOT_ANIMATION");
        }
    }

    public void show() {
        // Deactivating stops every coroutine here, including the blink loops and the metaTiming
        // window; activating again runs OnEnable.
        gameObject.SetActiveRecursively(true);
    }

    public void hide() {
        gameObject.SetActiveRecursively(false);
    }

    public bool isTimeShowed() {
        return showTime;
    }

    public void setTimeTrialMode(bool timeMode) {
        isTimeMode = timeMode;
        if (isTimeMode) {
            // Time trial hides the place text and the single time text and shows separate lap and
            // race clocks. The final setShowTime(false) only stores the flag in time trial and
            // shows the place view otherwise.
            getHudElements()["TIME_ANIMATION"].Find("PLACE_ICON").guiTexture.enabled = false;
            getHudElements()["TIME_ANIMATION"].Find("TIME_ICON").guiTexture.enabled = false;
            getHudElements()["TIME_ANIMATION"].Find("PLACE_TEXT").guiText.enabled = false;
            getHudElements()["TIME_ANIMATION"].Find("TIME_TEXT").guiText.enabled = false;
            getHudElements()["TIME_ANIMATION"].Find("LAP_TIME").guiText.enabled = true;
            getHudElements()["TIME_ANIMATION"].Find("LAP_TIME_TEXT").guiText.enabled = true;
            getHudElements()["TIME_ANIMATION"].Find("RACE_TIME").guiText.enabled = true;
            getHudElements()["TIME_ANIMATION"].Find("RACE_TIME_TEXT").guiText.enabled = true;
        }  else {
            getHudElements()["TIME_ANIMATION"].Find("LAP_TIME").guiText.enabled = false;
            getHudElements()["TIME_ANIMATION"].Find("LAP_TIME_TEXT").guiText.enabled = false;
            getHudElements()["TIME_ANIMATION"].Find("RACE_TIME").guiText.enabled = false;
            getHudElements()["TIME_ANIMATION"].Find("RACE_TIME_TEXT").guiText.enabled = false;
        }
        setShowTime(false);
    }

    public bool isTimeTrialMode() {
        return isTimeMode;
    }

    public void setShowTime(bool showTime) {

        this.showTime = showTime;

        if (!isTimeMode) {
            // metaTiming keeps the time view up even when false is passed, so a finished lap's
            // time is not cut short.
            if (this.showTime || metaTiming) {
                getHudElements()["TIME_ANIMATION"].Find("PLACE_ICON").guiTexture.enabled = false;
                getHudElements()["TIME_ANIMATION"].Find("TIME_ICON").guiTexture.enabled = true;
                getHudElements()["TIME_ANIMATION"].Find("PLACE_TEXT").guiText.enabled = false;
                getHudElements()["TIME_ANIMATION"].Find("TIME_TEXT").guiText.enabled = true;
            } else {
                getHudElements()["TIME_ANIMATION"].Find("PLACE_ICON").guiTexture.enabled = true;
                getHudElements()["TIME_ANIMATION"].Find("TIME_ICON").guiTexture.enabled = false;
                getHudElements()["TIME_ANIMATION"].Find("PLACE_TEXT").guiText.enabled = true;
                getHudElements()["TIME_ANIMATION"].Find("TIME_TEXT").guiText.enabled = false;
            }
        }
    }

    public void showLastLight(float time) {
        StartCoroutine(greenLightCoroutine(time));
    }

    public void finalLapInfo() {
        // Does nothing when no finalLap element is assigned; otherwise it shows the element for
        // finalLapTimeInfo seconds.
        if (finalLap) {
            finalLap.enabled = true;
            StartCoroutine(finalLapCoroutine());
        }
    }

    public void ammoCounter(int ammo) {
        // Zero or negative ammo hides the counter, and any positive count shows and updates it.
        if (ammo > 0) {
            if (!getHudElements()["3SLOT_ANIMATION"].Find("AMMO_TEXT").guiText.enabled) {
                getHudElements()["3SLOT_ANIMATION"].Find("AMMO_TEXT").guiText.enabled = true;
            }
            getHudElements()["3SLOT_ANIMATION"].Find("AMMO_TEXT").guiText.text = ammo.ToString();
        } else {
            getHudElements()["3SLOT_ANIMATION"].Find("AMMO_TEXT").guiText.enabled = false;
        }
    }

    private IEnumerator finalLapCoroutine() {
        yield return new WaitForSeconds(finalLapTimeInfo);
        finalLap.enabled = false;
    }

    IEnumerator greenLightCoroutine(float time) { 
        // The child named 4 under START_RACE is shown for the given seconds. OnEnable also hides
        // it, so hiding the HUD cuts the light short.
        getHudElements()["START_RACE"].Find("4").guiTexture.enabled = true;
        
        yield return new WaitForSeconds(time);
        
        getHudElements()["START_RACE"].Find("4").guiTexture.enabled = false;
    }

    /// <summary>
    /// start and stop have empty bodies, so IStartable calls have no effect on this HUD.
    /// </summary>
    public void start() {
        
    }

    public void stop() {
    }
}
