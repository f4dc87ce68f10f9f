/*
 * Logs and quits the application on click; Application.Quit has no effect in the editor.
 */
using UnityEngine;

public class QuitGame : MonoBehaviour
{
    public void OnClick()
    {
        Debug.Log("QUIT");
        Application.Quit();
    }	
}
