// Stand-in for Unity's legacy Network: a small working replacement over TCP on this machine. One
// game listens (InitializeServer), another connects; the callbacks Unity sends to every script
// (OnPlayerConnected, OnPlayerDisconnected, OnConnectedToServer, OnFailedToConnect,
// OnDisconnectedFromServer) are delivered on the game's frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// InitializeServer or Connect sets peerType, and Poll then accepts and drops peers, finishes a
	/// pending connect and reports each change through Broadcast.
	/// </summary>
	public enum NetworkPeerType { Disconnected, Server, Client, Connecting }
	public enum NetworkConnectionError { NoError = 0, CreateSocketOrThreadFailure = -2, ConnectionFailed = 15, AlreadyConnectedToAnotherServer = 16 }
	public enum NetworkDisconnection { LostConnection = 20, Disconnected = 19 }

	public struct NetworkPlayer
	{
		internal int index;
		internal string address;
		internal NetworkPlayer(int index, string address) { this.index = index; this.address = address; }
		public string ipAddress { get { return address ?? "0.0.0.0"; } }
		public override string ToString() { return index.ToString(); }
	}

	public static class Network
	{
		static TcpListener listener;
		static readonly List<(TcpClient client, NetworkPlayer player)> peers = new List<(TcpClient, NetworkPlayer)>();
		static TcpClient server;
		static Task connecting;
		static int nextPlayer = 1;
		public static NetworkPeerType peerType { get; private set; }
		public static NetworkPlayer player {
			// On a client this gives the counter that only a server advances, which is 1 in a
			// fresh game, rather than the id that Unity's server assigns.
			get { return new NetworkPlayer(peerType == NetworkPeerType.Server ? 0 : nextPlayer, "127.0.0.1"); }
		}

		/// <summary>
		/// Listens on loopback only, ignores useNat and uses connections as the listen backlog
		/// rather than as Unity's player cap.
		/// </summary>
		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat) {
			if (peerType != NetworkPeerType.Disconnected) return NetworkConnectionError.AlreadyConnectedToAnotherServer;
			try {
				listener = new TcpListener(IPAddress.Loopback, listenPort);
				listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
				listener.Start(connections);
			} catch (SocketException e) {
				Debug.LogError("Failed to initialize network interface: " + e.Message);
				listener = null;
				return NetworkConnectionError.CreateSocketOrThreadFailure;
			}
			peerType = NetworkPeerType.Server;
			return NetworkConnectionError.NoError;
		}

		public static NetworkConnectionError Connect(string host, int port) {
			if (peerType != NetworkPeerType.Disconnected) return NetworkConnectionError.AlreadyConnectedToAnotherServer;
			server = new TcpClient();
			connecting = server.ConnectAsync(host, port);
			peerType = NetworkPeerType.Connecting;
			return NetworkConnectionError.NoError;
		}

		public static void Disconnect() { Disconnect(200); }
		/// <summary>
		/// The timeout is ignored.
		/// </summary>
		public static void Disconnect(int timeout) {
			foreach (var p in peers) p.client.Close();
			peers.Clear();
			if (listener != null) { listener.Stop(); listener = null; }
			bool wasClient = peerType == NetworkPeerType.Client;
			if (server != null) { server.Close(); server = null; }
			connecting = null;
			peerType = NetworkPeerType.Disconnected;
			if (wasClient) Broadcast("OnDisconnectedFromServer", NetworkDisconnection.Disconnected);
		}

		/// <summary>
		/// Both are empty here; Unity removes the player's buffered RPCs and networked objects.
		/// </summary>
		public static void RemoveRPCs(NetworkPlayer p) { }
		public static void DestroyPlayerObjects(NetworkPlayer p) { }

		static bool Closed(TcpClient c) {
			try { return !c.Connected || (c.Client.Poll(0, SelectMode.SelectRead) && c.Client.Available == 0); }
			catch (Exception) { return true; }
		}

		/// <summary>Called by the engine each frame: turns socket events into the scripts' callbacks.</summary>
		internal static void Poll() {
			if (listener != null) {
				while (listener.Pending()) {
					TcpClient c = listener.AcceptTcpClient();
					var np = new NetworkPlayer(nextPlayer++, ((IPEndPoint)c.Client.RemoteEndPoint).Address.ToString());
					peers.Add((c, np));
					Broadcast("OnPlayerConnected", np);
				}
				foreach (var p in peers.Where(p => Closed(p.client)).ToList()) {
					peers.Remove(p);
					p.client.Close();
					Broadcast("OnPlayerDisconnected", p.player);
				}
			}
			if (connecting != null && connecting.IsCompleted) {
				Task t = connecting;
				connecting = null;
				if (t.IsFaulted) {
					server.Close(); server = null;
					peerType = NetworkPeerType.Disconnected;
					Broadcast("OnFailedToConnect", NetworkConnectionError.ConnectionFailed);
				} else {
					peerType = NetworkPeerType.Client;
					Broadcast("OnConnectedToServer", null);
				}
			} else if (peerType == NetworkPeerType.Client && server != null && Closed(server)) {
				server.Close(); server = null;
				peerType = NetworkPeerType.Disconnected;
				Broadcast("OnDisconnectedFromServer", NetworkDisconnection.LostConnection);
			}
		}

		static void Broadcast(string message, object arg) {
			foreach (GameObject g in Engine.LiveObjects().Where(g => g.activeInHierarchy))
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour && !c.destroyed) {
						try { Messages.Send(c, message, arg, true); } catch (Exception e) { Engine.LogException(e); }
					}
		}
	}
}
