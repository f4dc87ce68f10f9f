using UnityEngine;

public class PopupDialogQuickMenu : PopupDialog
{
	protected IQuickMenu qMenu;
	
	public IQuickMenu QuickMenu
	{
		get{return qMenu;}
		set{qMenu = value;}
	}
	

	/// <summary>
	/// Hides the base Update: yes returns to the menu through qMenu, which must be set before the
	/// popup opens.
	/// </summary>
	void Update () 
	{
		if(yes != null && yes.Clicked)
		{
			qMenu.backToMenu();
			gameObject.SetActiveRecursively(false);
		}
		
		if(no != null && no.Clicked)
		{
			gameObject.SetActiveRecursively(false);
		}
	}
}
