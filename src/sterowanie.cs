/*
 * Draws a test panel with buttons to start the server or join one, plus side-by-side labels
 * listing the server and client logs. It expects ServerTest and ClientTest on the same GameObject.
 * OnGUI can run several times per frame, and each call rebuilds both label strings.
 */
using UnityEngine;

public class sterowanie : MonoBehaviour {


    void OnGUI()
    {

        //
        //  SERVER PART
        //
        if (GUI.Button(new Rect(10, 10, 100, 30), "Start Server"))
        {
            GetComponent<ServerTest>().startServer();
        }

        //
        //  CLIENT PART
        //

        if (GUI.Button(new Rect(10, 50, 100, 30), "Join Server"))
        {
            GetComponent<ClientTest>().connect();
        }
        

        
        // Built from scratch each call, so new log entries appear on the next GUI pass.
        string serverMessages = "Server Messages:\n";
        foreach (string msg in GetComponent<ServerTest>().messages)
        {
            serverMessages += msg + "\n";
        }
        GUI.Label(new Rect(10, 100, 500, 500), serverMessages);


        string clientMessages = "Client Messages:\n";
        foreach (string msg in GetComponent<ClientTest>().messages)
        {
            clientMessages += msg + "\n";
        }
        GUI.Label(new Rect(520, 100, 500, 500), clientMessages);
    }

}
