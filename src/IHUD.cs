/// <summary>
/// The race display the ship and its attributes report to.
/// </summary>
public interface IHUD : IMenu {
	/// <summary>
	/// Since IHUD extends IMenu, every HUD can also be shown and hidden through show and hide.
	/// </summary>
	void setEnergyPercent(float percent);
	void setSpeedPercent(float percent);
	float getSpeedPercent();
	void setPoints(int points);
	void setCurrentLap(int lap);
	void setMaxLap(int lap);
	/// <summary>
	/// WaypointTrigger.completeLap calls this with the time of the lap just finished, which is the
	/// race time less every lap already recorded, not the total race time.
	/// </summary>
	void setTime(float time);
	void setBestLapTime(float time);
	void setPlace(int place);
	void setRacersCount(int count);
	void showTake(int index);
	void enableAutopilot(bool enable);
	void enableDeactivateAutopilot(bool enable);
	void enableMachinegun(bool enable);
	void enableRocketLauncher(bool enable);
	void enableNitro(bool enable);
	bool isTimeShowed();
	void setShowTime(bool showTime);
	void setTimeTrialMode(bool timeMode);
	bool isTimeTrialMode();
	void finalLapInfo();
	void ammoCounter(int ammo);
}
