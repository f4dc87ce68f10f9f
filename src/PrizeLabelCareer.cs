using UnityEngine;

public class PrizeLabelCareer : MonoBehaviour {

	public UILabel first;
	public UILabel second;
	public UILabel third;
	public UILabel first1;
	public UILabel second1;
	public UILabel third1;

	/// <summary>
	/// Assumes the current cup has at least three prize entries. Prize money is stored lowest
	/// place first, as CareerPanelGarage pays it: index 2 is first place.
	/// </summary>
	private void OnEnable() {
		if(MenuModel.Instance.career.CareerStarted) {
			first1.text = first.text = MenuModel.Instance.career.getCurrentCup().moneyForPlace[2].ToString("$#,#");
			second1.text = second.text = MenuModel.Instance.career.getCurrentCup().moneyForPlace[1].ToString("$#,#");
			third1.text = third.text = MenuModel.Instance.career.getCurrentCup().moneyForPlace[0].ToString("$#,#");
		}
	}
}
