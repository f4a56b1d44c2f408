// Stand-in for the Unity engine's platform layer: Debug, Application, Screen, Camera, Input, SystemInfo,
// PlayerPrefs (a file in persistentDataPath) and the Android bridge (AndroidJavaClass/Object print each call; the push
// plugin's Register answers a second later with a token of its own, sent to the named object as UnitySendMessage does).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum LogType { Error, Assert, Warning, Log, Exception }
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WebGLPlayer = 17, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum DeviceType { Unknown, Handheld, Console, Desktop }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		/// <summary>
		/// Never raised in this stub, since Debug only writes to the console, unlike Unity, where
		/// every log message raises it.
		/// </summary>
		public static event LogCallback logMessageReceived;

		/// <summary>Set by the host from its own build: the game's version string.</summary>
		public static string version = "1.0";
		/// <summary>
		/// Fixed to Android here, unlike Unity, which reports the platform actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static string unityVersion { get { return "2018.4"; } }
		public static string identifier { get { return "com.example.ballgame"; } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static int targetFrameRate;
		public static bool isPlaying { get { return true; } }

		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA");
				// Falls back to a folder in the user's home when GAME_DATA is unset; the folder is
				// created on every read.
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".ballgame");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		/// <summary>The game server's address from the setting GAME_SERVER; null when unset (no network).</summary>
		public static string serverAddress { get { string s = Environment.GetEnvironmentVariable("GAME_SERVER"); return string.IsNullOrEmpty(s) ? null : s.TrimEnd('/'); } }

		public static NetworkReachability internetReachability
		{
			// Set by the GAME_SERVER setting alone, unlike Unity, which reports the device's
			// network state.
			get { return serverAddress == null ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }
	}

	public static class Screen
	{
		/// <summary>
		/// Width and height are fixed here, unlike Unity, which gives the actual screen size.
		/// </summary>
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
		public static int sleepTimeout;
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "StandIn Phone"; } }
		public static string deviceName { get { return "standin"; } }
		public static string operatingSystem { get { return "Android OS 9 / API-28"; } }
		public static DeviceType deviceType { get { return DeviceType.Handheld; } }
		public static string deviceUniqueIdentifier
		{
			get
			{
				string id = PlayerPrefs.GetString("__deviceUniqueIdentifier", "");
				// A random id kept in PlayerPrefs, unlike Unity, which takes it from the device;
				// it is written to disk only once PlayerPrefs.Save runs.
				if (id == "") { id = Guid.NewGuid().ToString("N"); PlayerPrefs.SetString("__deviceUniqueIdentifier", id); }
				return id;
			}
		}
	}

	public static class QualitySettings
	{
		public static int vSyncCount;
	}

	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public static Camera main
		{
			get
			{
				foreach (Object o in Engine.FindAll(typeof(Camera)))
					if (((Camera)o).tag == "MainCamera") return (Camera)o;
				return null;
			}
		}

		float UnitsPerPixel { get { return orthographicSize * 2f / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
		}
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>What the host's pointer did this frame; cleared after the frame.</summary>
	public static class Input
	{
		static readonly List<Touch> touches = new List<Touch>();
		static bool down, up, held;

		public static Vector3 mousePosition { get; private set; }
		public static bool mousePresent { get { return false; } }
		public static bool touchSupported { get { return true; } }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

		/// <summary>The host's finger: touches the screen point for this frame with the given phase.</summary>
		public static void SetTouch(Vector2 position, TouchPhase phase)
		{
			touches.Clear();
			touches.Add(new Touch { position = position, phase = phase });
			mousePosition = position;
			down = phase == TouchPhase.Began;
			up = phase == TouchPhase.Ended;
			held = phase != TouchPhase.Ended && phase != TouchPhase.Canceled;
		}

		internal static void EndFrame() { touches.Clear(); down = up = false; }
		internal static void Clear() { EndFrame(); held = false; mousePosition = Vector3.zero; }
	}

	/// <summary>Key-value settings kept in PlayerPrefs.json in Application.persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, JsonElement>();
					try
					{
						if (File.Exists(FilePath))
							values = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath));
					}
					catch (Exception e) { Console.WriteLine("PlayerPrefs unreadable, starting empty: " + e.Message); }
				}
				return values;
			}
		}

		internal static void Reload() { values = null; }

		public static void SetString(string key, string value) { Values[key] = JsonSerializer.SerializeToElement(value); }
		public static void SetInt(string key, int value) { Values[key] = JsonSerializer.SerializeToElement(value); }
		public static void SetFloat(string key, float value) { Values[key] = JsonSerializer.SerializeToElement(value); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue; }
		public static void DeleteKey(string key) { Values.Remove(key); }

		/// <summary>
		/// Only this call writes the file; Unity also writes the preferences when the application
		/// quits.
		/// </summary>
		public static void Save()
		{
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
		}
	}

	/// <summary>The device's Java side: each call is printed and answers the type's default (an object for objects).</summary>
	public class AndroidJavaObject : IDisposable
	{
		protected readonly string className;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; Console.WriteLine("[Android] new " + className); }

		static T Default<T>() { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("java.lang.Object") : default(T); }

		/// <summary>
		/// Prints the call instead of reaching Java, unlike Unity, which runs the Java method.
		/// </summary>
		public void Call(string methodName, params object[] args) { Console.WriteLine("[Android] " + className + "." + methodName + "(" + string.Join(", ", args) + ")"); }
		public T Call<T>(string methodName, params object[] args) { Call(methodName, args); return Default<T>(); }
		public void CallStatic(string methodName, params object[] args)
		{
			Call(methodName, args);
			// Only a two-argument Register gets an answer: a new token sent one second of game
			// time later to the object named by the first argument.
			if (methodName == "Register" && args.Length == 2) SendLater((string)args[0], (string)args[1], "token-" + Guid.NewGuid().ToString("N"), Time.time + 1f);
		}

		/// <summary>UnitySendMessage from the Java side: at that time the message goes to the active object of that name, if one is left.</summary>
		static void SendLater(string objectName, string methodName, string value, float at)
		{
			Action send = null;
			send = () =>
			{
				// Checked at each frame's end until game time reaches the deadline, then unhooks
				// itself so the message is sent once.
				if (Time.time < at) return;
				Engine.EndOfFrame -= send;
				GameObject target = GameObject.Find(objectName);
				if (target == null) Console.WriteLine("[Android] UnitySendMessage: no object " + objectName);
				else target.SendMessage(methodName, value);
			};
			Engine.EndOfFrame += send;
		}
		public T GetStatic<T>(string fieldName) { Console.WriteLine("[Android] " + className + "." + fieldName); return Default<T>(); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
