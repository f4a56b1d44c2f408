// Stand-in for the Unity engine's UnityEngine.SceneManagement and AsyncOperation. Scenes are made by the
// host's builders (SceneManager.Builders); a load takes effect at the start of the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get { return isDone ? 1f : 0f; } }
		/// <summary>
		/// Ignored in this stub, where the load completes anyway, unlike Unity, which holds the
		/// load at 0.9 progress until it is true.
		/// </summary>
		public bool allowSceneActivation = true;
		public event Action<AsyncOperation> completed;
		internal void Complete() { isDone = true; completed?.Invoke(this); }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		readonly string sceneName;
		internal Scene(string name) { sceneName = name; }
		public string name { get { return sceneName ?? ""; } }
		public bool isLoaded { get { return sceneName != null && SceneManager.loaded.Contains(sceneName); } }
		public bool IsValid() { return sceneName != null; }
	}

	public static class SceneManager
	{
		public const string DontDestroyScene = "DontDestroyOnLoad";
		/// <summary>The host's scenes: a scene name to the builder that creates its root objects.</summary>
		public static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		internal static readonly List<string> loaded = new List<string>();
		static readonly List<KeyValuePair<string, LoadSceneMode>> pending = new List<KeyValuePair<string, LoadSceneMode>>();
		static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
		static string active, building;
		internal static float loadTime;

		internal static string CurrentSceneForNewObjects { get { return building ?? active; } }

		/// <summary>The loaded scenes, in load order.</summary>
		public static IList<string> LoadedScenes { get { return loaded.AsReadOnly(); } }

		/// <summary>True while a scene load waits for its frame.</summary>
		public static bool IsLoading { get { return pending.Count > 0; } }

		internal static void Reset()
		{
			loaded.Clear(); pending.Clear(); operations.Clear();
			active = building = null;
			sceneLoaded = null;
		}

		public static Scene GetActiveScene() { return new Scene(active); }

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

		public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadSceneAsync(sceneName, mode); }

		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			AsyncOperation op = new AsyncOperation();
			// An unknown scene gets an operation that never completes, unlike Unity, which logs an
			// error and returns null.
			if (!Builders.ContainsKey(sceneName))
			{
				Console.WriteLine("Scene '" + sceneName + "' is not built yet: the host has no builder for it.");
				return op;
			}
			pending.Add(new KeyValuePair<string, LoadSceneMode>(sceneName, mode));
			operations.Add(op);
			return op;
		}

		/// <summary>Loads a scene now (the host's start: the first scene).</summary>
		public static void LoadNow(string sceneName, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				Engine.DestroyScene(s => s != DontDestroyScene);
				loaded.Clear();
				active = sceneName;
			}
			if (active == null) active = sceneName;
			loaded.Add(sceneName);
			Console.WriteLine("[Scene] " + sceneName + " loaded" + (mode == LoadSceneMode.Additive ? " (additive)" : ""));
			building = sceneName;
			try { Engine.BuildScene(Builders[sceneName]); }
			finally { building = null; }
			loadTime = Time.time;
			sceneLoaded?.Invoke(new Scene(sceneName), mode);
		}

		internal static void ProcessPending()
		{
			while (pending.Count > 0)
			{
				KeyValuePair<string, LoadSceneMode> next = pending[0];
				AsyncOperation op = operations[0];
				pending.RemoveAt(0);
				operations.RemoveAt(0);
				LoadNow(next.Key, next.Value);
				op.Complete();
			}
		}
	}
}
