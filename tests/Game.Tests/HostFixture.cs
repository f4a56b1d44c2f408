using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>Starts the game through the host's own code on a fresh GAME_DATA folder (or the one given), with no server unless given.</summary>
	public static class TestGame
	{
		public static GameHost Start(string server = null, string deepLink = null, string dataDir = null)
		{
			dataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("GAME_DATA", dataDir);
			Environment.SetEnvironmentVariable("GAME_SERVER", server);
			// FBWin.FB keeps its state in statics; each game starts with it fresh, as a new process would
			FBWin.FB.IsInitialized = false;
			FBWin.FB.IsLoggedIn = false;
			FBWin.FB.AccessToken = "0";
			GameHost host = new GameHost();
			host.Start(deepLink);
			return host;
		}
	}

	/// <summary>The game server stand-in (stubs/GameServer) on a free port with its sample folder, started once per test run.</summary>
	public static class TestServer
	{
		static string url;

		public static string Url
		{
			get { return url ?? (url = Start(Sample)); }
		}

		/// <summary>The shipped sample folder.</summary>
		public static string Sample
		{
			get
			{
				string root = AppContext.BaseDirectory;
				while (!Directory.Exists(Path.Combine(root, "stubs", "GameServer", "sample"))) root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
				return Path.Combine(root, "stubs", "GameServer", "sample");
			}
		}

		/// <summary>Another server on a free port answering from the given folder.</summary>
		public static string Start(string folder)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			new Thread(() => Program.Main(new[] { port.ToString(), folder })) { IsBackground = true }.Start();
			for (int i = 0; i < 100; i++)
			{
				try { using (new TcpClient("127.0.0.1", port)) break; }
				catch (SocketException) { Thread.Sleep(50); }
			}
			return "http://127.0.0.1:" + port;
		}
	}
}
