/*
 * Heads-up display that implements IHUD. Race code pushes values through the setters, which cache
 * them in fields and redraw the matching labels, bars and buttons. A coroutine started in OnEnable
 * rewrites the lap, split and race time labels every frame, until the object goes inactive or no
 * race exists. setTime records a finished lap: it moves the start point of the lap timer and shows
 * that lap's time for metaTime seconds through showMetaTiming. Which of the position, split and
 * time nodes is visible depends on the time-trial flag, which must be set before show is called.
 */
using UnityEngine;
using System;
using System.Collections;

public class HUDeX : MonoBehaviour, IHUD {
	public GameObject hudAlpha;

	private bool isTimetrialMode;
	
	public GameObject positionNode;
	public UILabel positionLabel;

	public GameObject timePositionNode;
	public UILabel timePositionLabel;

	public GameObject timeNode;
	public UILabel lapTimeLabel;
	public UILabel raceTimeLabel;
	
	public UILabel lapsLabel;
	
	public UIFilledSprite speedSlider;
	public int speedSliceCount;
	public UIFilledSprite energySlider;
	public int energySliceCount;

	public UISlider blinkingSpeedSlider;
	public UISlider blinkingEnergySlider;
	
	private float speedPercent;
	private float energyPercent;
	public float energyBlinkValue = 0.3f;
	public float metaTime = 1.0f;
	
	public UILabel pointsLabel;

	public GameObject takeAnimation;
	public UISprite takeIcon;
	private TweenAlpha takeIconAnimation;
	public string[] takeIconNames;
	private TweenAlpha[] takeAnimations;
	public UILabel ammoLabel;
	
	public UISlicedSprite gunButton;
	public GameObject weaponAnimation;
	private TweenAlpha[] weaponAnimations;
	public UISlicedSprite rocketsButton;
	
	public UISlicedSprite autopilotButton;
	public GameObject autopilotAnimation;
	private TweenAlpha[] autopilotAnimations;
	
	public UISlicedSprite nitroButton;
	public GameObject nitroAnimation;
	private TweenAlpha[] nitroAnimations;

	public TweenAlpha finalLap;
	
	private int place = 1;
	private int racers = 1;
	private int laps = 1;
	private int maxLaps = 1;
	
	private float raceTime = 0f;
	private float raceTotalTime = 0f;
	private float bestLapTime = 0f;
	
	private bool showTime = false;
	private bool showMeta = false;

	public QuickMenu quickMenu;
	
	/// <summary>
	/// AudioListener.pause is global and stays set across scene loads. Clearing it here keeps a new
	/// race from starting silent after the career results screen has paused it.
	/// </summary>
	private void Awake() {
		if(AudioListener.pause) {
			AudioListener.pause = false;
		}
	}

	/// <summary>
	/// Caches every TweenAlpha on each animation object. The show and enable methods below use
	/// these arrays, so they must not run before Start.
	/// </summary>
	private void Start() {
		takeAnimations = takeAnimation.GetComponents<TweenAlpha>();
		takeIconAnimation = takeIcon.GetComponent<TweenAlpha>();
		weaponAnimations = weaponAnimation.GetComponents<TweenAlpha>();
		autopilotAnimations = autopilotAnimation.GetComponents<TweenAlpha>();
		nitroAnimations = nitroAnimation.GetComponents<TweenAlpha>();
	}

	/// <summary>
	/// Starts the timing loop again on every enable, because disabling the object ends the loop.
	/// </summary>
	private void OnEnable() {
		StartCoroutine(timing());
	}
	
	/// <summary>
	/// With one racer only the place is shown, as "1". With more racers it shows place over total,
	/// as "2/6".
	/// </summary>
	private void setPosition() {
		if(racers > 1) {
			positionLabel.text = String.Format("{0}/{1}", place, racers);
		}
		else {
			positionLabel.text = String.Format("{0}", place);
		}
	}
	
	private void setLaps() {
		lapsLabel.text = String.Format("{0}/{1}", laps, maxLaps);
	}

	private void updateSpeedSlider() {
		float newPercentValue = GetTargetSlicePercentValue(speedPercent, speedSliceCount);
		speedSlider.fillAmount = newPercentValue;
	}
	
	private void updateEnergySlider() {
		float newPercentValue = GetTargetSlicePercentValue(energyPercent, energySliceCount);
		energySlider.fillAmount = newPercentValue;
	}
	
