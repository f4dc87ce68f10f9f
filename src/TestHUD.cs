/*
 * Implements IHUD with no effect: every setter, toggle and action method has an empty body and
 * every getter returns 0 or false, so code that talks to an IHUD can run without any HUD objects.
 */
using UnityEngine;

public class TestHUD : MonoBehaviour, IHUD {

	#region IHUD implementation
	
	public void setEnergyPercent (float percent)
	{
	}

	public float getEnergyPercent ()
	{
		// Setters keep nothing, so a value passed to setEnergyPercent or any other setter reads
		// back as 0.
		return 0;
	}

	public void setSpeedPercent (float percent)
	{
	}

	public float getSpeedPercent ()
	{
		return 0;
	}

	public void setPoints (int points)
	{
	}

	public int getPoints ()
	{
		return 0;
	}

	public void setCurrentLap (int lap)
	{
	}

	public int getCurrentLap ()
	{
		return 0;
	}

	public void setMaxLap (int lap)
	{
	}

	public int getMaxLap ()
	{
		return 0;
	}

	public void setTime (float time)
	{
	}

	public float getTime ()
	{
		return 0;
	}

	public void setTotalTime (float time)
	{
	}

	public float getTotalTime ()
	{
		return 0;
	}

	public void setBestLapTime (float time)
	{
	}
	
	public float getBestLapTime() {
		return 0;
	}

	public void setPlace (int place)
	{
	}

	public int getPlace ()
	{
		return 0;
	}

	public void setRacersCount (int racers)
	{
	}

	public int getRacersCount ()
	{
		return 0;
	}

	public void showTake (int index)
	{
	}

	#endregion

	#region IHUD item buttons

	public void enableAutopilot (bool enable)
	{
	}

    public void enableDeactivateAutopilot(bool enable)
    {
    }

    public void enableMachinegun(bool enable)
    {
    }

    public void enableRocketLauncher(bool enable)
    {
    }

    public void enableNitro(bool enable)
    {
    }

	#endregion

	#region IMenu implementation


	/// <summary>
	/// Unlike MainView, show and hide leave the game object's active state alone.
	/// </summary>
	public void show ()
	{
	}

	public void hide ()
	{
	}

	#endregion

    public bool isTimeShowed()
    {
        // Returns false even after setShowTime(true), and isTimeTrialMode likewise ignores
        // setTimeTrialMode.
        return false;
    }

    public void setTimeTrialMode(bool timeMode)
    {
    }

    public bool isTimeTrialMode()
    {
        return false;
    }

    public void setShowTime(bool showTime)
    {
      
    }

    public void showLastLight(float time)
    {
   
    }

    public void finalLapInfo()
    {
    }

    public void ammoCounter(int ammo) {
    }
}
