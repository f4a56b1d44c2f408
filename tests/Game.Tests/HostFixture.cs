using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>Starts the game through the host's own code on a fresh GAME_DATA folder, with no server.</summary>
	public static class TestGame
	{
		public static GameHost Start(string server = null, string deepLink = null, string dataDir = null)
		{
			dataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("GAME_DATA", dataDir);
			Environment.SetEnvironmentVariable("GAME_SERVER", server);
			GameHost host = new GameHost();
			host.Start(deepLink);
			return host;
		}
	}
}
