// The host plays what the engine and the missing assets would do: it loads scenes from its table, runs the
// frame loop on a virtual clock, sends animation events when a clip is played, and turns typed commands
// into input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
	public class GameHost
	{
		public const string Version = "1.2.40";
		readonly List<KeyValuePair<float, Action>> scheduled = new List<KeyValuePair<float, Action>>();

		/// <summary>Loads the first scene and runs frames until it settles.</summary>
		public void Start(string deepLink = null)
		{
			Engine.Reset();
			scheduled.Clear();
			Application.version = Version;
			Scenes.Register();
			Prefabs.Register();
			Animator.Played += OnAnimatorPlayed;
			Engine.EndOfFrame += RunScheduled;
			if (!string.IsNullOrEmpty(deepLink)) HandInDeepLink(deepLink);
			SceneManager.LoadNow(Scenes.First, LoadSceneMode.Single);
			Settle();
			Console.WriteLine("[Host] language " + Language.activeLanguage + " (" + Language.CountNodesStartWith("") + " strings)");
		}

		/// <summary>The system hands the launch link to the game once its SDKs are up (SceneLoading has loaded the
		/// player and started them), as the title scene loads and before its Start reads the link's flags.</summary>
		void HandInDeepLink(string link)
		{
			Action<Scene, LoadSceneMode> handIn = null;
			handIn = (scene, mode) =>
			{
				if (scene.name != "ScenePlay") return;
				SceneManager.sceneLoaded -= handIn;
				Console.WriteLine("[Host] deep link " + link);
				DeepLinksController.DeserializeDeepLink(link);
			};
			SceneManager.sceneLoaded += handIn;
		}

		/// <summary>Runs frames until no scene load is waiting and two seconds of game time have passed quietly.</summary>
		public void Settle(float maxSeconds = 120f)
		{
			float quietSince = Time.unscaledTime;
			float end = Time.unscaledTime + maxSeconds;
			while (Time.unscaledTime < end)
			{
				bool loading = SceneManager.IsLoading;
				Engine.Frame();
				if (loading || SceneManager.IsLoading) quietSince = Time.unscaledTime;
				else if (Time.unscaledTime - quietSince >= 2f) break;
			}
		}

		/// <summary>Runs frames for that many seconds of the clock (unscaled: a paused game still runs its frames).</summary>
		public void Wait(float seconds)
		{
			float end = Time.unscaledTime + seconds;
			while (Time.unscaledTime < end) Engine.Frame();
		}

		// ---- animation events ----
		void OnAnimatorPlayed(Animator animator, string state)
		{
			string[] messages;
			if (!AnimationEvents.Table.TryGetValue(state, out messages)) return;
			GameObject target = animator.gameObject;
			scheduled.Add(new KeyValuePair<float, Action>(Time.unscaledTime + AnimationEvents.ClipLength, () =>
			{
				if (target == null) return;
				foreach (string m in messages)
				{
					string[] parts = m.Split(' ');
					if (parts.Length > 1) target.SendMessage(parts[0], int.Parse(parts[1]));
					else target.SendMessage(m);
				}
			}));
		}

		void RunScheduled()
		{
			foreach (KeyValuePair<float, Action> item in scheduled.ToArray())
			{
				if (item.Key > Time.unscaledTime) continue;
				scheduled.Remove(item);
				item.Value();
			}
		}

		// ---- commands ----
		/// <summary>Runs one command line; false on quit.</summary>
		public bool Execute(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return true;
			try
			{
				switch (words[0])
				{
					case "wait": Wait(words.Length > 1 ? float.Parse(words[1], CultureInfo.InvariantCulture) : 1f); break;
					case "click": Click(string.Join(" ", words.Skip(1))); break;
					case "call": Call(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null); break;
					case "tap": Tap(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture)); break;
					case "focus": Focus(words.Length < 2 || words[1] == "on"); break;
					case "show": Console.Write(Show()); break;
					case "quit": return false;
					default: Console.WriteLine("[Host] commands: wait S, click NAME, call NAME METHOD [ARG], tap X Y, focus on|off, show, quit"); break;
				}
			}
			catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
			{
				Console.WriteLine("[Host] bad command: " + line);
			}
			return true;
		}

		/// <summary>The active objects of that name (or path), those on open popups first (they cover the scene); NAME#N picks the Nth of them.</summary>
		static IEnumerable<GameObject> ActiveNamed(string name)
		{
			int hash = name.LastIndexOf('#');
			if (hash > 0 && int.TryParse(name.Substring(hash + 1), out int nth))
				return ActiveNamed(name.Substring(0, hash)).Skip(nth - 1).Take(1);
			GameObject byPath = name.Contains("/") ? GameObject.Find(name) : null;
			if (byPath != null) return new[] { byPath };
			return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == name).OrderBy(g => g.GetComponentInParent<Popup>() == null);
		}

		/// <summary>Presses the Button (or the press handler) on the active object of that name; flips a Toggle.</summary>
		public bool Click(string name)
		{
			foreach (GameObject go in ActiveNamed(name))
			{
				Toggle toggle = go.GetComponent<Toggle>();
				if (toggle != null && toggle.isActiveAndEnabled && toggle.interactable) { toggle.isOn = !toggle.isOn; Engine.Frame(); return true; }
				Button b = go.GetComponent<Button>();
				UnityEngine.EventSystems.IPointerDownHandler[] down = go.GetComponents<UnityEngine.EventSystems.IPointerDownHandler>();
				if (b == null && down.Length == 0) continue;
				foreach (UnityEngine.EventSystems.IPointerDownHandler h in down) h.OnPointerDown(new UnityEngine.EventSystems.PointerEventData());
				if (b != null && !b.Press()) { Console.WriteLine("[Host] " + name + " is not interactable"); return false; }
				Engine.Frame();
				return true;
			}
			Console.WriteLine("[Host] no active button " + name);
			return false;
		}

		/// <summary>Sends a message to the object of that name (active first): an inspector handler or an animation event.</summary>
		public bool Call(string name, string method, string arg)
		{
			GameObject go = ActiveNamed(name).FirstOrDefault() ?? Objects.AllNamed(name).FirstOrDefault();
			if (go == null) { Console.WriteLine("[Host] no object " + name); return false; }
			object value = arg;
			if (arg != null && int.TryParse(arg, out int i)) value = i;
			go.SendMessage(method, value);
			Engine.Frame();
			return true;
		}

		/// <summary>A finger down and up at a screen point, one frame each; the release reaches the active pointer-up handlers (the event system's part):
		/// the nearest object whose 2D box lies under the finger (the shooter, its replace areas) takes it alone, else every handler without a box (the input plane).</summary>
		public void Tap(float x, float y)
		{
			Input.SetTouch(new Vector2(x, y), TouchPhase.Began);
			Engine.Frame();
			Input.SetTouch(new Vector2(x, y), TouchPhase.Ended);
			UnityEngine.EventSystems.PointerEventData up = new UnityEngine.EventSystems.PointerEventData { position = new Vector2(x, y) };
			MonoBehaviour[] handlers = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Where(m => m is UnityEngine.EventSystems.IPointerUpHandler).ToArray();
			Vector3 p = Camera.main != null ? Camera.main.ScreenToWorldPoint(new Vector3(x, y, 0f)) : Vector3.zero;
			Func<BoxCollider2D, bool> under = box => box != null && box.isActiveAndEnabled && Mathf.Abs(p.x - box.bounds.center.x) <= box.size.x / 2f && Mathf.Abs(p.y - box.bounds.center.y) <= box.size.y / 2f;
			MonoBehaviour hit = handlers.Where(m => under(m.GetComponent<BoxCollider2D>())).OrderBy(m => m.transform.position.z).FirstOrDefault();
			foreach (MonoBehaviour h in hit != null ? new[] { hit } : handlers.Where(m => m.GetComponent<BoxCollider2D>() == null).ToArray())
				((UnityEngine.EventSystems.IPointerUpHandler)h).OnPointerUp(up);
			Engine.Frame();
		}

		public void Focus(bool on)
		{
			Engine.Broadcast("OnApplicationFocus", on);
			Engine.Broadcast("OnApplicationPause", !on);
			Engine.Frame();
		}

		/// <summary>The loaded scenes, open popups and the texts shown on active objects; in a level each path's balls
		/// (kind and screen point, as tap takes it) and the shooter's two balls; the stars shown.</summary>
		public string Show()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("scenes: " + string.Join(", ", SceneManager.LoadedScenes) + " (active " + SceneManager.GetActiveScene().name + ")");
			sb.AppendLine("popups: " + string.Join(", ", Objects.OpenPopups()));
			foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
				if (!string.IsNullOrEmpty(t.text)) sb.AppendLine("  " + Objects.PathOf(t.transform) + ": " + t.text.Replace("\n", " | "));
			if (Main.instance != null && Main.instance.pathsInLevel != null)
				for (int i = 0; i < Main.instance.pathsInLevel.Length; i++)
				{
					Ball[] balls = Main.instance.pathsInLevel[i].listOfAllBallsInPath.Where(b => b != null && b.isInPath).ToArray();
					sb.AppendLine("path " + (i + 1) + " (" + balls.Length + " balls, nearest the hole first): " + string.Join(" ", balls.Select(b => Kind(b.ballType)
						+ (string.IsNullOrEmpty(b.specialBallType) ? "" : "/" + b.specialBallType) + (string.IsNullOrEmpty(b.powerUpType) ? "" : "/" + b.powerUpType) + "@" + Point(b.transform.position))));
				}
			if (Shooter.instance != null)
				sb.AppendLine("shooter@" + Point(Shooter.instance.transform.position) + ": " + Kind(Shooter.instance.typeBallToShoot) + ", next " + Kind(Shooter.instance.typeBallNextToShoot));
			List<string> stars = new List<string>();
			if (HUD.instance != null)
				stars.Add("HUD " + new[] { HUD.instance.star1, HUD.instance.star2, HUD.instance.star3 }.Count(s => s.GetComponent<Animator>().currentState != null || s.GetComponent<Animator>().GetBool("PlayStar")));
			LevelCompletePopup complete = UnityEngine.Object.FindObjectOfType<LevelCompletePopup>();
			if (complete != null) stars.Add("levelCompletePopup " + new[] { 1, 2, 3 }.Count(n => complete.GetComponent<Animator>().GetBool("glow" + n)));
			foreach (GameObject b in GameObject.FindGameObjectsWithTag("LevelButton").Where(b => b.GetComponent<Button>().interactable))
				stars.Add(b.name + " " + Enumerable.Range(0, 3).Count(n => b.transform.GetChild(n).GetComponent<Image>().enabled));
			if (stars.Count > 0) sb.AppendLine("stars: " + string.Join(", ", stars));
			return sb.ToString();
		}

		static string Kind(string ballType)
		{
			return ballType != null && ballType.StartsWith("ball_") ? ballType.Substring(5) : ballType;
		}

		/// <summary>A world point as the screen point tap takes.</summary>
		static string Point(Vector3 world)
		{
			Vector3 p = Camera.main.WorldToScreenPoint(world);
			return Mathf.RoundToInt(p.x) + "," + Mathf.RoundToInt(p.y);
		}

		public void Quit()
		{
			Engine.Broadcast("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}
	}
}
