// Stand-in for the Unity engine's Resources and its assets (TextAsset, Sprite, Texture, Texture2D, Font,
// ScriptableObject). Text comes from Resources/<path>.(txt|json|xml|bytes) next to the program; art is a blank
// placeholder named after its path; a GameObject comes from the host's prefab table.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly string content;
		public TextAsset() { content = ""; }
		public TextAsset(string text) { content = text; }
		public string text { get { return content; } }
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(content); } }
		public override string ToString() { return content; }
	}

	public class Texture : Object
	{
		public virtual int width { get { return 1; } }
		public virtual int height { get { return 1; } }
	}

	public sealed class Texture2D : Texture
	{
		int w = 1, h = 1;
		public Texture2D() { }
		public Texture2D(int width, int height) { w = width; h = height; }
		public override int width { get { return w; } }
		public override int height { get { return h; } }
		/// <summary>
		/// Only checks that there are bytes; nothing is decoded and the size stays as it was,
		/// unlike Unity, which resizes the texture to the image.
		/// </summary>
		public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
	}

	public sealed class Sprite : Object
	{
		Texture2D tex = new Texture2D();
		public Texture2D texture { get { return tex; } }
		public Rect rect { get { return new Rect(0f, 0f, tex.width, tex.height); } }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { tex = texture, name = texture != null ? texture.name : "" }; }
	}

	public sealed class Font : Object { }

	public class ScriptableObject : Object { }

	public static class Resources
	{
		static readonly string[] extensions = { ".txt", ".json", ".xml", ".bytes" };
		internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		/// <summary>The host's prefabs: a resource path to the builder of its GameObject.</summary>
		public static readonly Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>();

		/// <summary>Where the Resources folder is: next to the program.</summary>
		public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type type)
		{
			string key = type.Name + ":" + path;
			if (loaded.TryGetValue(key, out Object cached) && cached) return cached;
			Object result = null;
			if (type == typeof(TextAsset) || type == typeof(Object))
			{
				foreach (string ext in extensions)
				{
					string file = Path.Combine(Root, path + ext);
					if (File.Exists(file)) { result = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) }; break; }
				}
			}
			else if (type == typeof(GameObject))
			{
				if (Prefabs.TryGetValue(path, out Func<GameObject> build)) result = Engine.BuildAsset(build);
				else Debug.LogWarning("Resources.Load: no prefab " + path);
			}
			else if (typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type))
			{
				// Made even when no such file exists, unlike Unity, which returns null for a
				// missing path.
				result = (Object)Activator.CreateInstance(type, true);
				result.name = Path.GetFileName(path);
			}
			if (result != null) loaded[key] = result;
			return result;
		}

		/// <summary>
		/// Always empty here, unlike Unity, which returns every asset of that type under the path.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }

	}
}
