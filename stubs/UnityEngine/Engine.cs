// The engine stand-in's runtime (no Unity API): the object registry, the lifecycle messages (Awake, OnEnable,
// Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy), coroutines, Invoke and the frame loop
// that the host drives with Frame(). Exceptions in game code are printed and kept, as the engine logs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeItem> invokes = new List<InvokeItem>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static List<Component> deferred;

		/// <summary>Exceptions thrown by game code since the last Reset (printed as the engine logs them).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		/// <summary>Called at the end of every frame (the host's animation events).</summary>
		public static event Action EndOfFrame;
		internal static int BuildingAssets;

		class InvokeItem { public MonoBehaviour owner; public string method; public float at; public float repeat; }

		/// <summary>Clears every object and clock: a fresh engine, as at the program's start.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
			}
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear();
			Exceptions.Clear();
			EndOfFrame = null;
			Animator.ClearHooks();
			deferred = null;
			Time.Reset();
			Input.Clear();
			SceneManagement.SceneManager.Reset();
			PlayerPrefs.Reload();
			Resources.loaded.Clear();
		}

		/// <summary>Creates prefab assets: objects made inside run no messages and are not in any scene.</summary>
		public static GameObject BuildAsset(Func<GameObject> build)
		{
			BuildingAssets++;
			try { return build(); }
			finally { BuildingAssets--; }
		}

		/// <summary>Builds scene objects: Awake and OnEnable run once the build is done, after the fields are set.</summary>
		public static void BuildScene(Action build)
		{
			List<Component> outer = deferred;
			deferred = new List<Component>();
			try { build(); }
			finally
			{
				List<Component> list = deferred;
				deferred = outer;
				foreach (Component c in new HashSet<Component>(list))
					if (!c.destroyed && c.gameObject.activeInHierarchy && !(c is MonoBehaviour mb && mb.awoken)) Activate(c);
			}
		}

		/// <summary>Every live object in the loaded scenes, active or not.</summary>
		public static IEnumerable<GameObject> AllObjects()
		{
			foreach (GameObject go in objects.ToArray()) if (!go.destroyed) yield return go;
		}

		/// <summary>True for a prefab asset's objects (made by BuildAsset), which are in no scene.</summary>
		public static bool IsAsset(GameObject go) { return go.isAsset; }

		internal static IEnumerable<GameObject> Roots()
		{
			foreach (GameObject go in AllObjects()) if (go.transform.parentValue == null) yield return go;
		}

		internal static IEnumerable<Object> FindAll(Type type)
		{
			foreach (GameObject go in AllObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type == typeof(GameObject)) { yield return go; continue; }
				foreach (Component c in go.components.ToArray()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		internal static void Register(GameObject root)
		{
			if (BuildingAssets > 0) return;
			List<Component> added = new List<Component>();
			AddTree(root.transform, added);
			if (root.transform.parentValue == null && root.sceneName == null) root.sceneName = SceneManagement.SceneManager.CurrentSceneForNewObjects;
			foreach (Component c in added) ComponentAdded(c);
		}

		static void AddTree(Transform t, List<Component> added)
		{
			t.gameObject.isAsset = false;
			objects.Add(t.gameObject);
			added.AddRange(t.gameObject.components);
			foreach (Transform c in t.children) AddTree(c, added);
		}

		internal static void ComponentAdded(Component c)
		{
			if (c.gameObject.isAsset) return;
			if (deferred != null) { deferred.Add(c); return; }
			if (c.gameObject.activeInHierarchy) Activate(c);
		}

		static void Activate(Component c)
		{
			if (!(c is MonoBehaviour mb)) return;
			if (!behaviours.Contains(mb)) behaviours.Add(mb);
			if (!mb.awoken)
			{
				mb.awoken = true;
				Send(mb, "Awake");
				if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
			}
			if (mb.enabledValue) Send(mb, "OnEnable");
		}

		internal static void ActivationChanged(GameObject go, bool active)
		{
			if (go.isAsset) return;
			List<Component> list = new List<Component>();
			CollectActive(go.transform, list);
			foreach (Component c in list)
			{
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				if (active)
				{
					if (mb.gameObject.activeInHierarchy && (deferred == null || mb.awoken)) Activate(mb);
					else if (deferred != null) deferred.Add(mb);
				}
				else
				{
					StopCoroutines(mb, co => true);
					if (mb.awoken && mb.enabledValue) Send(mb, "OnDisable");
				}
			}
		}

		static void CollectActive(Transform t, List<Component> list)
		{
			list.AddRange(t.gameObject.components);
			foreach (Transform c in t.children.ToArray())
				if (c.gameObject.activeSelfValue) CollectActive(c, list);
		}

		internal static void EnabledChanged(Behaviour b, bool value)
		{
			if (!(b is MonoBehaviour mb) || !b.gameObject.activeInHierarchy || !mb.awoken) return;
			Send(mb, value ? "OnEnable" : "OnDisable");
		}

		// ---- destruction ----
		internal static void QueueDestroy(Object obj, float t) { destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go) DestroyTree(go, true);
			else if (obj is Transform tr) DestroyTree(tr.gameObject, true);
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb) DestroyBehaviour(mb);
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
			else obj.destroyed = true;
		}

		static void DestroyTree(GameObject go, bool top)
		{
			if (go.destroyed) return;
			bool active = go.activeInHierarchy;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb)
				{
					if (active && mb.awoken && mb.enabledValue) Send(mb, "OnDisable");
				}
			foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject, false);
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour mb) { StopCoroutines(mb, co => true); CancelInvoke(mb, null); if (mb.awoken) Send(mb, "OnDestroy"); behaviours.Remove(mb); }
				c.destroyed = true;
			}
			if (top && go.transform.parentValue != null) go.transform.parentValue.children.Remove(go.transform);
			go.destroyed = true;
			objects.Remove(go);
		}

		static void DestroyBehaviour(MonoBehaviour mb)
		{
			if (mb.gameObject.activeInHierarchy && mb.awoken && mb.enabledValue) Send(mb, "OnDisable");
			StopCoroutines(mb, co => true);
			CancelInvoke(mb, null);
			if (mb.awoken) Send(mb, "OnDestroy");
			behaviours.Remove(mb);
		}

		/// <summary>Destroys every root object of a scene at once (a scene unload).</summary>
		internal static void DestroyScene(Func<string, bool> which)
		{
			foreach (GameObject go in Roots())
				if (which(go.sceneName)) DestroyTree(go, true);
		}

		// ---- messages ----
		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			string key = type.FullName + ":" + name + ":" + args;
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					int n = m.GetParameters().Length;
					if (args < 0 ? n <= 1 : n == args || (args == 1 && n == 0)) { found = m; break; }
				}
				if (found != null) break;
			}
			methods[key] = found;
			return found;
		}

		internal static object ConvertArg(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value)) return value;
			if (type.IsEnum) return value is string s ? Enum.Parse(type, s) : Enum.ToObject(type, value);
			return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
		}

		internal static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try
			{
				object r = m.Invoke(mb, args);
				if (r is IEnumerator e && m.ReturnType == typeof(IEnumerator)) StartCoroutine(mb, e, null);
				return r;
			}
			catch (TargetInvocationException ex) { Report(ex.InnerException); }
			catch (Exception ex) { Report(ex); }
			return null;
		}

		static void Send(MonoBehaviour mb, string message)
		{
			MethodInfo m = FindMethod(mb.GetType(), message, 0);
			if (m != null && m.GetParameters().Length == 0) Call(mb, m, null);
		}

		/// <summary>Sends an engine message with one argument (OnApplicationFocus, OnApplicationPause) to every behaviour.</summary>
		public static void Broadcast(string message, object arg)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.destroyed || !mb.isActiveAndEnabled) continue;
				MethodInfo m = FindMethod(mb.GetType(), message, 1);
				if (m != null) Call(mb, m, m.GetParameters().Length == 1 ? new object[] { arg } : null);
			}
		}

		internal static void Report(Exception ex)
		{
			Exceptions.Add(ex);
			Debug.LogException(ex);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, root = routine, methodName = methodName };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner == (object)owner && which(co)) { co.done = true; coroutines.Remove(co); }
		}

		static void Advance(Coroutine co)
		{
			while (true)
			{
				if (co.done) return;
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { Report(ex); Finish(co); return; }
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { Finish(co); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.wait = y;
				co.waitFrame = Time.frameCount;
				if (y is WaitForSeconds ws) co.until = Time.time + ws.seconds;
				else if (y is WaitForSecondsRealtime wr) co.until = Time.realtimeSinceStartup + wr.waitTime;
				return;
			}
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			coroutines.Remove(co);
		}

		static bool Ready(Coroutine co, int phase)
		{
			object w = co.wait;
			switch (w)
			{
				case null: return phase == 0 && Time.frameCount > co.waitFrame;
				case WaitForFixedUpdate _: return phase == 1;
				case WaitForEndOfFrame _: return phase == 2;
				case WaitForSeconds _: return phase == 0 && Time.frameCount > co.waitFrame && Time.time >= co.until;
				case WaitForSecondsRealtime _: return phase == 0 && Time.frameCount > co.waitFrame && Time.realtimeSinceStartup >= co.until;
				case Coroutine c: return phase == 0 && c.done;
				case CustomYieldInstruction cy: return phase == 0 && Time.frameCount > co.waitFrame && !cy.keepWaiting;
				case AsyncOperation op: return phase == 0 && Time.frameCount > co.waitFrame && op.isDone;
				default: return phase == 0 && Time.frameCount > co.waitFrame;
			}
		}

		static void Resume(int phase)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { Finish(co); continue; }
				if (Ready(co, phase)) Advance(co);
			}
		}

		// ---- Invoke ----
		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			invokes.Add(new InvokeItem { owner = owner, method = method, at = Time.time + time, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invokes.Exists(i => i.owner == (object)owner && i.method == method);
		}

		static void RunInvokes()
		{
			foreach (InvokeItem item in invokes.ToArray())
			{
				if (item.owner.destroyed) { invokes.Remove(item); continue; }
				if (Time.time < item.at) continue;
				if (item.repeat > 0f) item.at += item.repeat; else invokes.Remove(item);
				MethodInfo m = FindMethod(item.owner.GetType(), item.method, 0);
				if (m != null) Call(item.owner, m, null);
			}
		}

		// ---- the frame ----
		static void Each(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) Send(mb, message);
		}

		static void StartPending()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.destroyed || mb.started || !mb.awoken || !mb.isActiveAndEnabled) continue;
				mb.started = true;
				Send(mb, "Start");
			}
		}

		/// <summary>Runs one frame of 1/60 s of game time.</summary>
		public static void Frame()
		{
			Time.BeginFrame();
			SceneManagement.SceneManager.ProcessPending();
			StartPending();
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
			{
				Time.BeginFixed();
				Each("FixedUpdate");
				Rigidbody2D.Simulate(Time.fixedDeltaTime);
				Resume(1);
				Time.EndFixed();
			}
			StartPending();
			Each("Update");
			Resume(0);
			RunInvokes();
			Each("LateUpdate");
			EndOfFrame?.Invoke();
			Resume(2);
			foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray())
			{
				if (d.Value > Time.time) continue;
				destroyQueue.Remove(d);
				DestroyNow(d.Key);
			}
			Input.EndFrame();
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int waitFrame;
		internal float until;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public sealed class WaitForSecondsRealtime : CustomYieldInstruction
	{
		public float waitTime;
		public WaitForSecondsRealtime(float time) { waitTime = time; }
		public override bool keepWaiting { get { return false; } }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return !predicate(); } }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return predicate(); } }
	}

	public static class Time
	{
		static float scale = 1f;
		static bool inFixed;
		public const float frameDuration = 1f / 60f;

		public static float time { get; private set; }
		public static float fixedTime { get; private set; }
		public static float unscaledTime { get; private set; }
		/// <summary>
		/// This is simulated time, advanced by a fixed 1/60 s on each Frame call, whereas Unity's
		/// realtimeSinceStartup follows the wall clock.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float timeSinceLevelLoad { get { return time - SceneManagement.SceneManager.loadTime; } }
		public static int frameCount { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		/// <summary>
		/// Every frame lasts exactly frameDuration, so unscaledDeltaTime and deltaTime never vary
		/// with load as Unity's measured frame times do.
		/// </summary>
		public static float unscaledDeltaTime { get { return frameDuration; } }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDuration * scale; } }
		/// <summary>
		/// No smoothing is done here: smoothDeltaTime equals deltaTime, whereas in Unity it is a
		/// smoothed average of recent frame times.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }

		public static float timeScale { get { return scale; } set { scale = Math.Max(0f, value); } }

		internal static void Reset() { time = 0f; fixedTime = 0f; unscaledTime = 0f; frameCount = 0; scale = 1f; fixedDeltaTime = 0.02f; }

		internal static void BeginFrame()
		{
			frameCount++;
			time += frameDuration * scale;
			unscaledTime += frameDuration;
		}

		internal static void BeginFixed() { fixedTime += fixedDeltaTime; inFixed = true; }
		internal static void EndFixed() { inFixed = false; }
	}
}
