/*
 * Runs the main menu screen. On start it shows the selected ship, shows and tracks career money,
 * and plays a random playlist track through the main camera's audio. It also reopens the panel of
 * the mode the menu was left in. Other buttons open external pages or quit the application. The
 * money handler is added in Start and removed in OnDestroy.
 */
using UnityEngine;

public class MainGarage : MonoBehaviour
{

	public PlayerShipGarage garage;

	public UIButtonTween career;
	public UIButtonTween single;
	public UIButtonTween time;
	public TweenPosition mainTween;
	
	public UILabel moneyLabel;

	public string f3SteamUrl = "https://store.steampowered.com/app/1761870/FLASHOUT_3/";
	public string f3GogUrl   = "https://www.gog.com/pl/game/flashout_3";
	public string facebookUrl = "http://www.facebook.com/pages/ExampleStudio/000000000000000?ref=hl";
	public string moreGamesUrl = "http://studio.example/?page_id=9";
	public string steamJujuUrl = "https://store.steampowered.com/developer/examplestudio";
	public string gogJujuUrl   = "https://www.gog.com/pl/games?developers=example-studio";
	
	// Use this for initialization
	void Start ()
	{
		garage.showSelected();
		SetMoney(MenuModel.Instance.career.Money);
		// Paired with the removal in OnDestroy, so the career model stops calling SetMoney once
		// this screen is gone.
		MenuModel.Instance.career.OnMoneyChange += OnMoneyChange;
		MusicManager.Instance.setMusicSource(Camera.main.audio);
		MenuModel.Instance.playlist.selectRandom();
		MenuModel.Instance.playlist.playCurrent();
		// The career, single and time modes reopen the career, single or time panel, and its button's tag moves
		// navigation there; any other value leaves the main menu as it is.
		switch(MenuModel.Instance.MenuMode)
		{
		case MenuModel.CAREER_MODE:
			mainTween.Play(true);
			career.Play(true);
			career.GetComponent<GamepadNavigationSection>().OnClick();
			break;
		case MenuModel.SINGLE_MODE:
			mainTween.Play(true);
			single.Play(true);
			single.GetComponent<GamepadNavigationSection>().OnClick();
			break;
		case MenuModel.TIME_MODE:
			mainTween.Play(true);
			time.Play(true);
			time.GetComponent<GamepadNavigationSection>().OnClick();
			break;
		}
	}
	
	void OnDestroy()
	{
		MenuModel.Instance.career.OnMoneyChange -= OnMoneyChange;
	}

	public void openFacebookUrl()
	{
		Application.OpenURL(facebookUrl);
	}

	public void openF3SteamUrl()
	{
		Application.OpenURL(f3GogUrl);
	}

	public void openMoreGamesUrl()
	{
		Application.OpenURL(gogJujuUrl);
	}
	
	public void quitGame()
	{
		Application.Quit();
	}
	
	private void OnMoneyChange(int money)
	{
		SetMoney(money);
	}
	
	private void SetMoney(int money)
	{
		// The "$#,#" format prints no digits for zero and would give just "$", so zero is written
		// out by hand; e.g. 12500 shows as $12,500.
		if(money != 0)
			moneyLabel.text = money.ToString("$#,#");
		else
			moneyLabel.text = "$0";
	}
}
