using UnityEngine;

public class PopupDialogQuickMenu : PopupDialog
{
	protected IQuickMenu quickMenu;
	
	public IQuickMenu QuickMenu
	{
		get{return quickMenu;}
		set{quickMenu = value;}
	}
	

	/// <summary>
	/// Hides the base Update: yes returns to the menu through quickMenu, which must be set before the
	/// popup opens.
	/// </summary>
	void Update () 
	{
		if(yes != null && yes.Clicked)
		{
			quickMenu.backToMenu();
			gameObject.SetActiveRecursively(false);
		}
		
		if(no != null && no.Clicked)
		{
			gameObject.SetActiveRecursively(false);
		}
	}
}
