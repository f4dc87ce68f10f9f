/*
 * Base for garage panels: show and hide toggle the whole object tree, and subclasses may override
 * backButtonCheck, empty here.
 */
using UnityEngine;

public abstract class APanelGarage : MonoBehaviour
{
    public static MenuGarage mainController;		//static de la classe Menu Garage

    public MyButtonNGUI back;

    public virtual void show()
    {
        gameObject.SetActiveRecursively(true);
    }
    
    public virtual void hide()
    {
        gameObject.SetActiveRecursively(false);
    }

    public virtual void backButtonCheck()
    {

    }

}
