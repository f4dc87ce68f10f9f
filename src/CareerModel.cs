/*
 * Holds career progress, money and the cup list, and each property setter saves its field to
 * PlayerPrefs; init reads them back and initializes each cup. The current cup is cups[CupIndex],
 * but only while the career is started. loadCup and resetCurrentCup choose or reset the cup and
 * clear the career points of every profile and of the player. loadLevel copies the current race's
 * laps, this mode and the cup difficulty to MenuModel, then loads the "Preloader" scene.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class CareerModel{
	public int modeID;

	public delegate void MoneyEventHandler(int money);
	public event MoneyEventHandler OnMoneyChange;
	
	protected float progress=0;

	protected int money;
	protected int moneyFromStore;

	protected bool careerStarted;
	protected int cupIndex=0;
	public int laps=1;
	public List<CupModel> cups=new List<CupModel>();
	public void init(){		
		careerStarted=PlayerPrefs.GetInt("CAREERSTARTED")==1;
		money=PlayerPrefs.GetInt("CAREERMONEY");
		moneyFromStore=PlayerPrefs.GetInt("CAREERMONEYSTORE");
		cupIndex=PlayerPrefs.GetInt("CAREERCUPINDEX");
		foreach (CupModel cup in cups) {
			cup.init();
		}
	}
	public bool CareerStarted {
		get {
			return careerStarted;
		}
		set {
			careerStarted = value;
			PlayerPrefs.SetInt("CAREERSTARTED",careerStarted?1:0);
		}
	}
	public int CupIndex {
		get {
			return cupIndex;
		}
		set {
			cupIndex = value;
			PlayerPrefs.SetInt("CAREERCUPINDEX",cupIndex);
		}
	}
	public int Money{
		get{ 
			return money;
		}
		set{
			money=value;
			if(OnMoneyChange!=null)
				OnMoneyChange(money);
			PlayerPrefs.SetInt("CAREERMONEY",money);
		}
	}
	public int MoneyFromStore {
		get {
			return moneyFromStore;
		}
		set {
			// Store money is kept as a running total, and only the increase is added to Money.
			// Example: raising the total from 100 to 150 adds 50 to Money and fires OnMoneyChange.
			int added=value-moneyFromStore;
			moneyFromStore = value;
			PlayerPrefs.SetInt("CAREERMONEYSTORE",moneyFromStore);
			Debug.Log("M "+money+" "+added);
			Money=money+added;
		}
	}
	
	public float Progress{
		get{return progress;}
		set{progress=value;}
	}
	
	public CupModel getCurrentCup(){
		// Returns null while no career is started, so loadLevel does nothing then.
		if(CareerStarted)
			return cups[CupIndex];
		return null;
	}
	public CupModel getCupModelByName(string name){
		foreach (CupModel model in cups) {
			if(model.name==name)
				return model;
		}
		return null;
	}
	public void setIndexCupByName(string name){
		// If no cup matches, CupIndex keeps its old value.
		for (int i = 0; i < cups.Count; i++) {
			if(cups[i].name==name){
				CupIndex=i;
				break;
			}
		}
		return;
	}
	public void resetCurrentCup(){
		getCurrentCup().resetCup();
		CareerStarted=false;
		foreach (ProfileModel profile in MenuModel.Instance.profiles.profiles) {
			profile.CareerPoints=0;
		}
		MenuModel.Instance.profiles.player.CareerPoints=0;
	}
	public void loadCup(string name){
		setIndexCupByName(name);
		CareerStarted=true;
		foreach (ProfileModel profile in MenuModel.Instance.profiles.profiles) {
			profile.CareerPoints=0;
		}
		MenuModel.Instance.profiles.player.CareerPoints=0;
		getCurrentCup().RaceIndex=0;
	}
	public void loadLevel(){
		CupModel cup=getCurrentCup();
		if(cup!=null){
			laps=cup.currentRace().Laps;
			MenuModel.Instance.MenuMode=modeID;
			MenuModel.Instance.difficultModel.DifficultLevelIndex=getCurrentCup().difficultLevel;
			Application.LoadLevel("Preloader");
        }
    }
	public bool unlockNextCup(){
		bool unlocked=false;
		// The index is clamped, so on the last cup it points at that same cup. The next cup is
		// unlocked only when the current one has at least one star.
		int index = Mathf.Clamp(cupIndex + 1, 0, cups.Count - 1);
		if (getCurrentCup().Stars>0 && !cups[index].Unlocked){
			unlocked=true;
			cups[index].Unlocked = true;
		}
		return unlocked;
	}
	public void unlockAll(){
		foreach (CupModel cup in cups) {
			cup.Unlocked=true;
		}
	}
}