	/// <summary>
	/// Rounds down to a whole slice so the bars move in steps. For example, 0.47 with 10 slices
	/// gives slice 4 and a fill of 0.4. sliceCount must be above zero.
	/// </summary>
	private float GetTargetSlicePercentValue(float currentPercent, int sliceCount) {
		int slice = (int)(currentPercent * sliceCount);
		float target = ((float)(slice))/sliceCount;
		return target;
	}
	
	/// <summary>
	/// time counts from the race start. Subtracting raceTotalTime, the sum of finished laps, gives
	/// the running lap time. Each label shows minutes, seconds and hundredths (Milliseconds / 10);
	/// TimeSpan.Minutes leaves out whole hours.
	/// </summary>
	public IEnumerator timing() {
		float time = 0.0f;
		float lapTime = 0.0f;
		while(gameObject.active && Race.Instance) {
			time = Time.timeSinceLevelLoad - Race.Instance.startTime;
			lapTime = time - raceTotalTime; 
			TimeSpan span = TimeSpan.FromSeconds(lapTime);
			lapTimeLabel.text = String.Format("LAP: {0:D2}:{1:D2}:{2:D2}", span.Minutes,span.Seconds,span.Milliseconds/10);
			
			// While the split is shown, the split label holds the last finished lap instead of the
			// running lap.
			if(showMeta) {
				span = TimeSpan.FromSeconds(raceTime);
			}
			timePositionLabel.text = String.Format("{0:D2}:{1:D2}:{2:D2}", span.Minutes,span.Seconds,span.Milliseconds/10);
			
			span = TimeSpan.FromSeconds(time);
			raceTimeLabel.text = String.Format("RACE: {0:D2}:{1:D2}:{2:D2}", span.Minutes,span.Seconds,span.Milliseconds/10);
			yield return null;
		}
	}
	
	/// <summary>
	/// Shows the split for metaTime seconds. If calls overlap, each one hides the split when its
	/// own wait ends.
	/// </summary>
	private IEnumerator showMetaTiming() {
		showMeta = true;
		setShowTime(true);
		yield return new WaitForSeconds(metaTime);
		setShowTime(false);
		showMeta = false;
	}

	private void shoot() {
		Race.Instance.Player.WeaponAttr.start();
	}

	private void stopShoot() {
		Race.Instance.Player.WeaponAttr.stop();
	}

	private void autopilot() {
		Race.Instance.Player.AutoAttr.start();
	}

	private void nitro() {
		Race.Instance.Player.NitroAttr.start();
	}

	#region Interface Implementation
	
	#region Setters & Getters
	
	public void setEnergyPercent(float percent) {
		energyPercent = percent;
		updateEnergySlider();
	}
	
	/// <summary>
	/// The value is squared, so half speed fills a quarter of the bar (0.5 → 0.25). getSpeedPercent
	/// returns this squared value.
	/// </summary>
	public void setSpeedPercent(float percent) {
		speedPercent = percent*percent;
		updateSpeedSlider();
	}

	public float getSpeedPercent() {
		return speedPercent;
	}
	
	/// <summary>
	/// Pads the number with zeros to five digits, so 42 becomes 00042.
	/// </summary>
	public void setPoints(int points) {
		pointsLabel.text = String.Format("{0:00000}", points);
	}
	
	public void setCurrentLap(int lap) {
		laps = lap;
		setLaps();
	}
	
	public void setMaxLap(int lap) {
		maxLaps = lap;
		setLaps();
	}	
	
	/// <summary>
	/// Takes the time of a finished lap. Adding it to raceTotalTime makes the lap timer in timing
	/// start again from zero.
	/// </summary>
	public void setTime(float time) {
		raceTime = time;
		raceTotalTime += time;
		StartCoroutine(showMetaTiming());
	}
	
	/// <summary>
	/// Replaces the sum outright. Later calls to setTime add onto this value.
	/// </summary>
	public void setTotalTime(float time) {
		raceTotalTime = time;
	}
	
	public void setBestLapTime(float time) {
		bestLapTime = time;
	}
	
	public void setPlace(int place) {
		this.place = place;
		setPosition();
	}
	
	public void setRacersCount(int racers) {
		this.racers = racers;
		setPosition();
	}
	
	/// <summary>
	/// index picks a sprite name from takeIconNames and must be within its bounds.
	/// </summary>
	public void showTake(int index) {
		foreach(TweenAlpha animation in takeAnimations) {
			animation.Play(true);
			animation.Reset();
		}
		takeIcon.spriteName = takeIconNames[index];
		takeIconAnimation.Play(true);
		takeIconAnimation.Reset();
	}
	
