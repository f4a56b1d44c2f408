using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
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
			Statics.Restore();
			GameHost host = new GameHost();
			host.Start(deepLink);
			return host;
		}

		/// <summary>The open copy of a popup (null when it is not open).</summary>
		public static T Popup<T>() where T : global::Popup
		{
			return UnityEngine.Object.FindObjectOfType<T>();
		}
	}

	/// <summary>
	/// The static fields of the game and of the SDK stand-ins as a new process has them: kept when the test
	/// assembly loads and put back before each game, so no game sees what an earlier one left.
	/// </summary>
	public static class Statics
	{
		static readonly List<KeyValuePair<FieldInfo, object>> initial = new List<KeyValuePair<FieldInfo, object>>();
		static readonly string[] engineNamespaces = { "UnityEngine", "UnityEngine.SceneManagement", "UnityEngine.UI", "UnityEngine.Events", "UnityEngine.EventSystems" };

		[ModuleInitializer]
		internal static void Keep()
		{
			foreach (Type t in typeof(Loading).Assembly.GetTypes().Concat(typeof(GameObject).Assembly.GetTypes()))
			{
				if (t.IsGenericTypeDefinition || t.Assembly == typeof(GameObject).Assembly && engineNamespaces.Contains(t.Namespace)) continue;
				RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly) initial.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
			}
		}

		public static void Restore()
		{
			foreach (KeyValuePair<FieldInfo, object> field in initial) field.Key.SetValue(null, Copy(field.Value));
		}

		static object Copy(object value)
		{
			if (value is Array array) return array.Clone();
			Type t = value?.GetType();
			if (t != null && t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(List<>) || t.GetGenericTypeDefinition() == typeof(Dictionary<,>) || t.GetGenericTypeDefinition() == typeof(Queue<>)))
				return Activator.CreateInstance(t, value);
			return value;
		}
	}

	/// <summary>The game server stand-in (stubs/GameServer) on a free port with one of its sample folders, started once per folder and test run.</summary>
	public static class TestServer
	{
		static readonly Dictionary<string, string> servers = new Dictionary<string, string>();

		public static string Url { get { return For("sample"); } }

		/// <summary>The shipped sample folder.</summary>
		public static string Sample { get { return Folder("sample"); } }

		static string Folder(string name)
		{
			string root = AppContext.BaseDirectory;
			while (!Directory.Exists(Path.Combine(root, "stubs", "GameServer", name))) root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
			return Path.Combine(root, "stubs", "GameServer", name);
		}

		/// <summary>A server answering from a folder of stubs/GameServer (sample, sample-arena …) or from a folder of the test's own.</summary>
		public static string For(string folder)
		{
			if (servers.TryGetValue(folder, out string url)) return url;
			string data = Path.IsPathRooted(folder) ? folder : Folder(folder);
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			// it takes connections once it prints that it listens: its output is watched until then
			TextWriter output = Console.Out;
			Listening listening = new Listening();
			Console.SetOut(listening);
			new Thread(() => Program.Main(new[] { port.ToString(), data })) { IsBackground = true }.Start();
			listening.printed.Wait(5000);
			Console.SetOut(output);
			Console.Write(listening);
			return servers[folder] = "http://127.0.0.1:" + port;
		}

		class Listening : StringWriter
		{
			public readonly ManualResetEventSlim printed = new ManualResetEventSlim();

			public override void WriteLine(string value)
			{
				base.WriteLine(value);
				if (value.StartsWith("GameServer listening")) printed.Set();
			}
		}
	}
}
