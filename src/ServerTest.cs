/*
 * Runs a server with Unity's legacy networking and keeps a log of the 20 newest messages, each
 * prefixed with the local time. On disconnect, a client's buffered RPCs and network objects are
 * removed, and quitting the application shuts the server down.
 */
using UnityEngine;
using System.Collections.Generic;

public class ServerTest : MonoBehaviour 
{
	public List<string> messages = new List<string>();
	public static int listenPort = 11000;

	public void startServer()
	{
        // Setup server
        // Parameters:
        //		MaxConnections
        //      Listen Port
        //   	Use NAT
        Network.InitializeServer(32, listenPort, true);
        addMessage("Server started with ip: " + Network.player.ipAddress.ToString());
	}

    void OnApplicationQuit() 
    {
        stopServer();
    }

    public void stopServer() {
        Network.Disconnect();
    }

	void OnPlayerConnected(NetworkPlayer player)
	{
		addMessage("Client connected.");
	}
	
	// Server function
	void OnPlayerDisconnected(NetworkPlayer player)
	{
		addMessage("Client " + player.ToString() + " disconnected.");
		
		// Clears the buffered RPCs and the network-instantiated objects of the player who left.
		Network.RemoveRPCs(player);
		Network.DestroyPlayerObjects(player);
	}

    public void addMessage(string message)
    {
        // Time parts are not zero-padded, so 9 h 5 min 3 s shows as 9:5:3.
        message = System.DateTime.Now.Hour.ToString() + ":" + System.DateTime.Now.Minute + ":" + System.DateTime.Now.Second + " " + message;

        messages.Add(message);
        // Drops the oldest entry once the log passes 20.
        if (messages.Count > 20)
        {
            messages.RemoveAt(0);
        }
    }
}
