/*
 * Tests networking between two game instances. One test starts a second copy of the game as a
 * child process, drives it through standard input and collects its standard output in a shared
 * buffer, while the in-process game joins it as a client. The other test joins with no server
 * running and expects a failure. The buffer is written by the process's output callback and read
 * by Shown, so both lock it. Cleanup closes the child's input, waits up to five seconds before
 * killing it, and disconnects the local network.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

public class NetworkTests
{
	static ClientTest Client() { return GameRun.Find<ClientTest>("Network"); }

	/// <summary>A second game, started as its own process, hosts the server.</summary>
	static Process ServerGame(StringBuilder output) {
		string dir = Path.GetDirectoryName(typeof(Scenes).Assembly.Location);
		// Runs Example.dll, found beside the assembly that defines Scenes, under dotnet with the
		// NetworkTest argument; the path is quoted so a directory containing spaces stays one
		// argument.
		var info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(dir, "Example.dll") + "\" NetworkTest") {
			RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false, WorkingDirectory = Path.GetTempPath(),
		};
		Process p = Process.Start(info);
		// The callback runs on another thread, and a null Data marks the end of the stream, so it
		// is skipped.
		p.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
		p.BeginOutputReadLine();
		return p;
	}

	static bool Shown(StringBuilder output, string text) { lock (output) return output.ToString().Contains(text); }

	[Fact]
	public void AClientJoinsAServerRunByAnotherGame() {
		var output = new StringBuilder();
		using (Process server = ServerGame(output)) {
			try {
				server.StandardInput.WriteLine("click Start Server");
				server.StandardInput.Flush();
				GameRun.Reset();
				GameRun.Start("NetworkTest");
				GameRun.Step();
				// Waits for the other game to listen, asking it for its screen.
				for (int i = 0; i < 200 && !Shown(output, "Server started with ip: 127.0.0.1"); i++) {
					server.StandardInput.WriteLine("screen");
					server.StandardInput.Flush();
					server.WaitForExit(100);
				}
				Assert.True(Shown(output, "Server started with ip: 127.0.0.1"), output.ToString());

				GUI.Click("Join Server");
				GameRun.Step();
				Assert.Contains(Client().messages, m => m.EndsWith(" Client started."));
				// Each round steps the local game and then waits up to 20 ms, about 4 seconds in
				// all, for the handshake to finish.
				for (int i = 0; i < 200 && !Client().messages.Any(m => m.EndsWith("Connected to server.")); i++) {
					GameRun.Step();
					server.WaitForExit(20);
				}
				Assert.Contains(Client().messages, m => m.EndsWith(" Connected to server."));
				Assert.Equal(NetworkPeerType.Client, Network.peerType);
				// One more step lets the GUI draw the connected message before it is checked.
				GameRun.Step();
				Assert.Contains(GUI.Drawn, t => t.Contains("Connected to server."));

				for (int i = 0; i < 100 && !Shown(output, "Client connected."); i++) {
					server.StandardInput.WriteLine("screen");
					server.StandardInput.Flush();
					server.WaitForExit(100);
				}
				Assert.True(Shown(output, "Client connected."), output.ToString());
			} finally {
				server.StandardInput.Close();
				if (!server.WaitForExit(5000)) server.Kill();
				Network.Disconnect();
			}
		}
	}

	[Fact]
	public void JoiningWithNoServerFails() {
		GameRun.Reset();
		GameRun.Start("NetworkTest");
		GameRun.Step();
		GUI.Click("Join Server");
		GameRun.Step();
		// Steps the game until it leaves the Connecting state or ten seconds pass; the assertions
		// below then show which of the two happened.
		System.Threading.SpinWait.SpinUntil(() => { GameRun.Step(); return Network.peerType != NetworkPeerType.Connecting; }, TimeSpan.FromSeconds(10));
		GameRun.Step();
		Assert.Contains(Client().messages, m => m.EndsWith(" Could not connect to server: ConnectionFailed"));
		Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
	}
}
