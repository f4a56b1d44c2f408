// Stand-in for the Unity engine's GameObject: components, activation, tags, lookups and messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool isAsset;
		internal string sceneName;
		Transform transformValue;

		/// <summary>
		/// Any string can be stored here, where Unity's tag property throws when the tag is not
		/// defined in the tag manager.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false) { Engine.Register(this); }

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}

		internal GameObject(string name, bool rect)
		{
			this.name = name;
			isAsset = Engine.BuildingAssets > 0;
			transformValue = rect ? new RectTransform() : new Transform();
			transformValue.gameObject = this;
			components.Add(transformValue);
		}

		public Transform transform { get { return transformValue; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfValue; } }

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || isAsset) return false;
				for (Transform t = transformValue; t != null; t = t.parentValue)
					if (!t.gameObject.activeSelfValue) return false;
				return true;
			}
		}

		public SceneManagement.Scene scene { get { return new SceneManagement.Scene(transform.root.gameObject.sceneName); } }


		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			bool wasActive = activeInHierarchy;
			activeSelfValue = value;
			bool nowActive = activeInHierarchy;
			if (wasActive != nowActive) Engine.ActivationChanged(this, nowActive);
		}

		// ---- components ----
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform) && transformValue is RectTransform) return transformValue;
			if (type == typeof(RectTransform))
			{
				RectTransform rt = new RectTransform();
				rt.gameObject = this;
				rt.CopyLocal(transformValue);
				rt.parentValue = transformValue.parentValue;
				rt.children.AddRange(transformValue.children);
				foreach (Transform c in rt.children) c.parentValue = rt;
				if (rt.parentValue != null) rt.parentValue.children[rt.parentValue.children.IndexOf(transformValue)] = rt;
				components[0] = rt;
				transformValue = rt;
				return rt;
			}
			Component c2 = (Component)Activator.CreateInstance(type, true);
			c2.gameObject = this;
			components.Add(c2);
			Engine.ComponentAdded(c2);
			return c2;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (!c.destroyed && c.GetType().Name == type) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (!c.destroyed && c is T t) list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(transformValue, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(Transform t, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy && !t.gameObject.isAsset) return;
			foreach (Component c in t.gameObject.components)
				if (!c.destroyed && c is T x) list.Add(x);
			foreach (Transform child in t.children.ToArray()) Collect(child, includeInactive, list);
		}

		/// <summary>
		/// This stub searches inactive parents too, where Unity's parameterless
		/// GetComponentInParent skips inactive GameObjects.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = transformValue; t != null; t = t.parentValue)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null && !c.Equals(null)) return c;
			}
			return default(T);
		}

		// ---- messages ----
		public void SendMessage(string methodName) { SendMessage(methodName, null); }

		public void SendMessage(string methodName, object value)
		{
			bool found = false;
			foreach (Component c in components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || c.destroyed) continue;
				MethodInfo m = Engine.FindMethod(c.GetType(), methodName, value != null ? 1 : -1);
				if (m == null) continue;
				found = true;
				object[] args = m.GetParameters().Length == 1 ? new object[] { Engine.ConvertArg(value, m.GetParameters()[0].ParameterType) } : null;
				Engine.Call(mb, m, args);
			}
			if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		// ---- static lookup ----
		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				// A path: from a root when it starts with '/', else the end of any object's path.
				bool rooted = name.StartsWith("/");
				string[] parts = name.Trim('/').Split('/');
				foreach (GameObject go in Engine.AllObjects())
				{
					if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
					Transform t = go.transform;
					int i = parts.Length - 1;
					while (i > 0 && t.parentValue != null && t.parentValue.name == parts[i - 1]) { t = t.parentValue; i--; }
					if (i == 0 && (!rooted || t.parentValue == null)) return go;
				}
				return null;
			}
			foreach (GameObject go in Engine.AllObjects())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, where Unity throws a UnityException.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.AllObjects())
				if (go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Engine.AllObjects())
				if (go.tag == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}
	}
}
