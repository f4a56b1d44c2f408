// Blank placeholders for a scene's or prefab's inspector assignments: each serialized field of an engine
// object type left null gets a blank (a component type: a child named after the field carrying it, or the
// scene's own one for a singleton, or the object's own Animator; GameObject: a blank child; art: a blank
// asset). Arrays, lists and strings are left empty rather than null, as the engine leaves them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
	public static class Placeholders
	{
		/// <summary>Fields ("Type.field") the scene or prefab leaves empty in the inspector: the code sets them at run time.</summary>
		public static readonly HashSet<string> LeftEmpty = new HashSet<string>();

		public static void FillScene(string scene)
		{
			List<GameObject> objects = Engine.AllObjects().Where(g => g.scene.name == scene).ToList();
			foreach (GameObject go in objects) FillObject(go, 0);
		}

		/// <summary>Fills a prefab asset (or any object) and its children.</summary>
		public static void Fill(GameObject root)
		{
			foreach (Transform t in root.GetComponentsInChildren<Transform>(true)) FillObject(t.gameObject, 0);
		}

		static void FillObject(GameObject go, int depth)
		{
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
				if (mb.GetType().Assembly != typeof(GameObject).Assembly) FillFields(mb, depth);
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized || f.IsDefined(typeof(HideInInspector), false)) continue;
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) yield return f;
				}
		}

		static void FillFields(MonoBehaviour owner, int depth)
		{
			foreach (FieldInfo f in SerializedFields(owner.GetType()))
			{
				object value = f.GetValue(owner);
				Type type = f.FieldType;
				if (value is UnityEngine.Object o && o) continue;
				if (value != null && !(value is UnityEngine.Object)) continue;
				if (LeftEmpty.Contains(f.DeclaringType.Name + "." + f.Name)) continue;
				object blank = Blank(owner, f.Name, type, depth);
				if (blank != null) f.SetValue(owner, blank);
			}
		}

		static object Blank(MonoBehaviour owner, string name, Type type, int depth)
		{
			if (type == typeof(string)) return "";
			if (type.IsArray) return IsSerializable(type.GetElementType()) ? Array.CreateInstance(type.GetElementType(), 0) : null;
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return IsSerializable(type.GetGenericArguments()[0]) ? Activator.CreateInstance(type) : null;
			if (!typeof(UnityEngine.Object).IsAssignableFrom(type) || type.IsAbstract) return null;
			if (type == typeof(GameObject)) return Child(owner, name).gameObject;
			if (typeof(Component).IsAssignableFrom(type))
			{
				if (type == typeof(Transform)) return Child(owner, name);
				if (type == typeof(Animator) && owner.GetComponent<Animator>() != null) return owner.GetComponent<Animator>();
				if (type.Assembly != typeof(GameObject).Assembly)
				{
					UnityEngine.Object existing = Engine.AllObjects().SelectMany(g => g.GetComponents<Component>()).FirstOrDefault(c => c.GetType() == type);
					if (existing != null) return existing;
				}
				Transform child = Child(owner, name);
				Component c = child.gameObject.AddComponent(type);
				if (c is MonoBehaviour mb && depth == 0) FillFields(mb, depth + 1);
				return c;
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type)) return null;
			UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}

		/// <summary>An array of n blanks for a field the code indexes: assets, or children named after the field.</summary>
		public static Array BlankArray(MonoBehaviour owner, string name, Type element, int n)
		{
			Array array = Array.CreateInstance(element, n);
			for (int i = 0; i < n; i++)
			{
				object blank;
				if (element == typeof(GameObject)) blank = Child(owner, name + i).gameObject;
				else if (typeof(Component).IsAssignableFrom(element)) blank = element == typeof(Transform) ? Child(owner, name + i) : Child(owner, name + i).gameObject.AddComponent(element);
				else { UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(element, true); asset.name = name + i; blank = asset; }
				array.SetValue(blank, i);
			}
			return array;
		}

		static bool IsSerializable(Type t)
		{
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(UnityEngine.Object).IsAssignableFrom(t) || t.IsValueType || t.IsSerializable && !t.IsAbstract;
		}

		static Transform Child(MonoBehaviour owner, string name)
		{
			GameObject child = Engine.IsAsset(owner.gameObject) ? Engine.BuildAsset(() => new GameObject(name)) : new GameObject(name);
			if (owner.transform is RectTransform) child.AddComponent<RectTransform>();
			child.transform.SetParent(owner.transform, false);
			return child.transform;
		}
	}
}
