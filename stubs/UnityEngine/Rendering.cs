// Stand-in for the Unity engine's rendering, 2D physics, legacy animation and layout types (Renderer and its
// kinds, Material, Shader, Canvas, CanvasGroup, CanvasScaler, GridLayoutGroup, LayoutElement, Rigidbody2D,
// Collider2D, BoxCollider2D, Bounds, Animation, Caching). Nothing is drawn; they hold their values, except that a
// Rigidbody2D given a force moves by it at each physics step (no gravity, drag or collisions).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		internal Renderer owner;

		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			mainTextureOffset = source.mainTextureOffset;
			properties = new Dictionary<string, object>(source.properties);
		}

		public Shader shader { get; set; }
		public Vector2 mainTextureOffset { get; set; }
		public Texture mainTexture { get { return properties.TryGetValue("_MainTex", out object t) ? (Texture)t : null; } set { properties["_MainTex"] = value; } }

		public void SetTexture(string name, Texture value) { properties[name] = value; }
		public void SetColor(string name, Color value) { properties[name] = value; }
		public void SetFloat(string name, float value) { properties[name] = value; }
	}

	public class Renderer : Component
	{
		Material mat;

		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";

		// Each renderer holds its own material, made on first use (a copy renderer copies the one it shared).
		public Material material
		{
			get
			{
				if (mat == null) mat = new Material { name = gameObject != null ? gameObject.name + " (Instance)" : "Material" };
				else if (mat.owner != this) mat = new Material(mat);
				mat.owner = this;
				return mat;
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[2];
		Color startColor = Color.white, endColor = Color.white;

		public void SetVertexCount(int count) { System.Array.Resize(ref positions, System.Math.Max(0, count)); }

		// As in the engine, an index outside the vertex count is ignored.
		public void SetPosition(int index, Vector3 position) { if (index >= 0 && index < positions.Length) positions[index] = position; }

		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}

	public class TrailRenderer : Renderer
	{
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
	}

	public sealed class Canvas : Behaviour
	{
		public bool overrideSorting { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
	}

	public struct Bounds
	{
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 center { get; set; }
		public Vector3 size { get; set; }
	}

	public sealed class Rigidbody2D : Component
	{
		static readonly List<Rigidbody2D> moving = new List<Rigidbody2D>();
		Vector2 force, velocity;

		public float mass { get; set; } = 1f;

		// The force, along the body's own axes, acts once at the next physics step (ForceMode2D.Force).
		public void AddRelativeForce(Vector2 relative)
		{
			Vector3 f = transform.rotation * new Vector3(relative.x, relative.y, 0f);
			force += new Vector2(f.x, f.y);
			if (!moving.Contains(this)) moving.Add(this);
		}

		/// <summary>One physics step of dt seconds: velocity += force / mass * dt, position += velocity * dt.</summary>
		internal static void Simulate(float dt)
		{
			moving.RemoveAll(b => b.destroyed);
			foreach (Rigidbody2D b in moving.ToArray())
			{
				if (!b.gameObject.activeInHierarchy) continue;
				b.velocity += b.force * (dt / b.mass);
				b.force = Vector2.zero;
				b.transform.position += new Vector3(b.velocity.x, b.velocity.y, 0f) * dt;
			}
		}
	}

	public class Collider2D : Behaviour
	{
		// Centred on the object, as a collider with no offset.
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
	}

	public sealed class Animation : Behaviour
	{
		public bool Play() { return true; }
	}

	public static class Caching
	{
		public static bool ready { get { return true; } }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.EventSystems;

	public class CanvasScaler : UIBehaviour
	{
		public float matchWidthOrHeight { get; set; }
	}

	public class GridLayoutGroup : UIBehaviour
	{
		public int constraintCount { get; set; } = 2;
	}

	public class LayoutElement : UIBehaviour
	{
		public float minWidth { get; set; } = -1f;
	}
}