	/// <summary>
	/// When disabling, the button is hidden only if it is at full alpha. This leaves the half-alpha
	/// state set by enableDeactivateAutopilot unchanged, and the collider stays on.
	/// </summary>
	public void enableAutopilot(bool enable) {
		if(enable && !Race.Instance.raceTimer.isPlayerEndedRace) {
			autopilotButton.collider.enabled = true;
			autopilotButton.alpha = 1f;
			foreach(TweenAlpha animation in autopilotAnimations) {
				animation.Play(true);
				animation.Reset();
			}
		}
		else if(autopilotButton.alpha == 1f) {
			autopilotButton.alpha = 0f;
		}
	}

	/// <summary>
	/// While the race runs, this dims the button to half alpha. Disabling hides the button and
	/// turns its collider off.
	/// </summary>
	public void enableDeactivateAutopilot(bool enable) {
		if(enable && !Race.Instance.raceTimer.isPlayerEndedRace) {
			autopilotButton.alpha = 0.5f;
		}
		else {
			autopilotButton.alpha = 0f;
			autopilotButton.collider.enabled = false;
		}
	}
	
	public void enableMachinegun(bool enable) {
		if(enable && !Race.Instance.raceTimer.isPlayerEndedRace) {
			gunButton.collider.enabled = true;
			gunButton.alpha = 1f;
			foreach(TweenAlpha animation in weaponAnimations) {
				animation.Play(true);
				animation.Reset();
			}
		}
		else {
			gunButton.collider.enabled = false;
			gunButton.alpha = 0f;
		}
	}

	/// <summary>
	/// Plays the same weaponAnimations as the gun.
	/// </summary>
	public void enableRocketLauncher(bool enable) {
		if(enable && !Race.Instance.raceTimer.isPlayerEndedRace) {
			rocketsButton.collider.enabled = true;
			rocketsButton.alpha = 1f;
			foreach(TweenAlpha animation in weaponAnimations) {
				animation.Play(true);
				animation.Reset();
			}
		}
		else {
			rocketsButton.collider.enabled = false;
			rocketsButton.alpha = 0f;
		}
	}

	
	public void enableNitro(bool enable) {
		if(enable && !Race.Instance.raceTimer.isPlayerEndedRace) {
			nitroButton.collider.enabled = true;
			nitroButton.alpha = 1f;
			foreach(TweenAlpha animation in nitroAnimations) {
				animation.Play(true);
				animation.Reset();
			}
		}
		else {
			nitroButton.collider.enabled = false;
			nitroButton.alpha = 0f;
		}
	}
	
	/// <summary>
	/// Time trial shows only the time node; the other modes show the place node.
	/// </summary>
	public void show() {
		hudAlpha.SetActiveRecursively(true);
		if(isTimetrialMode) {
			positionNode.SetActiveRecursively(false);
			timePositionNode.SetActiveRecursively(false);
			timeNode.SetActiveRecursively(true);
		}
		else {		
			positionNode.SetActiveRecursively(true);
			timePositionNode.SetActiveRecursively(false);
			timeNode.SetActiveRecursively(false);
		}
	}
	
	public void hide() {
		hudAlpha.SetActiveRecursively(false);
	}

	public bool isTimeShowed() {
		return showTime;
	}
	#endregion

	public void setTimeTrialMode(bool timeMode) {
		isTimetrialMode = timeMode;
	}

	public bool isTimeTrialMode() {
		return isTimetrialMode;
	}

	/// <summary>
	/// Does nothing in time trial, where the time node stays visible. Otherwise it swaps the place
	/// node for the split node.
	/// </summary>
	public void setShowTime(bool showTime) {
		if(!isTimetrialMode) {
			this.showTime = showTime;
			if(showTime) {
				positionNode.SetActiveRecursively(false);
				timePositionNode.SetActiveRecursively(true);
				timeNode.SetActiveRecursively(false);
			}
			else {
				positionNode.SetActiveRecursively(true);
				timePositionNode.SetActiveRecursively(false);
				timeNode.SetActiveRecursively(false);
			}
		}
	}

	public void finalLapInfo() {
		finalLap.Play(true);
		finalLap.Reset();
	}	
	
	/// <summary>
	/// The label is hidden when ammo is zero or once the player has finished the race.
	/// </summary>
	public void ammoCounter(int ammo) {
		if(ammo > 0 && !Race.Instance.raceTimer.isPlayerEndedRace) {
			ammoLabel.alpha = 1f;
			ammoLabel.text = ammo.ToString();
		}
		else {
			ammoLabel.alpha = 0f;
		}
	}

	#endregion
}
