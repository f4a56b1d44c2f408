// SceneGame: built by the host as its scene would hold it.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>Inspector fields of the level's objects left empty: the code fills them while the level runs.</summary>
		static readonly string[] GameLeftEmpty =
		{
			"Shooter.currentBallToShoot", "Shooter.FlyingBall", "HUD.freezeSilverEffTemp", "Ball.pathLevel", "StartLevelAnimation.pathLevel",
			"FlyingHoleAnimation.levelPath", "StickySuperBall.levelPath", "GummyDestroyerAddonPrefab.parentBall",
			"GummyDestroyerParticlesPrefab.ballToClean", "TornadoBooster.rootTornado", "CannonBooster.cannon1", "CannonBooster.cannon2",
			"CannonBooster.cannon3", "WItemLerper.endPosition",
		};

		/// <summary>
		/// Builds every root object of the level scene. LeftEmpty is extended first because the
		/// wrapper made in Scenes.Add calls Placeholders.FillScene right after this method returns,
		/// and the extra names have to be in the set by then.
		/// </summary>
		static void BuildGame()
		{
			// UnionWith adds only the names not already in the shared set, so building this scene
			// a second time adds no duplicates.
			Placeholders.LeftEmpty.UnionWith(GameLeftEmpty);
			Camera();
			// SetArt then fills the TextureResources fields from fixed names, ending with a
			// reflection pass over the GameObject fields still null.
			TextureResources art = Add<TextureResources>("TextureResources");
			SetArt(art);
			Add<GameLogic>("GameLogic");
			Add<StaticCorourines>("StaticCorourines");
			// The tutorial component is kept in a local because Main is created later and is
			// handed it below.
			TutorialManager tutorial = Add<TutorialManager>("TutorialManager");

			// the level's background canvas: the background image, the paths' root and the addons' root
			GameObject bg = Obj("BackgroundCanvas");
			// Adding a RectTransform to a fresh GameObject replaces its plain Transform, so the
			// Background child parented below hangs under a UI transform.
			bg.AddComponent<RectTransform>();
			bg.AddComponent<CanvasScaler>();
			Main main = Add<Main>("Main");
			main.gameBackground = Obj("Background", bg.transform).AddComponent<Image>();
			main.bgRootObj = Obj("BgRoot");
			main.tutorialManager = tutorial;
			main.ballPrefab = Prefabs.Ball();
			// The callback runs on the new asset and adds its "Addons" child, which is the only
			// child the shown code gives it.
			main.prefabStartAnimation = Prefabs.Asset("StartAnimation", go => Prefabs.Child(go, "Addons"), typeof(ParticleSystem), typeof(StartLevelAnimation));
			StartLevelAnimation start = main.prefabStartAnimation.GetComponent<StartLevelAnimation>();
			start.mainPSystem = main.prefabStartAnimation.GetComponent<ParticleSystem>();
			// GetChild(0) expects "Addons" from the callback above to be the first child; giving
			// the asset another child earlier would point particleAddonsRoot at the wrong object.
			start.particleAddonsRoot = main.prefabStartAnimation.transform.GetChild(0).gameObject;

			// The shooter is built before the input plane so the plane's ShooterInputCatch can be
			// handed it straight away.
			Shooter shooter = BuildShooter();
			GameObject plane = Obj("ShooterInputCatch");
			ShooterInputCatch input = plane.AddComponent<ShooterInputCatch>();
			input.shooter = shooter;
			EventTrigger.Entry up = new EventTrigger.Entry { eventID = EventTriggerType.PointerUp };
			// The listener captures the local input, so a pointer-up anywhere on the plane calls
			// MouseUp on that same component.
			up.callback.AddListener(e => input.MouseUp());
			plane.AddComponent<EventTrigger>().triggers.Add(up);

			BuildHud();

			// MetaData gets references to objects built above (Main, the input catcher), so it has
			// to come after them.
			MetaData meta = Add<MetaData>("MetaData");
			meta.mainGame = main;
			meta.shooterInputCatch = input;
			meta.addonRoot = Obj("AddonRoot").transform;
			meta.prefabLevelPath = Prefabs.LevelPath();
			// Three background pattern textures and, in the next line, four arena ones are made
			// with only a name set.
			meta.pathPatternBackground = new Texture[] { new Texture2D { name = "pattern1" }, new Texture2D { name = "pattern2" }, new Texture2D { name = "pattern3" } };
			meta.arenaPathPatternsBg = new Texture[] { new Texture2D { name = "arenaPattern1" }, new Texture2D { name = "arenaPattern2" }, new Texture2D { name = "arenaPattern3" }, new Texture2D { name = "arenaPattern4" } };
		}

		/// <summary>
		/// Creates the Shooter with its Animator and child objects, plus the replace-area prefab
		/// and its scene root, and returns it to BuildGame.
		/// </summary>
		static Shooter BuildShooter()
		{
			GameObject go = Obj("Shooter");
			Animator anim = go.AddComponent<Animator>();
			Shooter shooter = go.AddComponent<Shooter>();
			shooter.shootAnimation = anim;
			shooter.ballPrefab = Prefabs.Ball();
			shooter.ballsRoot = Obj("BallsRoot", go.transform).transform;
			shooter.lasersRoot = new[] { Obj("Laser1", go.transform).transform, Obj("Laser2", go.transform).transform };
			// Each laser root gets its own LineRenderer.
			foreach (Transform t in shooter.lasersRoot) t.gameObject.AddComponent<LineRenderer>();
			shooter.nextBallToShoot = Obj("NextBall", go.transform);
			shooter.nextBallToShoot.AddComponent<SpriteRenderer>();
			GameObject line = Obj("HighlighterLineShooter", go.transform);
			// The highlighter and its LineRenderer live on the same child object, and the renderer
			// is handed to the highlighter's line field.
			line.AddComponent<HighlighterLineShooter>().line = line.AddComponent<LineRenderer>();
			shooter.highlighterLine = line;
			shooter.particleDust = Prefabs.Fx("ParticleDust", typeof(ParticleSystem));
			// tapping the shooter swaps its balls; tapping a replace area moves the shooter there (both in front of the input plane)
			GameObject touch = Obj("ShooterTouchReplace", go.transform);
			// The local z of -1 is relative to the Shooter, which Obj leaves at the origin like
			// the input plane, so the collider ends up one unit nearer the camera.
			touch.transform.localPosition = new Vector3(0f, 0f, -1f);
			touch.AddComponent<BoxCollider2D>();
			touch.AddComponent<ShooterTouchReplace>().shooter = shooter;
			// On pointer-up, PointerUpMessage sends "MouseUp" to this object, and Unity calls
			// every MouseUp among its components, including ShooterTouchReplace's.
			touch.AddComponent<PointerUpMessage>().message = "MouseUp";
			// The callback puts PointerUpMessage on the prefab itself, so every cloned replace
			// area sends "MouseUp" to its own ShooterReplaceArea.
			shooter.replaceAreaPrefab = Prefabs.Asset("ReplaceArea", a => a.AddComponent<PointerUpMessage>().message = "MouseUp", typeof(BoxCollider2D), typeof(ShooterReplaceArea));
			// This root is made at the scene root, not under the Shooter, so it doesn't follow the
			// shooter's transform.
			shooter.replaceAreaRoot = Obj("ReplaceAreaRoot").transform;
			return shooter;
		}

		/// <summary>
		/// Builds the HUD canvas and fills the HUD component's fields with labels, stars, buttons
		/// and prefabs; several buttons are wired to HUD handlers, so the HUD component is added
		/// first.
		/// </summary>
		static void BuildHud()
		{
			GameObject canvas = Obj("HUD");
			canvas.AddComponent<RectTransform>();
			canvas.AddComponent<CanvasScaler>();
			HUD hud = canvas.AddComponent<HUD>();
			Transform t = canvas.transform;
			hud.scoreSlide = Obj("ScoreSlider", t).AddComponent<Slider>();
			hud.scoreSlide.gameObject.AddComponent<RectTransform>();
			hud.levelText = Label("LevelText", t);
			hud.scoreText = Label("ScoreText", t);
			hud.movesRoot = Obj("Moves", t);
			hud.movesText = Label("MovesText", hud.movesRoot.transform);
			hud.timeRoot = Obj("Time", t);
			hud.timeText = Label("TimeText", hud.timeRoot.transform);
			hud.wokaOrderRoot = Obj("Order", t);
			hud.wokaOrderHelpRoot = Obj("OrderHelp", t);
			Btn("OrderHelpButton", hud.wokaOrderHelpRoot.transform, hud.BtnChallengeHelpPopup);
			hud.star1 = Star("Star1", t); hud.star2 = Star("Star2", t); hud.star3 = Star("Star3", t);
			hud.star1Mobile = Star("Star1Mobile", t); hud.star2Mobile = Star("Star2Mobile", t); hud.star3Mobile = Star("Star3Mobile", t);
			hud.starPurple = Star("StarPurple", t);
			// The purple star starts hidden, unlike the six other stars.
			hud.starPurple.SetActive(false);
			// The array length and the loop count must stay equal, both five.
			hud.boostersButtons = new Button[5];
			for (int i = 0; i < 5; i++)
			{
				// The loop variable is shared by every iteration, so capturing i would make all
				// five lambdas read 5 after the loop; n keeps each value, e.g. "Booster3" calls
				// TriggerBooster(2).
				int n = i;
				Button b = Btn("Booster" + (i + 1), t, () => hud.TriggerBooster(n));
				b.gameObject.AddComponent<Animation>();
				Obj("Background", b.transform).AddComponent<Image>();
				GameObject key = Obj("Key", b.transform);
				key.AddComponent<Image>();
				Label("Count", key.transform);
				Obj("TutorialMark", key.transform).SetActive(false);
				Obj("BuyIcon", b.transform).AddComponent<Image>();
				Obj("Particle", b.transform).AddComponent<ParticleSystem>();
				hud.boostersButtons[i] = b;
			}
			Btn("PauseButton", t, hud.BtnPausePopup);
			Btn("QuitButton", t, hud.BtnLevelQuitPopup);
			// SettingsButton goes on the canvas itself, and the button below is wired to its
			// OpenSettingsButtons.
			SettingsButton settings = canvas.AddComponent<SettingsButton>();
			Btn("SettingsButton", t, settings.OpenSettingsButtons);
			hud.labelPrefab = Prefabs.Label();
			hud.wokaOrderItemPrefab = Prefabs.OrderItem();
			hud.challangeAnim = Prefabs.ChallangeAnim();
			hud.challangeParticlesPrefab = Prefabs.Fx("ChallengeParticle", typeof(ChallengeHUDParticle));
			// The avatar prefab's picture Image sits at Frame/Picture.
			hud.prefabAvatar = Prefabs.Asset("Avatar", go => Prefabs.Child(Prefabs.Child(go, "Frame"), "Picture", typeof(Image)), typeof(RectTransform));
			hud.freezeSilverEffPrefab = Prefabs.Asset("FreezeEffect", go =>
			{
				// Three children, Part0 to Part2, then a Counter/Box/Text chain ending in a Text.
				for (int i = 0; i < 3; i++) Prefabs.Child(go, "Part" + i);
				Prefabs.Child(Prefabs.Child(Prefabs.Child(go, "Counter"), "Box"), "Text", typeof(Text));
			}, typeof(RectTransform));
			// A null callback leaves this asset with only its RectTransform.
			hud.boosterToolTip = Prefabs.Asset("BoosterToolTip", null, typeof(RectTransform));
		}

		/// <summary>
		/// Returns a star object with an Animator and three inactive children, Part0 to Part2.
		/// </summary>
		static GameObject Star(string name, Transform parent)
		{
			GameObject star = Obj(name, parent);
			star.AddComponent<Animator>();
			for (int i = 0; i < 3; i++) Obj("Part" + i, star.transform).SetActive(false);
			return star;
		}

		/// <summary>The level's art: one sprite/texture named "ball" serves every ball type, the rest are named after what the code asks for.</summary>
		static void SetArt(TextureResources art)
		{
			string[] special = { "ball", "gummy", "pumpkin", "snow1", "snow2", "snow3", "frozen1", "frozen2", "frozen3" };
			// The sprites keep the order of the names above, so index 0 is "ball" and index 8 is
			// "frozen3".
			art.ballSprites = Array.ConvertAll(special, n => new Sprite { name = n });
			art.ballTextures = new Texture[] { new Texture2D { name = "ball" } };
			art.maskTextures = new Texture[] { new Texture2D { name = "ball" } };
			art.shadowSprites = new[] { new Sprite { name = "ball" } };
			// These sprites are named after four GameSettings ball type values, in the order
			// listed.
			art.megaWokaPowerSprites = Array.ConvertAll(new[] { GameSettings.ballTypeColor, GameSettings.ballTypeBomb, GameSettings.ballTypeColorbomb, GameSettings.ballTypeFireball }, n => new Sprite { name = n });
			art.powerSprites = Array.ConvertAll(new[] { "reverse", "stop", "slow", "speedy", "time", "freeze" }, n => new Sprite { name = n });
			// Three sprites named flower0, flower1 and flower2.
			art.flowerSprites = Sprites("flower", 3);
			art.flowerPrefab = Prefabs.Asset("Flower", go => Prefabs.Child(go, "Snow", typeof(SpriteRenderer)), typeof(SpriteRenderer), typeof(Flower));
			art.holeAnimOnEnd = Prefabs.Fx("HoleAnimOnEnd", typeof(FlyingHoleAnimation));
			art.glassBallRainBowPrefab = Prefabs.Fx("GlassBall", typeof(GlassSuperBall));
			art.stickyBallAddonPrefab = Prefabs.Fx("StickyBall", typeof(StickySuperBall));
			art.gemBallAddonPrefab = Prefabs.Fx("GemBall", typeof(GemBall));
			art.gummyRemoverAddonPrefab = Prefabs.Fx("GummyRemover", typeof(GummyDestroyerAddonPrefab));
			art.gummyDestroyerFxParticle = Prefabs.Fx("GummyDestroyerFx", typeof(WItemLerper), typeof(GummyDestroyerParticlesPrefab));
			art.pukpkinBallFly = Prefabs.Fx("PumpkinFly", typeof(WItemLerper));
			art.swapBallColorEff = Prefabs.ColorEff("SwapColorEff");
			art.pearlBallColorEff2 = Prefabs.ColorEff("PearlColorEff");
			art.wokaBombAdditionalAnim = Prefabs.Fx("MegaWokaBombAnim", typeof(Animator));
			art.booster1Light = Prefabs.LightBooster();
			art.booster2AddAnim = Prefabs.CannonAddon();
			art.booster3TornadoParticle = Prefabs.Tornado();
			art.booster4SmasherHammer = Prefabs.Smasher();
			art.booster5Laser = Prefabs.Asset("Booster5Laser", go =>
			{
				LaserBooster laser = go.AddComponent<LaserBooster>();
				// The two beams are made as children carrying a LineRenderer, and their renderers
				// are collected in Beam1, Beam2 order.
				laser.lasers = new[] { Prefabs.Child(go, "Beam1", typeof(LineRenderer)).GetComponent<LineRenderer>(), Prefabs.Child(go, "Beam2", typeof(LineRenderer)).GetComponent<LineRenderer>() };
			});
			art.booster5LaserEffect = Prefabs.Fx("LaserEffect", typeof(LineRenderer), typeof(LaserEffect));
			// the other effects are particles (with two particle children the code tints)
			foreach (System.Reflection.FieldInfo f in typeof(TextureResources).GetFields())
				if (f.FieldType == typeof(GameObject) && f.GetValue(art) == null) f.SetValue(art, Prefabs.Particles(f.Name));
		}
	}

	/// <summary>An EventTrigger's pointer-up entry wired to a method of its own object: it stays with the object's clones.</summary>
	public class PointerUpMessage : MonoBehaviour, IPointerUpHandler
	{
		/// <summary>
		/// The method name that OnPointerUp sends to this object.
		/// </summary>
		public string message;

		public void OnPointerUp(PointerEventData eventData)
		{
			// SendMessage reaches every MonoBehaviour on this object; with the default options
			// Unity logs an error when none has a method of that name.
			gameObject.SendMessage(message);
		}
	}
}
