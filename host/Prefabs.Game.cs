// The prefabs of SceneGame's inspector fields: blank assets that carry the components and
// children the level's code looks up on their clones.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Prefabs
	{
		/// <summary>A prefab asset: built with its components and children, then filled with blanks.</summary>
		public static GameObject Asset(string name, Action<GameObject> build, params Type[] components)
		{
			GameObject go = Engine.BuildAsset(() =>
			{
				GameObject root = new GameObject(name, components);
				if (build != null) build(root);
				return root;
			});
			Placeholders.Fill(go);
			return go;
		}

		/// <summary>A child with the given components (inside an asset build it is part of the asset).</summary>
		public static GameObject Child(GameObject parent, string name, params Type[] components)
		{
			GameObject go = new GameObject(name, components);
			go.transform.SetParent(parent.transform, false);
			return go;
		}

		/// <summary>Ball (Main.ballPrefab, Shooter.ballPrefab): children 0-6 its sprites, children 7 and 8 its trails.</summary>
		public static GameObject Ball()
		{
			return Asset("Ball", go =>
			{
				Ball ball = go.AddComponent<Ball>();
				ball.ballRollTexture = Child(go, "RollTexture", typeof(SpriteRenderer));
				ball.ballRenderer = Child(go, "BallRenderer", typeof(Renderer)).GetComponent<Renderer>();
				ball.ballShadowTexture = Child(go, "Shadow", typeof(SpriteRenderer));
				ball.ballPowerSprite = Child(go, "PowerSprite", typeof(SpriteRenderer));
				ball.ballMegaWokaSprite = Child(go, "MegaWokaSprite", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
				ball.ballSpecialSprite = Child(go, "SpecialSprite", typeof(SpriteRenderer));
				ball.scaleAnimation = Child(go, "Scale", typeof(Animator)).GetComponent<Animator>();
				Child(go, "Trail", typeof(TrailRenderer));
				Child(go, "TrailBack", typeof(TrailRenderer));
			});
		}

		/// <summary>LevelPath (MetaData.prefabLevelPath) with its hole as a child; the hole's children 4 and 5 (with its child) are the nose and eyes.</summary>
		public static GameObject LevelPath()
		{
			return Asset("LevelPath", go =>
			{
				LevelPath path = go.AddComponent<LevelPath>();
				path.pathPatternLine = Child(go, "PathPatternLine", typeof(LineRenderer)).GetComponent<LineRenderer>();
				path.pathPatternLineBG = Child(go, "PathPatternLineBG", typeof(LineRenderer)).GetComponent<LineRenderer>();
				path.rootOfBalls = Child(go, "RootOfBalls");
				GameObject hole = Child(go, "PathHole", typeof(Animator));
				path.pathHole = hole.AddComponent<PathHole>();
				path.pathHole.animator = hole.GetComponent<Animator>();
				for (int i = 0; i < 6; i++) Child(hole, "Part" + i);
				Child(hole.transform.GetChild(5).gameObject, "Eyes");
			});
		}

		/// <summary>An object whose only part is a component (particles, effects).</summary>
		public static GameObject Fx(string name, params Type[] components)
		{
			return Asset(name, null, components);
		}

		/// <summary>A particle effect with two particle children.</summary>
		public static GameObject Particles(string name)
		{
			return Asset(name, go =>
			{
				Child(go, "Particles1", typeof(ParticleSystem));
				Child(go, "Particles2", typeof(ParticleSystem));
			}, typeof(ParticleSystem), typeof(ParticleSystemRenderer));
		}

		/// <summary>HUD label: Text with its Animator on child 0.</summary>
		public static GameObject Label()
		{
			return Asset("Label", go => Child(go, "Text", typeof(RectTransform), typeof(Text), typeof(Animator)), typeof(RectTransform));
		}

		/// <summary>An item with an Image on child 0, a Text on child 1 and a done mark on child 2 (HUD order items).</summary>
		public static GameObject OrderItem()
		{
			return Asset("OrderItem", go =>
			{
				Child(go, "Ball", typeof(RectTransform), typeof(Image));
				Child(go, "Count", typeof(RectTransform), typeof(Text));
				Child(go, "Done", typeof(RectTransform), typeof(Image));
			}, typeof(RectTransform));
		}

		/// <summary>The challenge intro (HUD.challangeAnim): its default clip plays on enable, its items fly to the HUD order.</summary>
		public static GameObject ChallangeAnim()
		{
			GameObject item = Asset("ChallangeItem", go =>
			{
				GameObject box = Child(go, "Box", typeof(RectTransform));
				Child(box, "Ball", typeof(RectTransform), typeof(Image));
				Child(box, "Count", typeof(RectTransform), typeof(Text));
				Child(go, "Particle", typeof(ParticleSystem)).SetActive(false);
				go.AddComponent<ChallangeItemAnim>();
			}, typeof(RectTransform), typeof(Animator));
			return Asset("ChallangeAnim", go =>
			{
				ChallangeAnim anim = go.AddComponent<ChallangeAnim>();
				anim.prefabItem = item;
				anim.itemsRoot = Child(go, "Items", typeof(RectTransform)).transform;
				anim.particleText = Child(go, "ParticleText");
				anim.particleText.SetActive(false);
				go.AddComponent<EntryClip>().state = "ChallangeAnim";
			}, typeof(RectTransform), typeof(Animator));
		}

		/// <summary>Lightning booster: a box collider and six flashes.</summary>
		public static GameObject LightBooster()
		{
			return Asset("Booster1Light", go =>
			{
				for (int i = 0; i < 6; i++) Child(go, "Flash" + i, typeof(SpriteRenderer));
				go.AddComponent<LightBooster>();
			}, typeof(BoxCollider2D));
		}

		/// <summary>The cannon booster's addon under the shooter ball: three cannons (each with its particle child), then the shot particle as child 3.</summary>
		public static GameObject CannonAddon()
		{
			return Asset("Booster2Cannon", go =>
			{
				for (int i = 0; i < 3; i++)
				{
					GameObject cannon = Child(go, "Cannon" + i, typeof(SpriteRenderer), typeof(Rigidbody2D));
					// the least mass the engine allows: the shot's push (0.01 x the level's shot speed) sends it off at about the speed of a shot ball
					cannon.GetComponent<Rigidbody2D>().mass = 0.0001f;
					Child(cannon, "Particle", typeof(ParticleSystem));
					cannon.AddComponent<CannonFlyingItem>();
				}
				Child(go, "ShotParticle", typeof(ParticleSystem));
			});
		}

		/// <summary>Tornado: child 0 its particles.</summary>
		public static GameObject Tornado()
		{
			return Asset("Tornado", go =>
			{
				Child(go, "Particle", typeof(ParticleSystem));
				go.AddComponent<TornadoEffect>();
			});
		}

		/// <summary>Smasher hammer: its Animator's "smash" clip sends the smash events.</summary>
		public static GameObject Smasher()
		{
			return Asset("Smasher", go => go.AddComponent<SmasherBooster>().anim = go.GetComponent<Animator>(), typeof(Animator));
		}

		/// <summary>An effect with a sprite on child 1 and particles on child 2 (swap and pearl colour effects).</summary>
		public static GameObject ColorEff(string name)
		{
			return Asset(name, go =>
			{
				Child(go, "Glow");
				Child(go, "Sprite", typeof(SpriteRenderer));
				Child(go, "Particle", typeof(ParticleSystem));
			});
		}
	}
}
