/*
 * Runs the client side of Unity's legacy networking: connect opens a connection to server_name on
 * ServerTest.listenPort, and the network callbacks write timestamped lines into a rolling log.
 * Once the peer reports itself as a client, Update calls OnNetworkLoadedLevel a single time,
 * guarded by the loaded flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClientTest : MonoBehaviour {
	
	// server address
	[SerializeField]
	private string server_name="192.168.1.72";
	
	private bool loaded;
	
	// list messages    
	public List<string> messages=new List<string>();

	public GameObject ship;

	// connect to server
	public void connect()
	{
		Network.Connect(server_name,ServerTest.listenPort);
		addMessage("Client started.");
	}
	
	// message log
	public void addMessage(string message)
	{
		// The time parts are not zero-padded, so 9:05:03 is written as 9:5:3.
		message=System.DateTime.Now.Hour+":"+System.DateTime.Now.Minute+":"+System.DateTime.Now.Second+" "+message;
		messages.Add(message);
		// Dropping the oldest entry caps the log at 20 lines: the 21st message pushes out the
		// first.
		if (messages.Count>20)
			messages.RemoveAt(0);
	}

	// stop on exit
	void OnApplicationQuit()
	{
		stop();
	}
	
	// stop connection
	public void stop()
	{
		Network.Disconnect();
	}
	
	// connection has established
	void OnConnectedToServer()
	{
		addMessage("Connected to server.");
	}	
	
	// the connection has been lost
	void OnDisconnectedFromServer(NetworkDisconnection info)
	{
		if (info==NetworkDisconnection.LostConnection)
			addMessage("Lost connection with server.");
	}
	
	// connection has failed
	void OnFailedToConnect(NetworkConnectionError error)
	{
		addMessage("Could not connect to server: "+ error);
	}	

	void Update(){

		if (Network.peerType==NetworkPeerType.Client)
		{
			if(Network.peerType!=NetworkPeerType.Disconnected && !loaded)
			{
				OnNetworkLoadedLevel();
				loaded=true;
			}
		}
	}

	public void OnNetworkLoadedLevel() {
		int children = GameObject.Find("Ships").transform.childCount;
		if(children < 5)
		{
		}
			
	}

}
